/*
 * Edits the school's teachers. The >> and << buttons move grades and subjects into the new
 * teacher's lists through UtilProvider. Add and Remove write to the data file through DataTunnel
 * before changing FormMainMDIForm.school, and return early when DataTunnel does not report
 * success. The left list is rebuilt from ExtTeacherList after each change, and Remove takes its
 * teacher from it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SchoolMgt;

namespace SchoolTimeTable
{
    /// <summary>
    /// Lists the teachers; adds one with its grades and subjects and removes one, keeping
    /// FormMainMDIForm.school in step with the data file.
    /// </summary>
    public class FormTeachers : Form
    {
        ListView list = FormMainMDIForm.newList(new string[] { "ID", "Name" }, new int[] { 70, 170 });
        TextBox txtID = new TextBox(), txtFirst = new TextBox(), txtLast = new TextBox();
        ComboBox cmbStatus = new ComboBox();
        CheckedListBox allGrades = new CheckedListBox(), teacherGrades = new CheckedListBox();
        CheckedListBox allSubjects = new CheckedListBox(), teacherSubjects = new CheckedListBox();
        /// <summary>
        /// The helper is built with the school as it stands when the form opens.
        /// </summary>
        UtilProvider util = new UtilProvider(FormMainMDIForm.school);

        public FormTeachers()
        {
            Text = "Teachers";
            ClientSize = new System.Drawing.Size(700, 450);
            list.SetBounds(10, 10, 250, 430);
            Controls.Add(list);
            cmbStatus.Items.AddRange(new object[] { "Mr", "Mrs", "Miss", "Ms", "Dr" });
            FormMainMDIForm.addLabelled(this, "Teacher ID", txtID, 275, 10);
            FormMainMDIForm.addLabelled(this, "Status", cmbStatus, 440, 10);
            FormMainMDIForm.addLabelled(this, "First name", txtFirst, 275, 55);
            FormMainMDIForm.addLabelled(this, "Last name", txtLast, 440, 55);
            allGrades.Size = teacherGrades.Size = allSubjects.Size = teacherSubjects.Size = new System.Drawing.Size(150, 100);
            allGrades.CheckOnClick = teacherGrades.CheckOnClick = allSubjects.CheckOnClick = teacherSubjects.CheckOnClick = true;
            FormMainMDIForm.addLabelled(this, "Grades", allGrades, 275, 100);
            FormMainMDIForm.addLabelled(this, "Teacher's grades", teacherGrades, 510, 100);
            FormMainMDIForm.addLabelled(this, "Subjects", allSubjects, 275, 230);
            FormMainMDIForm.addLabelled(this, "Teacher's subjects", teacherSubjects, 510, 230);
            // The target list is passed by ref, so the helper may put a different list box object
            // into the field.
            FormMainMDIForm.addButton(this, ">>", 430, 130, delegate { util.transferSelectedValues(allGrades, ref teacherGrades); }).Width = 70;
            FormMainMDIForm.addButton(this, "<<", 430, 160, delegate { util.removeSelItems(teacherGrades); }).Width = 70;
            FormMainMDIForm.addButton(this, ">>", 430, 260, delegate { util.transferSelectedValues(allSubjects, ref teacherSubjects); }).Width = 70;
            FormMainMDIForm.addButton(this, "<<", 430, 290, delegate { util.removeSelItems(teacherSubjects); }).Width = 70;
            FormMainMDIForm.addButton(this, "Add teacher", 275, 370, new EventHandler(btnAdd_Click));
            FormMainMDIForm.addButton(this, "Remove teacher", 400, 370, new EventHandler(btnRemove_Click));
            // The source lists are filled only here, when the form opens.
            util.syncListBoxWithGrades(ref allGrades, FormMainMDIForm.school.GradeList);
            util.syncListBoxWithSchoolSubjects(ref allSubjects);
            fillList();
        }

        void fillList()
        {
            list.Items.Clear();
            foreach (ExtTeacher t in FormMainMDIForm.school.ExtTeacherList)
                list.Items.Add(new ListViewItem(new string[] { t.ID.Trim(), t.outTeacherName() }));
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string id = txtID.Text.Trim();
            if (id == "" || txtFirst.Text.Trim() == "")
            {
                MessageBox.Show(this, "Enter the teacher's ID and name");
                return;
            }
            // Every item in the teacher's lists is taken, whether checked or not.
            ArrayList ga = new ArrayList(teacherGrades.Items), sa = new ArrayList(teacherSubjects.Items);
            if (new DataTunnel().insertNewTeacher(id, txtFirst.Text.Trim(), txtLast.Text.Trim(), cmbStatus.Text.Trim(), ga, sa) != 1)
                return;
            School s = FormMainMDIForm.school;
            // The display name joins status, first and last name with spaces: Dr, Sam, Kay gives
            // "Dr Sam Kay", and an empty status leaves a leading space.
            ExtTeacher t = new ExtTeacher(cmbStatus.Text.Trim() + " " + txtFirst.Text.Trim() + " " + txtLast.Text.Trim());
            t.ID = id;
            foreach (object sub in sa)
                t.addSubject(new Subject(sub.ToString()));
            foreach (object name in ga)
            {
                Grade g = s.getGrade(name.ToString());
                // The teacher keeps its own Grade copy, while the school's grade object gains the
                // teacher in TeacherList, so the link is set in both directions.
                t.gradeList.Add(new Grade(g));
                g.TeacherList.Add(t);
            }
            s.ExtTeacherList.Add(t);
            fillList();
        }

        /// <summary>
        /// Removes the chosen teacher; the class subjects that named the teacher are left without
        /// one.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Remove acts on the list selection, not on the ID box, and does nothing when no row
            // is selected.
            if (list.SelectedItems.Count == 0)
                return;
            string id = list.SelectedItems[0].Text;
            if (new DataTunnel().removeTeacher(id) < 1)
                return;
            School s = FormMainMDIForm.school;
            // The teacher is looked up in memory only after the data file removal has succeeded.
            ExtTeacher t = s.getTeacher(id);
            s.ExtTeacherList.Remove(t);
            foreach (Grade g in s.GradeList)
            {
                g.TeacherList.Remove(t);
                foreach (Class c in g.classList)
                    foreach (ClassSubject cs in c.classSubjects)
                        if (cs.teacher != null && cs.teacher.Trim() == id)
                            cs.teacher = "";
            }
            fillList();
        }
    }
}
