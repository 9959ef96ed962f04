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
        ProgressBar progressBar1 = new ProgressBar();
        Label label1 = new Label(), label2 = new Label(), label3 = new Label();
        Button button1 = new Button();
        int progress = -1;

        public FormBuilder()
        {
            Text = "Building the timetables";
            ClientSize = new System.Drawing.Size(380, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            progressBar1.SetBounds(10, 10, 360, 23);
            label1.SetBounds(10, 40, 360, 20);
            label2.SetBounds(10, 62, 360, 20);
            label3.SetBounds(10, 84, 360, 20);
            button1.SetBounds(270, 115, 100, 25);
            button1.Text = "Continue";
            button1.Enabled = false;
            button1.Click += delegate
            {
                button1.Enabled = false;
                FormMainMDIForm.school.thread.Resume();
            };
            Controls.AddRange(new Control[] { progressBar1, label1, label2, label3, button1 });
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
            run(delegate { progressBar1.Value = Math.Min(Math.Max(value, 0), 100); });
        }

        public void setLabelTxt(string s)
        {
            if (s != label1.Text)
                run(delegate { label1.Text = s; });
        }

        public void setButtonEnabled(bool enabled)
        {
            run(delegate { button1.Enabled = enabled; });
        }

        public void setPrimaryProgress(string s)
        {
            run(delegate { label2.Text = s; label2.Refresh(); });
        }

        public void setSecondryProgress(string s)
        {
            run(delegate { label3.Text = s; label3.Refresh(); });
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
