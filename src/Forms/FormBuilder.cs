using System;
using System.Windows.Forms;
using SchoolMgt;

namespace SchoolTimeTable
{
    /// <summary>
    /// The progress of a timetable build (ExtTeacher.buildTT, which runs on its own thread and
    /// calls these methods from there) and of the clash fixers (FormMainMDIForm.PROG). Its button
    /// resumes a build that waits for more tries.
    /// </summary>
    public class FormBuilder : Form
    {
        ProgressBar progressBar = new ProgressBar();
        Label lblStatus = new Label(), lblPrimary = new Label(), lblSecondary = new Label();
        Button btnContinue = new Button();
        int progress = -1;

        public FormBuilder()
        {
            Text = "Building the timetables";
            ClientSize = new System.Drawing.Size(380, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            progressBar.SetBounds(10, 10, 360, 23);
            lblStatus.SetBounds(10, 40, 360, 20);
            lblPrimary.SetBounds(10, 62, 360, 20);
            lblSecondary.SetBounds(10, 84, 360, 20);
            btnContinue.SetBounds(270, 115, 100, 25);
            btnContinue.Text = "Continue";
            btnContinue.Enabled = false;
            btnContinue.Click += delegate
            {
                btnContinue.Enabled = false;
                FormMainMDIForm.school.thread.Resume();
            };
            Controls.AddRange(new Control[] { progressBar, lblStatus, lblPrimary, lblSecondary, btnContinue });
        }

        // Carries a call from the build thread onto the window's thread.
        void run(MethodInvoker m)
        {
            if (InvokeRequired)
                Invoke(m);
            else
                m();
        }

        public void setProgressBar(int value)
        {
            if (value == progress)
                return;
            progress = value;
            run(delegate { progressBar.Value = Math.Min(Math.Max(value, 0), 100); });
        }

        public void setLabelTxt(string s)
        {
            if (s != lblStatus.Text)
                run(delegate { lblStatus.Text = s; });
        }

        public void setButtonEnabled(bool enabled)
        {
            run(delegate { btnContinue.Enabled = enabled; });
        }

        public void setPrimaryProgress(string s)
        {
            run(delegate { lblPrimary.Text = s; lblPrimary.Refresh(); });
        }

        public void setSecondryProgress(string s)
        {
            run(delegate { lblSecondary.Text = s; lblSecondary.Refresh(); });
        }

        /// <summary>
        /// Closes the window; buildTT calls it more than once.
        /// </summary>
        public void closeThis()
        {
            if (!IsDisposed)
                run(delegate { Close(); });
        }
    }
}
