/*
 * Choosing a grade runs fillClasses. Choosing a class syncs its subject list. Choosing a subject
 * loads its counts and the grade's teachers for it. "Set subject" changes only the in-memory
 * ClassSubject; nothing reaches the data file until "Save subjects" or "Copy subjects to..." calls
 * saveSubjects. Adding or removing a class writes to the data file first and changes
 * FormMainMDIForm.school only when that write succeeds. No selection is cached: grade() and cla()
 * look the objects up from the displayed text on every call.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SchoolMgt;

namespace SchoolTimeTable
{
    /// <summary>
    /// Adds and removes a grade's classes and sets each class's subjects with their periods,
    /// double periods and teacher, keeping FormMainMDIForm.school in step with the data file.
    /// </summary>
    public class FormClasses : Form
    {
        ComboBox cmbGrade = new ComboBox(), cmbTeacher = new ComboBox();
        ListBox lstClasses = new ListBox();
        TextBox txtClass = new TextBox();
        CheckedListBox allSubjects = new CheckedListBox(), classSubjects = new CheckedListBox();
        NumericUpDown nPrd = new NumericUpDown(), nDblPrd = new NumericUpDown();
        UtilProvider util = new UtilProvider(FormMainMDIForm.school);

        public FormClasses()
        {
            Text = "Classes";
            ClientSize = new System.Drawing.Size(640, 420);
            cmbGrade.DropDownStyle = cmbTeacher.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGrade.Width = 150;
            util.putGradesIn(ref cmbGrade, FormMainMDIForm.school.GradeList);
            cmbGrade.SelectedIndexChanged += delegate { fillClasses(); };
            lstClasses.Size = new System.Drawing.Size(150, 200);
            lstClasses.SelectedIndexChanged += delegate { showClass(); };
            FormMainMDIForm.addLabelled(this, "Grade", cmbGrade, 10, 10);
            FormMainMDIForm.addLabelled(this, "Classes", lstClasses, 10, 55);
            FormMainMDIForm.addLabelled(this, "New class", txtClass, 10, 275);
            FormMainMDIForm.addButton(this, "Add class", 10, 320, new EventHandler(btnAdd_Click));
            FormMainMDIForm.addButton(this, "Remove class", 10, 350, new EventHandler(btnRemove_Click));

            allSubjects.Size = classSubjects.Size = new System.Drawing.Size(150, 200);
            allSubjects.CheckOnClick = classSubjects.CheckOnClick = true;
            FormMainMDIForm.addLabelled(this, "Subjects", allSubjects, 180, 10);
            FormMainMDIForm.addLabelled(this, "Class's subjects", classSubjects, 400, 10);
            classSubjects.SelectedIndexChanged += delegate { showSubject(); };
            // The arrows move subjects between the school's list and the class's list. Removing a
            // subject needs a selected class, because removeSelItems takes the class as well as
            // the list.
            FormMainMDIForm.addButton(this, ">>", 340, 60, delegate { util.transferSelectedValues(allSubjects, ref classSubjects); }).Width = 50;
            FormMainMDIForm.addButton(this, "<<", 340, 90, delegate
            {
                if (cla() != null) util.removeSelItems(classSubjects, cla());
            }).Width = 50;
            cmbTeacher.Width = 150;
            nPrd.Width = nDblPrd.Width = 70;
            FormMainMDIForm.addLabelled(this, "Periods", nPrd, 180, 240);
            FormMainMDIForm.addLabelled(this, "Double periods", nDblPrd, 290, 240);
            FormMainMDIForm.addLabelled(this, "Teacher", cmbTeacher, 400, 240);
            FormMainMDIForm.addButton(this, "Set subject", 400, 290, new EventHandler(btnSet_Click));
            FormMainMDIForm.addButton(this, "Save subjects", 180, 320, new EventHandler(btnSave_Click));
            FormMainMDIForm.addButton(this, "Copy subjects to...", 300, 320, new EventHandler(btnCopy_Click)).Width = 130;
            util.syncListBoxWithSchoolSubjects(ref allSubjects);
            // Selecting the first grade fires SelectedIndexChanged, which fills the class list.
            // With no grades, the lists stay empty.
            if (cmbGrade.Items.Count > 0)
                cmbGrade.SelectedIndex = 0;
        }

        /// <summary>
        /// Looked up by the combo's text on every call. Callers such as btnAdd_Click test the
        /// result for null.
        /// </summary>
        Grade grade()
        {
            return FormMainMDIForm.school.getGrade(cmbGrade.Text);
        }

        /// <summary>
        /// Returns null when no class is selected. The class is looked up by its name alone, not
        /// through the chosen grade.
        /// </summary>
        Class cla()
        {
            return lstClasses.SelectedItem == null ? null : FormMainMDIForm.school.getClass(lstClasses.SelectedItem.ToString());
        }

        void fillClasses()
        {
            lstClasses.Items.Clear();
            foreach (Class c in grade().classList)
                lstClasses.Items.Add(c.className.Trim());
            // After a refill no class is selected, so the previous class's subjects are cleared
            // rather than left showing.
            classSubjects.Items.Clear();
        }

        void showClass()
        {
            if (cla() != null)
                util.syncListBoxWithClassSubjects(ref classSubjects, cla());
        }

        void showSubject()
        {
            if (cla() == null || classSubjects.SelectedItem == null)
                return;
            ClassSubject cs = cla().getClassSuject(classSubjects.SelectedItem.ToString());
            // NumericUpDown throws on values below its Minimum, which defaults to 0. Math.Max
            // therefore shows a negative count, such as -1, as 0.
            nPrd.Value = Math.Max(cs.nOfPrd, 0);
            nDblPrd.Value = Math.Max(cs.nDblPrd, 0);
            cmbTeacher.Items.Clear();
            // Only teachers that the grade has for this subject are offered. The stored teacher is
            // then selected among them.
            cmbTeacher.Items.AddRange(util.getGradeTeacherForSubject(cs.outSubjectID(), grade()).ToArray());
            cmbTeacher.SelectedItem = cs.teacher;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = txtClass.Text.Trim();
            if (grade() == null || name == "")
            {
                MessageBox.Show(this, "Choose a grade and enter the class's name");
                return;
            }
            // The data file is written first, and a result other than 1 stops here. On failure,
            // the in-memory grade and the list stay unchanged.
            if (new DataTunnel().insertClass(grade().name.Trim(), name) != 1)
            {
                MessageBox.Show(this, "Class " + name + " could not be added; is the name taken?");
                return;
            }
            Class c = new Class(name, grade().name.Trim());
            grade().classList.Add(c);
            // A new class gets empty periods, as openSchool gives every class at start-up, so its
            // timetable can be shown and built.
            c.buildEmptyPeriods();
            fillClasses();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            Class c = cla();
            // If nothing is selected, or the data file removes no row, the in-memory class list is
            // left as it is.
            if (c == null || new DataTunnel().removeClass(c.className.Trim()) < 1)
                return;
            grade().classList.Remove(c);
            fillClasses();
        }

        /// <summary>
        /// This changes memory only. A lost change is possible if the window closes before "Save
        /// subjects". A missing teacher is stored as "".
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            if (cla() == null || classSubjects.SelectedItem == null)
                return;
            ClassSubject cs = cla().getClassSuject(classSubjects.SelectedItem.ToString());
            cs.nOfPrd = (int)nPrd.Value;
            cs.nDblPrd = (int)nDblPrd.Value;
            cs.teacher = cmbTeacher.SelectedItem == null ? "" : cmbTeacher.SelectedItem.ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Class c = cla();
            if (c == null)
                return;
            // Every listed subject must pass the completeness check before anything is written.
            // The first one that fails is named, and the save stops.
            foreach (object id in classSubjects.Items)
                if (!util.checkCompleatenessOfClassSubject(c.getClassSuject(id.ToString())))
                {
                    MessageBox.Show(this, "Set the periods of " + id);
                    return;
                }
            saveSubjects(c);
        }

        /// <summary>
        /// Replaces the class's subject rows in the data file.
        /// </summary>
        public static int saveSubjects(Class c)
        {
            DataTunnel dt = new DataTunnel();
            int r = dt.insertToClassSubjectsTable(c);
            if (r >= 0)
                foreach (ClassSubject cs in c.classSubjects)
                    dt.updateClassSubjectsTable(c.className.Trim(), cs.outSubjectID(), cs.nOfPrd, cs.nDblPrd, cs.teacher == null ? "" : cs.teacher);
            return r;
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            Class c = cla();
            if (c == null)
                return;
            ArrayList names = new ArrayList();
            // The source class is left out by reference, so subjects cannot be copied onto the
            // class itself.
            foreach (Class other in grade().classList)
                if (other != c)
                    names.Add(other.className.Trim());
            string to = FormMainMDIForm.choose("Copy subjects to", names);
            if (to == null)
                return;
            // The target receives the subjects in memory and is then saved at once. Unlike "Save
            // subjects", the completeness check is not run first.
            util.copyClassSubjects(c, FormMainMDIForm.school.getClass(to));
            saveSubjects(FormMainMDIForm.school.getClass(to));
        }
    }
}
