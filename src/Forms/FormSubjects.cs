/*
 * Keeps subjects in the data file and in the in-memory FormMainMDIForm.school. Add, Rename and
 * Remove each call DataTunnel first, and only when it reports success do they repeat the change in
 * memory and rebuild the list from school.subRef. Selecting a row copies its ID and name into the
 * text boxes, and the buttons act on those boxes rather than on the selection, so an edited ID
 * targets a different subject.
 */
using System;
using System.Data;
using System.Windows.Forms;
using SchoolMgt;

namespace SchoolTimeTable
{
    /// <summary>
    /// Lists the school's subjects and adds, renames and removes them, keeping
    /// FormMainMDIForm.school in step with the data file.
    /// </summary>
    public class FormSubjects : Form
    {
        /// <summary>
        /// Teacher of a school-wide subject entry, which no teacher teaches.
        /// </summary>
        public static string NO_TEACHER_ASSIGNED = "No Teacher";

        ListView list = FormMainMDIForm.newList(new string[] { "ID", "Name" }, new int[] { 80, 150 });
        TextBox txtID = new TextBox(), txtName = new TextBox();

        public FormSubjects()
        {
            Text = "Subjects";
            ClientSize = new System.Drawing.Size(420, 330);
            list.SetBounds(10, 10, 240, 310);
            list.SelectedIndexChanged += delegate
            {
                if (list.SelectedItems.Count > 0)
                {
                    txtID.Text = list.SelectedItems[0].Text;
                    txtName.Text = list.SelectedItems[0].SubItems[1].Text;
                }
            };
            Controls.Add(list);
            FormMainMDIForm.addLabelled(this, "Subject ID", txtID, 260, 10);
            FormMainMDIForm.addLabelled(this, "Name", txtName, 260, 55);
            FormMainMDIForm.addButton(this, "Add", 260, 110, new EventHandler(btnAdd_Click));
            FormMainMDIForm.addButton(this, "Rename", 260, 140, new EventHandler(btnRename_Click));
            FormMainMDIForm.addButton(this, "Remove", 260, 170, new EventHandler(btnRemove_Click));
            fillList();
        }

        void fillList()
        {
            // The list is rebuilt from subRef, not from the data file, so it shows what the
            // in-memory school holds.
            list.Items.Clear();
            SubjectNameRef r = FormMainMDIForm.school.subRef;
            foreach (string id in r.getSubjectIDs())
                list.Items.Add(new ListViewItem(new string[] { id, r.outSubName(id) }));
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string id = txtID.Text.Trim();
            if (id == "" || txtName.Text.Trim() == "")
            {
                MessageBox.Show(this, "Enter the subject's ID and name");
                return;
            }
            // A result other than 1 leaves the in-memory school untouched and shows no further
            // message here.
            if (new DataTunnel().insertNewSubject(id, txtName.Text.Trim()) != 1)
                return;
            School s = FormMainMDIForm.school;
            // Values are given by position, so they must match the table's first two columns, ID
            // then name.
            s.subRef.ds.Tables[0].Rows.Add(new object[] { id, txtName.Text.Trim() });
            // Besides the table row, subList gains a school-wide entry for the subject with
            // NO_TEACHER_ASSIGNED as its teacher.
            ClassSubject subj = new ClassSubject(txtName.Text.Trim(), -1, -1, NO_TEACHER_ASSIGNED);
            subj.setSubjectID(id);
            s.subList.Add(subj);
            fillList();
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            string id = txtID.Text.Trim();
            // Fewer than one updated row means the data file has no such ID, and the in-memory
            // name is then left unchanged.
            if (new DataTunnel().updateSubjectsTable(id, txtName.Text.Trim()) < 1)
            {
                MessageBox.Show(this, "There is no subject " + id);
                return;
            }
            FormMainMDIForm.school.subRef.setSubName(id, txtName.Text.Trim());
            fillList();
        }

        /// <summary>
        /// Removes the subject with its teacher and class links.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            string id = txtID.Text.Trim();
            if (new DataTunnel().removeSubject(id) < 1)
                return;
            School s = FormMainMDIForm.school;
            // Select() returns an array, so deleting rows while looping does not disturb the
            // enumeration; the stored ID is trimmed before it is compared with the already trimmed
            // id.
            foreach (DataRow row in s.subRef.ds.Tables[0].Select())
                if (row["SubID"].ToString().Trim() == id)
                    row.Delete();
            // AcceptChanges removes the rows marked Deleted for good, so later Select calls and
            // fillList no longer see them.
            s.subRef.ds.Tables[0].AcceptChanges();
            s.subList.Remove(s.getClassSubjects(id));
            foreach (Grade g in s.GradeList)
                foreach (Class c in g.classList)
                    c.classSubjects.Remove(c.getClassSuject(id));
            foreach (ExtTeacher t in s.ExtTeacherList)
                for (int i = 0; i < t.subList.Count; i++)
                    if (((Subject)t.subList[i]).outSubjectID().Trim() == id)
                        t.subList.RemoveAt(i--);
            // Clearing the boxes keeps a second Remove click from reusing the deleted ID.
            txtID.Text = txtName.Text = "";
            fillList();
        }
    }
}
