/*
 * Holds the drawing settings for a line-like shape on a parent control: stroke color and weight,
 * orientation type, the kinds of its two ends, and a translucent shadow. Most setters store the
 * value and call Invalidate to repaint the parent. Width and Height instead clamp to a floor
 * derived from weight and type, and they do not repaint. That floor is computed only when Width or
 * Height is assigned, so later changes to Weight or Type do not re-clamp the stored size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Painters
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ShapePainterInfo
    {
        private Control parentControl;
        private int width;
        private int height;
        private bool shadow;
        private Color shadowColor;
        private int shadowWeight;
        private int shadowOffset;
        private Color color;
        private int weight;
        private ShapeType type;
        private ShapeKind begin;
        private ShapeKind end;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
                // For None or Vertical the floor is weight*4+10, otherwise weight*6+10. With the
                // default weight 5, setting Width to 12 stores 30 for a Vertical shape and 40 for
                // a Horizontal one.
                if (type == ShapeType.None || type == ShapeType.Vertical)
                {
                    if (width < weight * 4 + 10)
                    {
                        width = weight * 4 + 10;
                    }
                }
                else
                {
                    if (width < weight * 6 + 10)
                    {
                        width = weight * 6 + 10;
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
                // Uses the same floors as Width: with weight 5, setting Height to 0 stores 30 for
                // None or Vertical and 40 otherwise.
                if (type == ShapeType.None || type == ShapeType.Vertical)
                {
                    if (height < weight * 4 + 10)
                    {
                        height = weight * 4 + 10;
                    }
                }
                else
                {
                    if (height < weight * 6 + 10)
                    {
                        height = weight * 6 + 10;
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool Shadow
        {
            get
            {
                return shadow;
            }
            set
            {
                shadow = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color ShadowColor
        {
            get
            {
                return shadowColor;
            }
            set
            {
                // Keeps only the RGB channels and forces alpha to 20. Color.Red is stored as
                // ARGB(20,255,0,0), so the getter never returns the alpha that was assigned.
                shadowColor = Color.FromArgb(20, value.R, value.G, value.B);
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public int ShadowWeight
        {
            get
            {
                return shadowWeight;
            }
            set
            {
                shadowWeight = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public int ShadowOffset
        {
            get
            {
                return shadowOffset;
            }
            set
            {
                shadowOffset = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public int Weight
        {
            get
            {
                return weight;
            }
            set
            {
                // Width and Height are not re-clamped here; they keep the floor from the weight in
                // force when they were set.
                weight = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public ShapeType Type
        {
            get
            {
                return type;
            }
            set
            {
                // Switching between Horizontal and Vertical does not re-clamp Width or Height
                // either.
                type = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public ShapeKind Begin
        {
            get
            {
                return begin;
            }
            set
            {
                begin = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public ShapeKind End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
                this.Invalidate();
            }
        }

        public ShapePainterInfo(Control parentControl)
            : base()
        {
            this.parentControl = parentControl;
            this.shadow = true;
            // The default shadow is a mid grey with the same alpha 20 that the ShadowColor setter
            // enforces.
            this.shadowColor = Color.FromArgb(20, 100, 100, 100);
            this.shadowWeight = 2;
            this.shadowOffset = 2;
            this.weight = 5;
            this.color = Color.Black;
            // width and height are not set here, so they stay 0 and unclamped until assigned.
            this.type = ShapeType.Horizontal;
            this.begin = ShapeKind.None;
            this.end = ShapeKind.None;
        }

        public void Invalidate()
        {
            // A null parent is allowed; changes then repaint nothing.
            if (parentControl != null)
                parentControl.Invalidate();
        }
    }
}
