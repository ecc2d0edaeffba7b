/*
 * Stores the settings for painting a control's rounded, gradient-filled background with optional
 * border and shadow, and asks the owning control to repaint when a visible setting changes. Every
 * setter except Width and Height calls Invalidate, which forwards to the parent control when one
 * was given. Margin and Rounding also set the parent's Padding to margin plus rounding while
 * painting is enabled. Width and Height are hidden from the designer and clamped so that at least
 * one unit is left after both margins and roundings.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Painters
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show these settings as a nested, expandable
    /// group under the owning control's property.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BackgroundPainterInfo
    {
        /// <summary>
        /// Control that Invalidate repaints and whose Padding the constructor, Margin and Rounding
        /// set. Null is allowed and turns those updates into no-ops.
        /// </summary>
        private Control parentControl;
        private bool enable;
        private float width;
        private float height;
        private int margin;
        private int rounding;
        private Color color1;
        private Color color2;
        private Color borderColor;
        private int borderSize;
        private int gradientDirection;
        private BlendFactor blendFactor;
        private bool shadow;
        private Color shadowColor;
        private int shadowWeight;
        private int shadowOffset;

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Enable
        {
            get { return enable; }
            set
            {
                enable = value;
                Invalidate();
            }
        }

        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Width
        {
            get { return width; }
            set
            {
                // The minimum is 2*margin + 2*rounding + 1. Example: margin 2, rounding 3 and a
                // requested width of 5 gives 5 - 4 - 6 = -5, so width becomes 11. The clamp uses
                // the margin and rounding current at assignment and is not redone when they change
                // later, and no repaint is requested.
                width = value;
                if (width - this.margin*2-rounding*2 <=0)
                {
                    width = this.margin*2 + this.rounding *2 +1;
                }
            }
        }

        [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Height
        {
            get { return height; }
            set
            {
                // Same clamp as Width, applied vertically.
                height = value;
                if (height - this.margin*2-rounding*2 <=0)
                {
                    height = this.margin*2 + this.rounding *2 +1;
                }
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Margin
        {
            get { return margin; }
            set
            {
                margin = value;
                // Padding is updated only while Enable is true. The Enable setter itself does not
                // touch Padding, so toggling it keeps the last padding.
                if (parentControl != null && enable)
                {
                    this.parentControl.Padding = new Padding(margin+this.rounding);
                }
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Rounding
        {
            get { return rounding; }
            set
            {
                rounding = value;
                // Values below 1, including zero and negatives, are stored as 1, so the padding is
                // at least margin + 1.
                if (rounding < 1) rounding = 1;
                if (parentControl != null && enable)
                {
                    this.parentControl.Padding = new Padding(margin + this.rounding);
                }
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color Color1
        {
            get { return color1; }
            set
            {
                color1 = value;
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color Color2
        {
            get { return color2; }
            set
            {
                color2 = value;
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int BorderSize
        {
            get { return borderSize; }
            set
            {
                borderSize = value;
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int GradientDirection
        {
            get { return gradientDirection; }
            set
            {
                gradientDirection = value;
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public BlendFactor BlendFactor
        {
            get { return blendFactor; }
            set
            {
                blendFactor = value;
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Shadow
        {
            get { return shadow; }
            set
            {
                shadow = value;
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ShadowColor
        {
            get { return shadowColor; }
            set
            {
                shadowColor = value;
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int ShadowWeight
        {
            get { return shadowWeight; }
            set
            {
                shadowWeight = value;
                Invalidate();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int ShadowOffset
        {
            get { return shadowOffset; }
            set
            {
                shadowOffset = value;
                Invalidate();
            }
        }



        /// <summary>
        /// Defaults are enabled, no margin, rounding 1, a dark-gray to white-smoke gradient, a
        /// fully transparent border of size 0, and shadow off with a mostly transparent gray.
        /// Padding is set here to margin + rounding = 1 without checking Enable, which is true at
        /// this point. Width and Height stay 0 until assigned.
        /// </summary>
        public BackgroundPainterInfo(Control parentControl)
        {
            this.enable = true;

            this.parentControl = parentControl;
            this.margin = 0;
            this.rounding = 1;
            this.color1 = Color.DarkGray;
            this.color2 = Color.WhiteSmoke;
            this.borderSize = 0;
            this.borderColor = Color.FromArgb(0, 0, 0, 0);
            this.gradientDirection = 90;
            this.blendFactor = BlendFactor.Aqua;
            this.shadow = false;
            this.shadowWeight = 3;
            this.shadowOffset = 5;
            this.shadowColor = Color.FromArgb(20, 100, 100, 100);

            if (parentControl !=null)
            {
                parentControl.Padding = new Padding(margin + this.rounding);
            }
        }





        /// <summary>
        /// Called by every visible setter; with no parent control it does nothing.
        /// </summary>
        public void Invalidate()
        {
            if (parentControl != null)
            {
                parentControl.Invalidate();
            }
        }
    }
}
