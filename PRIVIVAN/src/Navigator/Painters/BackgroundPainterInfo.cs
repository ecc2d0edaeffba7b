/*
 * Holds the settings for a control's painted background (two gradient colors, blend, border,
 * corner rounding, margin and drop shadow) and exposes them to the designer's property grid. Each
 * designer-visible setter stores its value and then calls Invalidate, which asks the parent
 * control to repaint so a change shows at once. Margin and Rounding also reset the parent's
 * Padding to margin plus rounding while painting is enabled. Width and Height are hidden from the
 * designer and clamp themselves so that some inner area is left after the margin and rounding. The
 * parent is fixed at construction and may be null, in which case nothing is repainted or padded.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;

using PRIVIVAN.Navigator.Utils;


namespace PRIVIVAN.Navigator.Painters
{
    /// <summary>
    /// ExpandableObjectConverter makes the property grid show this object as an expandable node
    /// whose sub-properties can be edited in place.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class BackgroundPainterInfo
    {
        /// <summary>
        /// The control that is repainted and padded; it may be null, and each use checks for that
        /// first.
        /// </summary>
        Control parentControl;

        bool enable;
        float width;
        float height;
        int margin;
        int rounding;
        Color color1;
        Color color2;
        Color borderColor;
        int borderSize;
        int gradientDirection;
        BlendFactor blendFactor;
        bool shadow;
        Color shadowColor;
        int shadowWeight;
        int shadowOffset;

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Enable
        {
            get { return enable; }
            set
            {
                enable = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Hidden and not serialized, and its setter does not call Invalidate.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Width
        {
            get { return width; }
            set
            {
                width = value;
                // If the width is used up by margin and rounding on both sides, it is raised to
                // one more than that total. For example, margin 4, rounding 6 and width 15 give 15
                // - 8 - 12 = -5, so width becomes 21. Later changes to Margin or Rounding do not
                // recheck the stored width.
                if ((width - 2 * margin - 2 * rounding) <= 0)
                {
                    width = 2 * margin + 2 * rounding + 1;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Height
        {
            get { return height; }
            set
            {
                height = value;
                // Same clamp as Width. For example, margin 0, rounding 1 and height 2 give 0, so
                // height becomes 3.
                if ((height - 2 * margin - 2 * rounding) <= 0)
                {
                    height = 2 * margin + 2 * rounding + 1;
                }
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Margin
        {
            get { return margin; }
            set 
            { 
                margin = value;
                // Padding is only touched while enabled. The Enable setter itself never changes
                // Padding.
                if (parentControl != null && enable)
                {
                    // The same padding is applied on all four sides, so margin 3 and rounding 5
                    // give Padding 8 everywhere.
                    parentControl.Padding = new Padding(margin + rounding);
                }
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Rounding
        {
            get { return rounding; }
            set 
            { 
                rounding = value;
                // Values below 1, including 0 and negatives, are stored as 1. The constructor
                // starts at this same minimum.
                if (rounding < 1) { rounding = 1; }
                if (parentControl != null && enable)
                {
                    parentControl.Padding = new Padding(margin + rounding); 
                }
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color Color1
        {
            get { return color1; }
            set 
            { 
                color1 = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color Color2
        {
            get { return color2; }
            set 
            { 
                color2 = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color BorderColor
        {
            get { return borderColor; }
            set 
            { 
                borderColor = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int BorderSize
        {
            get { return borderSize; }
            set 
            { 
                borderSize = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int GradientDirection
        {
            get { return gradientDirection; }
            set
            {
                gradientDirection = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public BlendFactor BlendFactor
        {
            get { return blendFactor; }
            set
            {
                blendFactor = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Shadow
        {
            get { return shadow; }
            set
            {
                shadow = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color ShadowColor
        {
            get { return shadowColor; }
            set
            {
                shadowColor = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int ShadowWeight
        {
            get { return shadowWeight; }
            set
            {
                shadowWeight = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int ShadowOffset
        {
            get { return shadowOffset; }
            set
            {
                shadowOffset = value;
                Invalidate();
            }
        }

        // end public properties

        public BackgroundPainterInfo(Control parentControl)
        {
            // Fields are assigned directly rather than through the properties, so construction
            // triggers no repaint and no clamping.
            enable = true;
            this.parentControl = parentControl;
            margin = 0;
            rounding = 1;
            color1 = Color.DarkGray;
            color2 = Color.WhiteSmoke;
            borderSize = 0;
            // Alpha 0 makes the default border fully transparent, on top of a border size of 0.
            borderColor = Color.FromArgb(0, 0, 0, 0);
            gradientDirection = 90; // Vertical
            blendFactor = BlendFactor.Aqua;
            shadow = false;

            shadowWeight = 3;
            shadowOffset = 5;
            // Alpha 20 gives a faint, mostly transparent gray shadow, which is off by default.
            shadowColor = Color.FromArgb(20, 100, 100, 100);

            if (parentControl != null)
            {
                // With the defaults this sets Padding to 0 + 1 = 1 on every side.
                parentControl.Padding = new Padding(margin + rounding);
            }
        }

        /// <summary>
        /// Repaints by forwarding to the parent control's Invalidate. It does nothing when there is
        /// no parent.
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
