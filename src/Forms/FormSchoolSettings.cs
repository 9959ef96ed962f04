/*
 * Edits the school name and nine default timing values. They are loaded from Properties.Settings
 * when the form opens. On Save they are written back to the user configuration and then through
 * DataTunnel to the data file. The nums array, captions and the values array share one index
 * order, and btnSave_Click assigns fields in that same order.
 */
using System;
using System.Windows.Forms;
using SchoolMgt;

namespace SchoolTimeTable
{
    /// <summary>
    /// The school's name and default timings, kept in Properties.Settings and in the data file.
    /// </summary>
    public class FormSchoolSettings : Form
    {
        TextBox txtName = new TextBox();
        NumericUpDown[] nums = new NumericUpDown[9];
        static string[] captions = { "Start hour", "Start minute", "End hour", "End minute", "Periods before interval",
            "Length before interval", "Interval length", "Periods after interval", "Length after interval" };

        public FormSchoolSettings()
        {
            Text = "School settings";
            ClientSize = new System.Drawing.Size(340, 330);
            Properties.Settings p = new Properties.Settings();
            txtName.Width = 300;
            txtName.Text = p.SchoolName;
            FormMainMDIForm.addLabelled(this, "School name", txtName, 10, 10);
            int[] values = { p.SHour, p.SMin, p.EHour, p.EMin, p.NumPrdBI, p.PLenBI, p.ILen, p.NumPrdAI, p.PLenAI };
            for (int i = 0; i < nums.Length; i++)
            {
                nums[i] = new NumericUpDown();
                nums[i].Maximum = 200;
                nums[i].Width = 70;
                // NumericUpDown keeps its default Minimum of 0 and here has Maximum 200, so a
                // stored value outside 0 to 200 makes this assignment throw.
                nums[i].Value = values[i];
                // Two columns 160 apart and rows 45 apart: i = 5 lands at x 170, y 145, and the
                // ninth field sits alone at x 10, y 235, above the Save button.
                FormMainMDIForm.addLabelled(this, captions[i], nums[i], 10 + (i % 2) * 160, 55 + (i / 2) * 45);
            }
            FormMainMDIForm.addButton(this, "Save", 220, 295, new EventHandler(btnSave_Click));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show(this, "Enter the school's name");
                return;
            }
            Properties.Settings p = new Properties.Settings();
            p.SchoolName = txtName.Text.Trim();
            p.SHour = (int)nums[0].Value; p.SMin = (int)nums[1].Value;
            p.EHour = (int)nums[2].Value; p.EMin = (int)nums[3].Value;
            p.NumPrdBI = (int)nums[4].Value; p.PLenBI = (int)nums[5].Value;
            p.ILen = (int)nums[6].Value; p.NumPrdAI = (int)nums[7].Value; p.PLenAI = (int)nums[8].Value;
            // The user configuration is written before the data file. When insertSchoolData does
            // not return 1, the new values stay saved there while FormMainMDIForm.NAME keeps the
            // old name.
            p.Save();
            if (new DataTunnel().insertSchoolData() != 1)
            {
                MessageBox.Show(this, "The settings could not be written to the data file");
                return;
            }
            FormMainMDIForm.NAME = p.SchoolName;
            MessageBox.Show(this, "Settings saved");
        }
    }
}
