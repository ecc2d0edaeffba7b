/*
 * Drives a status-bar progress display held in a Progress object, taken as Object so that null or
 * any other type makes every call do nothing. Init sets a range and title, SetValue moves within
 * that range, SetTitle only changes the text, and CalcValue switches to a fixed 0 to 2000 range
 * that it steps through and wraps, replacing any range Init set.
 */
using System;
using System.Windows.Forms;

namespace BelvoTia.OpenBSBase.OBSTools
{
    public class HelperProgress
    {
        #region ctor
        public HelperProgress()
        {

        }

        #endregion

        /// <summary>
        /// Set min and max of progressbar.
        /// </summary>
        /// <param name="ctrl">Progress holding the ToolStripProgressBar and ToolStripLabel</param>
        /// <param name="title">Text in the ToolStripLabel</param>
        /// <param name="min">Minimum</param>
        /// <param name="max">Maximum</param>
        public static void Init(Object ctrl,String title, int min, int max)
        {
            // max is treated as a count: Init(ctrl, t, 0, 10) gives Maximum 9, so values 0 through
            // 9. When that leaves max not above min it becomes min + 1, e.g. a count of 0 with min
            // 0 gives the range 0 to 1.
            max = max - 1;
            if ((ctrl != null) && (ctrl as Progress != null))
            {
                if (max <= min)
                {
                    max = min + 1;
                }
                ((Progress)ctrl).Label.Invalidate();
                ((Progress)ctrl).ProgressBar.Minimum = min;
                ((Progress)ctrl).ProgressBar.Maximum = max;
                ((Progress)ctrl).ProgressBar.Value = min;

                // Refreshing the owning tool strip makes the new text show at once; it is skipped
                // when the title is unchanged.
                if (((Progress)ctrl).Label.Text != title)
                {
                    ((Progress)ctrl).Label.Text = title;
                    ((Progress)ctrl).Label.Owner.Refresh();
                }
            }
        }

        /// <summary>
        /// set Value in the progressbar.
        /// </summary>
        /// <param name="ctrl">Progress holding the ToolStripProgressBar</param>
        /// <param name="value">value</param>
        public static void SetValue(Object ctrl, int value)
        {
            if ((ctrl != null) && (ctrl as Progress != null))
            {
                // Clamping keeps the assignment between Minimum and Maximum, since
                // ToolStripProgressBar.Value throws for values outside that range.
                if (value < ((Progress)ctrl).ProgressBar.Minimum)
                {
                    value = ((Progress)ctrl).ProgressBar.Minimum;
                }
                if (value > ((Progress)ctrl).ProgressBar.Maximum)
                {
                    value = ((Progress)ctrl).ProgressBar.Maximum;
                }
                ((Progress)ctrl).ProgressBar.Value = value;
            }
        }
        /// <summary>
        /// set title.
        /// </summary>
        /// <param name="ctrl">Control from where we extract elements:</param>
        public static void SetTitle(Object ctrl, String title)
        {
            // Null or empty titles leave the current text.
            if ((ctrl != null) && (ctrl as Progress != null) && (title != String.Empty) && (title != null))
            {
                if (((Progress)ctrl).Label.Text != title)
                {
                    ((Progress)ctrl).Label.Text = title;
                    ((Progress)ctrl).Label.Owner.Refresh();
                }
            }
        }

        /// <summary>
        /// reassess the value.
        /// </summary>
        /// <param name="ctrl">Progress holding the ToolStripProgressBar</param>
        public static void CalcValue(Object ctrl)
        {
            if ((ctrl != null) && (ctrl as Progress != null))
            {
                // The range is rewritten only when it differs, so repeated calls just step the
                // value by one and wrap from 2000 back to 0.
                if ((((Progress)ctrl).ProgressBar.Minimum != 0) || (((Progress)ctrl).ProgressBar.Maximum != 2000))
                {
                    ((Progress)ctrl).ProgressBar.Minimum = 0;
                    ((Progress)ctrl).ProgressBar.Maximum = 2000;
                }

                if (((Progress)ctrl).ProgressBar.Value >= ((Progress)ctrl).ProgressBar.Maximum)
                {
                    ((Progress)ctrl).ProgressBar.Value = ((Progress)ctrl).ProgressBar.Minimum;
                }
                else
                {
                    ((Progress)ctrl).ProgressBar.Value = ((Progress)ctrl).ProgressBar.Value + 1;
                }
            }
        }


    }
}
