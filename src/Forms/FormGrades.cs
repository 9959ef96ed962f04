/*
 * The grade combo serves both to choose a grade and to type a new grade's name. Choosing a grade
 * shows its timings and teachers, and "New grade" resets the fields to the settings' defaults.
 * Adding, updating and removing a grade write to the data file first and change
 * FormMainMDIForm.school only after that write succeeds. The arrow buttons change the grade's
 * teacher list and save it straight away through saveTeachers, which also brings every teacher's
 * gradeList in line.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SchoolMgt;

namespace SchoolTimeTable
{
    /// <summary>
    /// Adds, updates and removes grades with their timings, and sets each grade's teachers,
    /// keeping FormMainMDIForm.school in step with the data file.
    /// </summary>
    public class FormGrades : Form
    {
        ComboBox cmbGrade = new ComboBox();
        /// <summary>
        /// Each box runs from the default minimum of 0 up to its maximum. Hours go to 23, minutes
        /// to 59, period counts to 20, and lengths to 120.
        /// </summary>
        NumericUpDown sHour = num(23), sMin = num(59), eHour = num(23), eMin = num(59), nPrd = num(20),
            prdLen = num(120), prdLenBI = num(120), nPBI = num(20), intLen = num(120);
        CheckedListBox allTeachers = new CheckedListBox(), gradeTeachers = new CheckedListBox();
        UtilProvider util = new UtilProvider(FormMainMDIForm.school);

        /// <summary>
        /// Each numeric box gets the same width and only its own upper bound.
        /// </summary>
        static NumericUpDown num(int max)
        {
            NumericUpDown n = new NumericUpDown();
            n.Maximum = max;
            n.Width = 70;
            return n;
        }

        public FormGrades()
        {
            Text = "Grades";
            ClientSize = new System.Drawing.Size(600, 420);
            cmbGrade.Width = 150;
            // The combo keeps the default editable style, so a new grade's name can be typed
            // straight into it.
            util.putGradesIn(ref cmbGrade, FormMainMDIForm.school.GradeList);
            cmbGrade.SelectedIndexChanged += delegate { showGrade(); };
            FormMainMDIForm.addLabelled(this, "Grade", cmbGrade, 10, 10);
            FormMainMDIForm.addLabelled(this, "Start hour", sHour, 10, 55);
            FormMainMDIForm.addLabelled(this, "Start minute", sMin, 100, 55);
            FormMainMDIForm.addLabelled(this, "End hour", eHour, 10, 100);
            FormMainMDIForm.addLabelled(this, "End minute", eMin, 100, 100);
            FormMainMDIForm.addLabelled(this, "Periods a day", nPrd, 10, 145);
            FormMainMDIForm.addLabelled(this, "Periods before interval", nPBI, 10, 190);
            FormMainMDIForm.addLabelled(this, "Length before interval", prdLenBI, 10, 235);
            FormMainMDIForm.addLabelled(this, "Length after interval", prdLen, 10, 280);
            FormMainMDIForm.addLabelled(this, "Interval length", intLen, 10, 325);
            FormMainMDIForm.addButton(this, "New grade", 200, 10, delegate { showDefaults(); });
            FormMainMDIForm.addButton(this, "Add grade", 200, 40, new EventHandler(btnAdd_Click));
            FormMainMDIForm.addButton(this, "Update grade", 200, 70, new EventHandler(btnUpdate_Click));
            FormMainMDIForm.addButton(this, "Remove grade", 200, 100, new EventHandler(btnRemove_Click));

            allTeachers.Size = gradeTeachers.Size = new System.Drawing.Size(170, 120);
            allTeachers.CheckOnClick = gradeTeachers.CheckOnClick = true;
            // Teachers are shown by their Name property, not by ToString.
            allTeachers.DisplayMember = gradeTeachers.DisplayMember = "Name";
            FormMainMDIForm.addLabelled(this, "Teachers", allTeachers, 200, 145);
            FormMainMDIForm.addLabelled(this, "Grade's teachers", gradeTeachers, 400, 145);
            FormMainMDIForm.addButton(this, ">>", 200, 290, delegate
            {
                // Transferring teachers needs a chosen grade. Each transfer is saved at once, with
                // no separate save button.
                if (grade() == null) return;
                util.transferSelectedTeachers(allTeachers, ref gradeTeachers, grade());
                saveTeachers();
            });
            FormMainMDIForm.addButton(this, "<<", 400, 290, delegate
            {
                if (grade() == null) return;
                util.removeSelectedTeachers(gradeTeachers, grade());
                saveTeachers();
            });
            util.syncListBoxWithTeachers(ref allTeachers, FormMainMDIForm.school.ExtTeacherList);
            showDefaults();
        }

        Grade grade()
        {
            return FormMainMDIForm.school.getGrade(cmbGrade.Text);
        }

        /// <summary>
        /// A new grade starts from the school's default timings.
        /// </summary>
        void showDefaults()
        {
            Properties.Settings p = new Properties.Settings();
            // Clearing the text means grade() no longer finds a grade, so Update and Remove do
            // nothing until one is chosen again.
            cmbGrade.Text = "";
            sHour.Value = p.SHour; sMin.Value = p.SMin; eHour.Value = p.EHour; eMin.Value = p.EMin;
            // The day's period count is the sum of the periods before and after the interval. For
            // example, 4 before and 3 after gives 7, and 4 goes into the periods-before-interval
            // box.
            nPrd.Value = p.NumPrdBI + p.NumPrdAI; nPBI.Value = p.NumPrdBI;
            prdLenBI.Value = p.PLenBI; prdLen.Value = p.PLenAI; intLen.Value = p.ILen;
            // A grade not yet added has no teachers to show.
            gradeTeachers.Items.Clear();
        }

        void showGrade()
        {
            Grade g = grade();
            if (g == null) return;
            sHour.Value = g.startTime.hour; sMin.Value = g.startTime.min;
            eHour.Value = g.endTime.hour; eMin.Value = g.endTime.min;
            nPrd.Value = g.noPrdPerDay; nPBI.Value = g.numberOfPrdBefInterval;
            prdLenBI.Value = g.prdLenBeforeInt; prdLen.Value = g.prdLen; intLen.Value = g.intervalLen;
            util.syncListBoxWithTeachers(ref gradeTeachers, g);
        }

        /// <summary>
        /// Copies every timing field from the boxes into g; the teacher list is not touched.
        /// </summary>
        void readInto(Grade g)
        {
            g.startTime = new Time((int)sHour.Value, (int)sMin.Value);
            g.endTime = new Time((int)eHour.Value, (int)eMin.Value);
            g.noPrdPerDay = (int)nPrd.Value;
            g.numberOfPrdBefInterval = (int)nPBI.Value;
            g.prdLenBeforeInt = (int)prdLenBI.Value;
            g.prdLen = (int)prdLen.Value;
            g.intervalLen = (int)intLen.Value;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = cmbGrade.Text.Trim();
            DataTunnel dt = new DataTunnel();
            if (name == "")
            {
                MessageBox.Show(this, "Enter the grade's name");
                return;
            }
            // Whether the name exists is checked against the data file, not the in-memory grade
            // list.
            if (dt.ckeckGradeExist(name))
            {
                MessageBox.Show(this, "Grade " + name + " exists");
                return;
            }
            Grade g = new Grade(FormMainMDIForm.school, name);
            // The new grade starts with an empty class list, so the loops over classList in the
            // other windows work on it.
            g.classList = new ArrayList();
            readInto(g);
            if (dt.insertGrade(g) != 1)
            {
                MessageBox.Show(this, "Grade " + name + " could not be added");
                return;
            }
            // The grade joins the school only after the data file accepted it. The combo is then
            // refilled and pointed at the new name.
            FormMainMDIForm.school.GradeList.Add(g);
            util.putGradesIn(ref cmbGrade, FormMainMDIForm.school.GradeList);
            cmbGrade.Text = name;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            Grade g = grade();
            if (g == null)
            {
                MessageBox.Show(this, "Choose a grade");
                return;
            }
            // The new values go into a Grade made from g and are written from that. g itself
            // changes only when updateGrade returns 1, so a failed write leaves the in-memory
            // grade as it was.
            Grade changed = new Grade(g);
            readInto(changed);
            if (new DataTunnel().updateGrade(changed) != 1)
            {
                MessageBox.Show(this, "Grade " + g.name + " could not be updated");
                return;
            }
            readInto(g);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            Grade g = grade();
            if (g == null)
                return;
            DataTunnel dt = new DataTunnel();
            // The confirmation shows how many classes and teachers the data file holds for the
            // grade.
            if (MessageBox.Show(this, "Grade " + g.name + " has " + dt.countClassesOfGrade(g.name) + " classes and "
                + dt.countTeachersOfGrade(g.name) + " teachers. Remove it?", "Remove", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            // If the data file removes no row, the in-memory grade list keeps the grade.
            if (dt.removeGrade(g.name) < 1)
                return;
            FormMainMDIForm.school.GradeList.Remove(g);
            util.putGradesIn(ref cmbGrade, FormMainMDIForm.school.GradeList);
            showDefaults();
        }

        /// <summary>
        /// Writes the grade's teachers and gives each teacher's grade list the grade or takes it
        /// off.
        /// </summary>
        void saveTeachers()
        {
            // Callers have already checked that grade() is not null.
            Grade g = grade();
            ArrayList ids = new ArrayList();
            // Teacher IDs are trimmed before they are written.
            foreach (ExtTeacher t in g.TeacherList)
                ids.Add(t.ID.Trim());
            new DataTunnel().updateTeacherGrades(g.name, ids);
            foreach (ExtTeacher t in FormMainMDIForm.school.ExtTeacherList)
            {
                // Every entry with this grade's name is removed. After RemoveAt, i is stepped back
                // so the element that shifts into slot i is checked too. For example, with [A, A,
                // B] and grade A, both A entries go and B stays.
                for (int i = 0; i < t.gradeList.Count; i++)
                    if (((Grade)t.gradeList[i]).name.Trim() == g.name.Trim())
                        t.gradeList.RemoveAt(i--);
                // Each teacher now in the grade's list gets exactly one fresh entry for the grade,
                // so a teacher never holds the same grade twice.
                if (g.TeacherList.Contains(t))
                    t.gradeList.Add(new Grade(g));
            }
        }
    }
}
