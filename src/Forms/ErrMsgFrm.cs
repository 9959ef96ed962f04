/*
 * Shows errors in a top list and warnings in a bottom list, split across the window. Callers clear
 * each list and refill it one item at a time through the four public methods. Because the window
 * hides instead of closing, the same instance and its items last for the program's life.
 */
using System;
using System.Windows.Forms;

namespace SchoolTimeTable
{
    /// <summary>
    /// Lists the school's errors and warnings with their reasons. Closing only hides it, so that
    /// it can show again.
    /// </summary>
    public class ErrMsgFrm : Form
    {
        /// <summary>
        /// Both lists have two columns of 420 and 320 pixels. Together that is 740 of the window's
        /// 760-pixel client width, so neither list needs to scroll sideways.
        /// </summary>
        public ListView ErrorList = FormMainMDIForm.newList(new string[] { "Error", "Reason" }, new int[] { 420, 320 });
        public ListView WarningList = FormMainMDIForm.newList(new string[] { "Warning", "Reason" }, new int[] { 420, 320 });

        public ErrMsgFrm()
        {
            Text = "Errors and warnings";
            ClientSize = new System.Drawing.Size(760, 420);
            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Orientation = Orientation.Horizontal;
            split.SplitterDistance = 260;
            ErrorList.Dock = WarningList.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(ErrorList);
            split.Panel2.Controls.Add(WarningList);
            Controls.Add(split);
            // Shown again, the lists lay out their headers anew.
            VisibleChanged += delegate
            {
                foreach (ListView l in new ListView[] { ErrorList, WarningList })
                {
                    // Switching to List view and back to Details makes the control redo the header
                    // layout that was lost while it was hidden.
                    l.View = View.List;
                    l.View = View.Details;
                }
            };
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                // Only the user's close is turned into a hide. Other reasons, such as the main
                // window closing (CloseReason.MdiFormClosing) or the application exiting, still
                // close the window for good.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        public void clearErrorList()
        {
            ErrorList.Items.Clear();
        }

        public void clearWarningList()
        {
            WarningList.Items.Clear();
        }

        public void addToErrorList(ListViewItem lvi)
        {
            ErrorList.Items.Add(lvi);
        }

        public void addToWarningList(ListViewItem lvi)
        {
            WarningList.Items.Add(lvi);
        }
    }
}
