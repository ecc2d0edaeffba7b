/*
 * Draws a dotted focus rectangle for a control when the effect is switched on. StartEventHandler
 * hooks GotFocus and LostFocus on the control and on every child it contains at that moment. Those
 * handlers update the shared focus flag and repaint the owning control. DrawFocus draws the
 * rectangle only while both that flag and Enable are true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Effects
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FocusEffect
    {
        private bool enable;
        private int focusMargin;
        private bool focus;
        private Color focusColor;
        private Control control;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool Enable
        {
            get
            {
                return enable;
            }
            set
            {
                enable = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool Focus
        {
            get
            {
                return focus;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public int FocusMargin
        {
            get
            {
                return focusMargin;
            }
            set
            {
                focusMargin = value;
                // Clamps the margin to 0..10, so setting 15 stores 10 and setting -3 stores 0.
                if (focusMargin < 0)
                {
                    focusMargin = 0;
                }
                if (focusMargin > 10)
                {
                    focusMargin = 10;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color FocusColor
        {
            get
            {
                return focusColor;
            }
            set
            {
                focusColor = value;
            }
        }

        public FocusEffect(Control control)
        {
            enable = false;
            focus = false;
            this.control = control;
            // By default the rectangle is inset one pixel from the bounds given to DrawFocus.
            focusMargin = 1;
            focusColor = Color.Black;
        }

        /// <summary>
        /// Walks the child tree as it is at call time, so controls added later get no handlers.
        /// Each call subscribes again, so calling StartEventHandler twice leaves every handler
        /// attached twice.
        /// </summary>
        private void AddEventHandler(Control control)
        {
            control.GotFocus += new EventHandler(control_GotFocus);
            control.LostFocus += new EventHandler(control_LostFocus);
            foreach (Control c in control.Controls)
            {
                AddEventHandler(c);
            }
        }

        private void control_LostFocus(object sender, EventArgs e)
        {
            // A focus change on any hooked child invalidates the owning control, not the sender.
            // While Enable is false the flag is left as it was, and DrawFocus draws nothing anyway
            // because it also checks Enable.
            if (enable)
            {
                focus = false;
                control.Invalidate();
            }
        }

        private void control_GotFocus(object sender, EventArgs e)
        {
            if (enable)
            {
                focus = true;
                control.Invalidate();
            }
        }

        public void StartEventHandler()
        {
            AddEventHandler(this.control);
        }

        public void DrawFocus(Graphics graphics, Rectangle bound)
        {
            if (focus && enable)
            {
                // Rectangle is a struct passed by value, so shrinking it by the margin on every
                // side leaves the caller's rectangle untouched. With margin 1, (0,0,100,20)
                // becomes (1,1,98,18).
                bound.Inflate(-focusMargin, -focusMargin);
                using (Pen blackPen = new Pen(focusColor))
                {
                    blackPen.Width = 1;
                    blackPen.LineJoin = LineJoin.Round;
                    blackPen.DashStyle = DashStyle.Dot;
                    // Turns smoothing off on the caller's Graphics object, and the setting stays
                    // in place after this method returns.
                    graphics.SmoothingMode = SmoothingMode.None;
                    graphics.DrawRectangle(blackPen, bound);
                }
            }
        }
    }
}
