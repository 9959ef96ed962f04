/*
 * Choosing a grade fills the class box and selects its first class, and that selection runs
 * showClass. showClass throws away the grid held in gb, builds a new TimeTableMaker grid for the
 * chosen class, adds it to the window and refreshes the error and teacher lists. The Check button
 * runs only that last refresh step, against whichever class is current.
 */
using System;
using System.Windows.Forms;
using SchoolMgt;

namespace SchoolTimeTable
{
    /// <summary>
    /// A class's timetable grid (TimeTableMaker), its edits, what is still wrong with it and its
    /// teachers.
    /// </summary>
    public class FormClassTimeTable : Form
    {
        public GroupBox gb;
        /// <summary>
        /// Public flags that other code can read; the Editable box copies its state into editable.
        /// </summary>
        public bool editable = false;
        public bool editing = false;
        /// <summary>
        /// Offers all the class's subjects for an empty cell, not only the free ones.
        /// </summary>
        public CheckBox chkAllSubjects = new CheckBox();
        /// <summary>
        /// The log of the edits.
        /// </summary>
        public ListView listChanges = FormMainMDIForm.newList(new string[] { "Changes" }, new int[] { 560 });

        ComboBox cmbGrade = new ComboBox(), cmbClass = new ComboBox();
        CheckBox chkEditable = new CheckBox();
        ListView listErrors = FormMainMDIForm.newList(new string[] { "Still wrong" }, new int[] { 560 }), listTeachers = new ListView();
        /// <summary>
        /// Set by showClass; it stays null until a class has been shown.
        /// </summary>
        Class cla;
        UtilProvider util = new UtilProvider(FormMainMDIForm.school);

        public FormClassTimeTable()
        {
            Text = "Class timetable";
            ClientSize = new System.Drawing.Size(760, 560);
            cmbGrade.DropDownStyle = cmbClass.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGrade.SetBounds(10, 10, 120, 21);
            cmbClass.SetBounds(140, 10, 120, 21);
            chkEditable.Text = "Editable";
            chkEditable.SetBounds(280, 10, 80, 21);
            chkEditable.CheckedChanged += delegate { editable = chkEditable.Checked; };
            chkAllSubjects.Text = "All subjects";
            chkAllSubjects.SetBounds(360, 10, 100, 21);
            Controls.AddRange(new Control[] { cmbGrade, cmbClass, chkEditable, chkAllSubjects });
            FormMainMDIForm.addButton(this, "Check", 470, 8, delegate { showLists(); }).Width = 80;
            listTeachers.View = View.List;
            listTeachers.SetBounds(560, 50, 190, 250);
            listChanges.SetBounds(10, 330, 740, 100);
            listErrors.SetBounds(10, 440, 740, 110);
            Controls.AddRange(new Control[] { listTeachers, listChanges, listErrors });

            util.putGradesIn(ref cmbGrade, FormMainMDIForm.school.GradeList);
            cmbGrade.SelectedIndexChanged += delegate
            {
                cmbClass.Items.Clear();
                foreach (Class c in FormMainMDIForm.school.getGrade(cmbGrade.Text).classList)
                    cmbClass.Items.Add(c.className.Trim());
                if (cmbClass.Items.Count > 0)
                    cmbClass.SelectedIndex = 0;
            };
            cmbClass.SelectedIndexChanged += delegate { showClass(); };
            // IndexOf returns -1 when Current_Grade is not in the list, and Math.Max turns that
            // into 0. For example, after a whole-school build Current_Grade is "", so the window
            // opens on the first grade.
            cmbGrade.SelectedIndex = Math.Max(0, cmbGrade.Items.IndexOf(School.Current_Grade.Trim()));
        }

        void showClass()
        {
            // The previous grid is removed from the window and disposed before a new one is built,
            // so switching classes does not stack grids.
            if (gb != null)
            {
                Controls.Remove(gb);
                gb.Dispose();
            }
            Grade g = FormMainMDIForm.school.getGrade(cmbGrade.Text);
            cla = FormMainMDIForm.school.getClass(cmbClass.Text);
            // editing is reset on every class switch, so an edit state never carries from one
            // class to the next.
            editing = false;
            // The grid's size comes from the grade's periods per day and its periods before the
            // interval.
            TimeTableMaker ttm = new TimeTableMaker(g.noPrdPerDay, 5, g.numberOfPrdBefInterval, 10, 40, cla);
            ttm.buildTable(TimeTableMaker.DECORATIONS_TO_BE_ADDED, false);
            ttm.addBorders("INTERVAL");
            ttm.fillCells();
            ttm.addToFrm(this);
            showLists();
        }

        void showLists()
        {
            // Before any class is shown, the Check button does nothing.
            if (cla == null)
                return;
            // Cleared first so that pressing Check again does not repeat the same entries.
            listErrors.Items.Clear();
            util.addTimeTableErrorsListView(listErrors, cla);
            util.addClassTeacherToListView(ref listTeachers, cla);
        }
    }
}
