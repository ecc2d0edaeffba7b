/*
 * Pairs the ToolStripProgressBar and ToolStripLabel that HelperProgress updates; both must be set
 * before the object is passed there, since those methods dereference them without null checks.
 */
using System;
using System.Windows.Forms;

namespace BelvoTia.OpenBSBase.OBSTools
{
    public class Progress
    {
        #region Properties

        private ToolStripProgressBar progressBar;
        public ToolStripProgressBar ProgressBar
        {
            get { return progressBar; }
            set { progressBar = value; }
        }

        private ToolStripLabel label;
        public ToolStripLabel Label
        {
            get { return label; }
            set { label = value; }
        }

        #endregion

        #region Ctor

        public Progress()
        {
        }

        #endregion
    }
}
