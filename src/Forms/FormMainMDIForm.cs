/*
 * Main starts the main window. The constructor builds the menus, creates the errors window emf as
 * a hidden MDI child and loads the school. The school, the settings (appSet) and the window itself
 * (me) sit in static fields that every other window reads, and openSchool replaces the school
 * whenever it runs. The static helpers newList, addLabelled, addButton and choose build the
 * controls of the other windows. Save points copy the data file and record the copy's path in
 * config.xml; restoring closes the child windows, copies the file back and runs openSchool again.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using SchoolMgt;

namespace SchoolTimeTable
{
    /// <summary>
    /// The main window and the program's start: it opens the school of the data file that
    /// config.xml names, and its menu leads to every job.
    /// </summary>
    public class FormMainMDIForm : Form
    {
        /// <summary>
        /// Shared by every window through this field. openSchool assigns a new School each time it
        /// runs.
        /// </summary>
        public static School school;
        /// <summary>
        /// Set in the constructor and used by choose as the owner of its dialog.
        /// </summary>
        public static FormMainMDIForm me;
        /// <summary>
        /// The data file name plus ".db". For example, a currentDFile of "school" gives "Data
        /// Source=school.db".
        /// </summary>
        public static string CONNECTION_STRING;
        public static string NAME;
        public static FormBuilder profrm;
        /// <summary>
        /// Shows the progress of the clash fixers.
        /// </summary>
        public static FormBuilder PROG;
        public static AppSet appSet;

        /// <summary>
        /// One instance for the whole run. Since closing it only hides it, the check and clash
        /// commands can show it again with its lists filled.
        /// </summary>
        public ErrMsgFrm emf;

        [STAThread]
        static void Main()
        {
            Application.Run(new FormMainMDIForm());
        }

        public FormMainMDIForm()
        {
            me = this;
            Text = "School Time Table";
            IsMdiContainer = true;
            ClientSize = new System.Drawing.Size(1000, 700);

            MenuItem file = new MenuItem("&File", new MenuItem[] {
                new MenuItem("Make a save point", new EventHandler(menuSavePoint_Click)),
                new MenuItem("Restore the last save point", new EventHandler(menuRestore_Click)),
                new MenuItem("-"),
                new MenuItem("Save the timetables", new EventHandler(menuSaveTT_Click)),
                new MenuItem("Delete the saved timetables", new EventHandler(menuDeleteTT_Click)),
                new MenuItem("Export as HTML...", new EventHandler(menuExport_Click)),
                new MenuItem("-"),
                new MenuItem("Exit", delegate { Close(); }) });
            MenuItem data = new MenuItem("&School", new MenuItem[] {
                new MenuItem("School settings", delegate { showChild(new FormSchoolSettings()); }),
                new MenuItem("Subjects", delegate { showChild(new FormSubjects()); }),
                new MenuItem("Teachers", delegate { showChild(new FormTeachers()); }),
                new MenuItem("Grades", delegate { showChild(new FormGrades()); }),
                new MenuItem("Classes", delegate { showChild(new FormClasses()); }) });
            MenuItem tt = new MenuItem("&Timetable", new MenuItem[] {
                new MenuItem("Check errors", new EventHandler(menuCheck_Click)),
                new MenuItem("Build a grade's timetables...", new EventHandler(menuBuildGrade_Click)),
                new MenuItem("Build the school's timetables", new EventHandler(menuBuildSchool_Click)),
                new MenuItem("-"),
                new MenuItem("Class timetable", new EventHandler(menuClassTimeTable_Click)),
                new MenuItem("Teacher timetable", new EventHandler(menuTeacherTimeTable_Click)),
                new MenuItem("Clear a class's timetable...", new EventHandler(menuClearClass_Click)) });
            // Each clash command passes its behaviour constant to crashes.
            MenuItem crash = new MenuItem("&Clashes", new MenuItem[] {
                new MenuItem("List clashes", delegate { crashes(ErrorChecker.VIEW); }),
                new MenuItem("Fix clashes by swapping (GREP)", delegate { crashes(ErrorChecker.GREP); }),
                new MenuItem("Fix clashes by moving (FIX)", delegate { crashes(ErrorChecker.FIX); }),
                new MenuItem("Fix clashes quickly (SFIX)", delegate { crashes(ErrorChecker.SFIX); }),
                new MenuItem("Fix clashes hard (HARD_FIX)", delegate { crashes(ErrorChecker.HARD_FIX); }),
                new MenuItem("-"),
                new MenuItem("List unassigned periods", new EventHandler(menuUnassigned_Click)) });
            Menu = new MainMenu(new MenuItem[] { file, data, tt, crash });

            // The errors window is created and parented before the school loads, but it is shown
            // only by a check.
            emf = new ErrMsgFrm();
            emf.MdiParent = this;
            openSchool();
        }

        /// <summary>
        /// Reads config.xml (a first start writes it), makes the data file from schema.sql when it
        /// is missing, and builds the school with its empty and saved timetables.
        /// </summary>
        public static void openSchool()
        {
            // Any failure to read config.xml, including a missing file, falls back to a default
            // AppSet. That default is saved, so the next start can read it.
            try
            {
                appSet = AppSet.readAppSetXML();
            }
            catch (Exception)
            {
                appSet = new AppSet();
                AppSet.saveAppSetXML(appSet);
            }
            // The connection string must be set before createDataFile, which opens its connection
            // with it.
            CONNECTION_STRING = "Data Source=" + appSet.currentDFile + ".db";
            if (!File.Exists(appSet.currentDFile + ".db"))
                createDataFile();

            new DataTunnel().readSchoolData();
            NAME = new Properties.Settings().SchoolName;

            SchoolBuilder sb = new SchoolBuilder();
            school = sb.build();
            // Every class gets its empty periods first. Only then does
            // addTTPeriodsToExtTeachersAndClasses put the saved timetable periods on the classes
            // and teachers.
            foreach (Grade g in school.GradeList)
                foreach (Class c in g.classList)
                    c.buildEmptyPeriods();
            sb.addTTPeriodsToExtTeachersAndClasses();
        }

        static void createDataFile()
        {
            OleDbConnection con = new OleDbConnection(CONNECTION_STRING);
            OleDbCommand cmd = con.CreateCommand();
            // The whole of schema.sql, read from the program's folder, is sent as a single
            // command.
            cmd.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }

        public void showChild(Form f)
        {
            // Each child window opens at the top-left corner of the main window's client area.
            f.MdiParent = this;
            f.StartPosition = FormStartPosition.Manual;
            f.Location = new System.Drawing.Point(0, 0);
            f.Show();
        }

        /// <summary>
        /// Asks for one of the items; returns null when the user cancels.
        /// </summary>
        public static string choose(string title, ArrayList items)
        {
            // A modal dialog with a single OK button. Closing it any other way returns Cancel, and
            // so null. With no items nothing is selected, so even OK returns null.
            Form f = new Form();
            f.Text = title;
            f.ClientSize = new System.Drawing.Size(260, 70);
            f.FormBorderStyle = FormBorderStyle.FixedDialog;
            f.StartPosition = FormStartPosition.CenterParent;
            ComboBox cmb = new ComboBox();
            cmb.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb.SetBounds(10, 10, 240, 21);
            cmb.Items.AddRange(items.ToArray());
            if (items.Count > 0)
                cmb.SelectedIndex = 0;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(175, 40, 75, 23);
            f.Controls.Add(cmb);
            f.Controls.Add(ok);
            f.AcceptButton = ok;
            if (f.ShowDialog(me) != DialogResult.OK || cmb.SelectedItem == null)
                return null;
            return cmb.SelectedItem.ToString();
        }

        /// <summary>
        /// Puts a caption above the control at left, top.
        /// </summary>
        public static void addLabelled(Control parent, string caption, Control c, int left, int top)
        {
            Label l = new Label();
            l.Text = caption;
            l.AutoSize = true;
            l.Location = new System.Drawing.Point(left, top);
            // The control sits 18 pixels below its caption. For example, left 10 and top 10 put
            // the label at (10,10) and the control at (10,28).
            c.Location = new System.Drawing.Point(left, top + 18);
            parent.Controls.Add(l);
            parent.Controls.Add(c);
        }

        /// <summary>
        /// A list in details view with a column for each title, width after width.
        /// </summary>
        public static ListView newList(string[] titles, int[] widths)
        {
            ListView l = new ListView();
            l.View = View.Details;
            l.FullRowSelect = true;
            // widths needs at least as many entries as titles, or indexing it throws.
            for (int i = 0; i < titles.Length; i++)
                l.Columns.Add(titles[i], widths[i]);
            return l;
        }

        public static Button addButton(Control parent, string caption, int left, int top, EventHandler click)
        {
            Button b = new Button();
            b.Text = caption;
            // Every button starts 110 by 25 pixels. Callers that want another width change it on
            // the returned button, as the arrow buttons do with Width = 50.
            b.SetBounds(left, top, 110, 25);
            b.Click += click;
            parent.Controls.Add(b);
            return b;
        }

        public static ArrayList gradeNames()
        {
            ArrayList a = new ArrayList();
            foreach (Grade g in school.GradeList)
                a.Add(g.name.Trim());
            return a;
        }

        public void menuSavePoint_Click(object sender, EventArgs e)
        {
            // The copy is named after the data file plus a timestamp in yyyyMMdd_HHmmss form. The
            // true argument lets File.Copy overwrite a file of the same name. The path is kept in
            // backedDataB, and config.xml is saved so that a later run can restore it.
            string backup = appSet.currentDFile + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".db";
            File.Copy(appSet.currentDFile + ".db", backup, true);
            appSet.backedDataB.Add(backup);
            AppSet.saveAppSetXML(appSet);
            MessageBox.Show(this, "Save point " + backup + " made");
        }

        public void menuRestore_Click(object sender, EventArgs e)
        {
            if (appSet.backedDataB.Count == 0)
            {
                MessageBox.Show(this, "There is no save point");
                return;
            }
            // Only the most recently recorded save point is offered.
            string backup = appSet.backedDataB[appSet.backedDataB.Count - 1].ToString();
            if (MessageBox.Show(this, "Restore the save point " + backup + "?", "Restore", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            // Child windows other than emf are closed first, because openSchool replaces the
            // school they work on.
            foreach (Form f in MdiChildren)
                if (f != emf)
                    f.Close();
            // The data file is overwritten and then reloaded; openSchool also rereads config.xml.
            File.Copy(backup, appSet.currentDFile + ".db", true);
            openSchool();
            MessageBox.Show(this, "Save point " + backup + " restored");
        }

        public void menuSaveTT_Click(object sender, EventArgs e)
        {
            ArrayList a = new ArrayList();
            // Every period of every day of every class is gathered into one list for a single
            // addTTPeriods call. On failure err is filled and shown in place of the count.
            foreach (Grade g in school.GradeList)
                foreach (Class c in g.classList)
                    foreach (SchoolMgt.Day d in c.timeTable.days)
                        a.AddRange(d.periods);
            string err = "";
            int n = new DataTunnel().addTTPeriods(a, ref err);
            MessageBox.Show(this, err == "" ? n + " periods saved" : err);
        }

        public void menuDeleteTT_Click(object sender, EventArgs e)
        {
            // A negative result shows no message.
            int n = new DataTunnel().deleteAllTTPeriods();
            if (n >= 0)
                MessageBox.Show(this, n + " saved periods deleted");
        }

        private void menuExport_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            if (fb.ShowDialog(this) != DialogResult.OK)
                return;
            exportHTML(fb.SelectedPath);
            MessageBox.Show(this, "Timetables written to " + HTMLWriter.rootpath);
        }

        /// <summary>
        /// Writes a page per class and per teacher into the school's folder under root.
        /// </summary>
        public static void exportHTML(string root)
        {
            // When makeRootDirectory returns false, the pages go into a subfolder named after the
            // school, and rootpath keeps that longer path for the message shown afterwards.
            HTMLWriter.rootpath = root;
            if (!HTMLWriter.makeRootDirectory())
                HTMLWriter.rootpath += "\\" + new Properties.Settings().SchoolName;
            foreach (Grade g in school.GradeList)
                foreach (Class c in g.classList)
                    new HTMLWriter(c.timeTable, school, HTMLWriter.rootpath, c).buildHTMLFile();
            // ExtTeacher.buildTeacherTT runs after all the class pages are written and before any
            // teacher page.
            ExtTeacher.buildTeacherTT();
            foreach (ExtTeacher t in school.ExtTeacherList)
                new HTMLWriter(school, HTMLWriter.rootpath, t).buildHTMLFileForTeacher();
        }

        public void menuCheck_Click(object sender, EventArgs e)
        {
            // The checker writes into emf's lists and returns the count of errors found.
            int n = new ErrorChecker(school).checkAllSchoolErrors(emf);
            emf.Show();
            emf.BringToFront();
            MessageBox.Show(this, n + " errors found");
        }

        private void menuBuildGrade_Click(object sender, EventArgs e)
        {
            string grade = choose("Grade to build", gradeNames());
            if (grade != null)
            {
                // Current_Grade records the chosen grade, and FormClassTimeTable later opens on
                // it. A whole-school build sets it to "", which makes that window open on the
                // first grade.
                School.Current_Grade = grade;
                school.buildSchoolTT(grade);
            }
        }

        private void menuBuildSchool_Click(object sender, EventArgs e)
        {
            School.Current_Grade = "";
            school.buildSchoolTT();
        }

        /// <summary>
        /// Opens the class timetable window; ExtTeacher.buildTT calls it from its thread after a
        /// build.
        /// </summary>
        public void menuClassTimeTable_Click(object sender, EventArgs e)
        {
            // Invoke calls this same method again on the window's thread, where InvokeRequired is
            // false and the window is opened.
            if (InvokeRequired)
                Invoke(new EventHandler(menuClassTimeTable_Click), sender, e);
            else
                showChild(new FormClassTimeTable());
        }

        /// <summary>
        /// Opens the teacher timetable window, which rebuilds the teachers' timetables;
        /// ExtTeacher.buildTT calls it from its thread after a build.
        /// </summary>
        public void menuTeacherTimeTable_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
                Invoke(new EventHandler(menuTeacherTimeTable_Click), sender, e);
            else
                showChild(new FormTeacherTimeTable());
        }

        private void menuClearClass_Click(object sender, EventArgs e)
        {
            ArrayList names = new ArrayList();
            foreach (Grade g in school.GradeList)
                foreach (Class c in g.classList)
                    names.Add(c.className.Trim());
            string name = choose("Class to clear", names);
            // The chosen class's timetable and saved periods are cleared at once; no confirmation
            // is asked.
            if (name != null)
                ExtTeacher.clearTimeTableAndTTPeriods(school.getClass(name));
        }

        /// <summary>
        /// Shows a message box on the windows' thread. ExtTeacher.buildTT asks from its own thread,
        /// and under Mono a box drawn on that thread beside the windows can crash the drawing.
        /// </summary>
        public DialogResult showMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (InvokeRequired)
                return (DialogResult)Invoke(new Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult>(showMessage),
                    text, caption, buttons, icon);
            return MessageBox.Show(this, text, caption, buttons, icon);
        }

        /// <summary>
        /// FIX, SFIX and HARD_FIX run with a progress window in PROG, which closes once
        /// checkCrashes returns. GREP runs without one. Every behaviour then ends with a VIEW pass,
        /// whose count is the number reported. For VIEW itself, that pass is the only one.
        /// </summary>
        public void crashes(int bhv)
        {
            ErrorChecker ec = new ErrorChecker(school);
            if (bhv == ErrorChecker.FIX || bhv == ErrorChecker.SFIX || bhv == ErrorChecker.HARD_FIX)
            {
                PROG = new FormBuilder();
                PROG.Text = "Fixing clashes";
                PROG.Show();
                ec.checkCrashes(emf, bhv);
                PROG.closeThis();
            }
            else if (bhv == ErrorChecker.GREP)
                ec.checkCrashes(emf, bhv);
            // What is left is listed after a fix.
            int n = ec.checkCrashes(emf, ErrorChecker.VIEW);
            emf.Show();
            emf.BringToFront();
            MessageBox.Show(this, n + " clashes found");
        }

        public void menuUnassigned_Click(object sender, EventArgs e)
        {
            // The unassigned periods go into emf's lists, and their count is reported.
            int n = new ErrorChecker(school).findUnassigndPeriods(emf);
            emf.Show();
            emf.BringToFront();
            MessageBox.Show(this, n + " unassigned periods");
        }
    }
}
