/*
 * Holds the drawing settings for one shape: size, colour, line weight, shadow, shape type and the
 * kinds at its begin and end. A property grid can edit them, and most setters ask the owning
 * control to repaint. The Width and Height setters enforce a minimum size based on the current
 * Weight and Type. Because that minimum is checked only when the size is assigned, set Weight and
 * Type before Width and Height.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PRIVIVAN.Navigator.Utils;
using System.ComponentModel;
using System.Drawing.Design;

namespace PRIVIVAN.Navigator.Painters
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show these settings as an expandable nested
    /// object.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ShapePainterInfo
    {
		/// <summary>
		/// May be null; Invalidate then does nothing.
		/// </summary>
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

        #region Properties

		/// <summary>
		/// Hidden from the grid and from designer serialization. The setter raises small values to
		/// a minimum: with weight 5, Horizontal or Vertical needs 5*4+10=30, and other types need
		/// 5*6+10=40.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Width
        {
            get 
			{
				return this.width;
			}
            set 
			{
				width = value;

				// Later changes to Weight or Type do not clamp the stored width again, and this
				// setter does not call Invalidate.
				if (type == ShapeType.Horizontal || type == ShapeType.Vertical)
				{
					if (width < (weight * 4 + 10))
						width = weight * 4 + 10;
				}
				else
				{
					if (width < (weight * 6 + 10))
						width = weight * 6 + 10;
				}
			}
        }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				height = value;

				// Uses the same minimum rule and ordering caveat as Width.
				if (type == ShapeType.Horizontal || type == ShapeType.Vertical)
				{
					if (height < (weight * 4 + 10))
						height = weight * 4 + 10;
				}
				else
				{
					if (height < (weight * 6 + 10))
						height = weight * 6 + 10;
				}
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Shadow
		{
			get
			{
				return this.shadow;
			}
			set
			{
				this.shadow = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ShadowColor
		{
			get
			{
				return this.shadowColor;
			}
			set
			{
				// The alpha is always forced to 20 and the given alpha is discarded, so the getter
				// returns the altered colour.
				this.shadowColor = Color.FromArgb(20,value.R,value.G,value.B);
				Invalidate();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int ShadowWeight
		{
			get
			{
				return this.shadowWeight;
			}
			set
			{
				this.shadowWeight = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int ShadowOffset
		{
			get
			{
				return this.shadowOffset;
			}
			set
			{
				this.shadowOffset = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Weight
		{
			get
			{
				return this.weight;
			}
			set
			{
				this.weight = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ShapeType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ShapeKind Begin
		{
			get
			{
				return this.begin;
			}
			set
			{
				this.begin = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ShapeKind End
		{
			get
			{
                return this.end;
			}
			set
			{
				this.end = value;
				Invalidate();
			}
		}
        #endregion

		/// <summary>
		/// Fields are assigned directly, so width and height stay 0 and no repaint is requested.
		/// </summary>
		public ShapePainterInfo(Control parentControl)
		{
			this.parentControl = parentControl;

			shadow = true;
			shadowColor = Color.FromArgb(20, 100, 100, 100);
			shadowWeight = 2;
			shadowOffset = 2;

			weight = 5;
			color = Color.Black;

			type = ShapeType.Horizontal;
			begin = ShapeKind.None;
			end = ShapeKind.None;
		}

		/// <summary>
		/// Public, so callers can force a repaint after changing Width or Height.
		/// </summary>
		public void Invalidate()
		{
			if (parentControl != null)
				parentControl.Invalidate();
		}
    }
}
