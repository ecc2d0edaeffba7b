/*
 * Brings a control in front of its siblings and repaints it when the mouse button goes down on it
 * or on any control nested in it, but only while Enable is true.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Effects
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BringToFrontEffect
    {
        private bool enable;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
        public bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }
        private Control control;

        public BringToFrontEffect(Control control)
        {
            enable = false;
            this.control = control;
        }

        private void AddEventHandler(Control control)
        {
            control.MouseDown += new MouseEventHandler(control_MouseDown);
            foreach (Control child in control.Controls)
            {
                AddEventHandler(child);
            }
        }

        private void control_MouseDown(object sender, MouseEventArgs e)
        {
            if (enable)
            {
                control.BringToFront();
                control.Invalidate();
            }
        }

        /// <summary>
        /// Hooks only the controls present at the moment of the call, so it belongs after the child
        /// controls have been added; each call attaches the handlers again.
        /// </summary>
        public void StartEventHandler()
        {
            AddEventHandler(control);
        }
    }
}
