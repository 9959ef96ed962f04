/*
 * Shows one teacher's timetable grid. Choosing a teacher or toggling the free-periods box rebuilds
 * the grid through TimeTableMaker and replaces the previous one.
 */
using System;
using System.Windows.Forms;
using SchoolMgt;

namespace SchoolTimeTable
{
    /// <summary>
    /// A teacher's timetable grid (TimeTableMaker's teacher mode). In free-period mode a click on
    /// a white cell marks a free period (red) and a click on a red one unmarks it; wheat cells are
    /// lessons.
    /// </summary>
    public class FormTeacherTimeTable : Form
    {
        ComboBox cmbTeacher = new ComboBox();
        CheckBox chkFree = new CheckBox();
        Control grid;

        public FormTeacherTimeTable()
        {
            Text = "Teacher timetable";
            ClientSize = new System.Drawing.Size(560, 340);
            cmbTeacher.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTeacher.SetBounds(10, 10, 250, 21);
            // Items are added in list order, so combo index i matches ExtTeacherList index i, and
            // showTeacher relies on that.
            foreach (ExtTeacher t in FormMainMDIForm.school.ExtTeacherList)
                cmbTeacher.Items.Add(t.ID.Trim() + " - " + t.outTeacherName());
            chkFree.Text = "Free periods";
            // This is set before the handlers are attached, so it triggers no redraw.
            chkFree.Checked = true;
            chkFree.SetBounds(280, 10, 120, 21);
            Controls.AddRange(new Control[] { cmbTeacher, chkFree });
            cmbTeacher.SelectedIndexChanged += delegate { showTeacher(); };
            chkFree.CheckedChanged += delegate { showTeacher(); };
            if (cmbTeacher.Items.Count > 0)
                cmbTeacher.SelectedIndex = 0;
        }

        void showTeacher()
        {
            if (cmbTeacher.SelectedIndex < 0)
                return;
            if (grid != null)
            {
                Controls.Remove(grid);
                // The old grid is disposed as well as removed, so repeated switching does not pile
                // up controls.
                grid.Dispose();
            }
            ExtTeacher t = (ExtTeacher)FormMainMDIForm.school.ExtTeacherList[cmbTeacher.SelectedIndex];
            // buildTeacherTT runs on every redraw before t.ttt is handed to TimeTableMaker.
            ExtTeacher.buildTeacherTT();
            TimeTableMaker ttm = new TimeTableMaker(10, 40, t.ttt, t);
            ttm.buildTable(TimeTableMaker.DECORATIONS_TO_BE_ADDED, chkFree.Checked);
            ttm.addBorders("INTERVAL");
            ttm.fillCellsInExtTeacherMode();
            ttm.addToFrm(this);
            // The control addToFrm left last in Controls is kept as the grid for the next call to
            // remove.
            grid = Controls[Controls.Count - 1];
        }
    }
}
