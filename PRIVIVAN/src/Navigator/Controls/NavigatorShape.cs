/*
 * A shape control that draws through ShapePainterInfo and an optional BasePainter, adding hover,
 * focus and move/resize effects. With an ordinary parent it paints itself in OnPaint. When the
 * parent implements ILayerable, it skips its own painting, gives its window the transparent
 * extended style, and forwards each invalidation to the matching region of the parent.
 * DrawLayerObject draws the same output onto any Graphics it is given. The effects are created in
 * the constructor, and their handlers start in OnLoad.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using PRIVIVAN.Navigator.Effects;
using PRIVIVAN.Navigator.Painters;
using PRIVIVAN.Navigator.Interfaces;
using PRIVIVAN.Navigator.Utils;

namespace PRIVIVAN.Navigator.Controls
{
	public class NavigatorShape : System.Windows.Forms.UserControl, ILayerable
	{
		/// <summary>
		/// When this is null, DrawControl builds a default ShapePainter on every draw.
		/// </summary>
		private BasePainter painter;
		private ShapePainterInfo shapePainterInfo;
		private HoverEffect hoverEffect;
		private FocusEffect focusEffect;
		private MoveResizeEffect moveResizeEffect;
		private BringToFrontEffect bringToFrontEffect;
		private System.ComponentModel.IContainer components;
		
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public BasePainter Painter
		{
			get { return painter; }
			set 
			{
				// Only this setter repaints; changes made through the other properties wait for
				// the next paint.
				painter = value;
				this.Invalidate();
			}
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HoverEffect HoverEffect 
		{ 
			get { return hoverEffect; } 
			set { hoverEffect = value; } 
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FocusEffect FocusEffect 
		{ 
			get { return focusEffect; } 
			set { focusEffect = value; } 
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MoveResizeEffect MoveResizeEffect 
		{ 
			get { return moveResizeEffect; } 
			set { moveResizeEffect = value; } 
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BringToFrontEffect BringToFrontEffect 
		{ 
			get { return bringToFrontEffect; } 
			set { bringToFrontEffect = value; } 
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ShapePainterInfo ShapePainterInfo 
		{ 
			get { return shapePainterInfo; }
			set { shapePainterInfo = value; } 
		}

		public NavigatorShape()
		{
			InitializeComponent();

			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			// Each effect is bound to this control, and the hover background defaults to a
			// translucent gray with alpha 100.
			shapePainterInfo = new ShapePainterInfo(this);
			hoverEffect = new HoverEffect(this); 
			hoverEffect .HoverBackgroundColor = Color.FromArgb(100, 150, 150, 150);
			focusEffect = new FocusEffect(this);
			moveResizeEffect = new MoveResizeEffect(this);
			bringToFrontEffect = new BringToFrontEffect(this);
		}

		protected override void OnLoad(EventArgs e)
		{
			// The parent is checked at load: double buffering is off under a layerable parent and
			// on otherwise.
			if (Parent is ILayerable)
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			else
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// Effect handlers start before base.OnLoad raises the Load event.
			hoverEffect.StartEventHandler();
			focusEffect.StartEventHandler();
			moveResizeEffect.StartEventHandler();
			bringToFrontEffect.StartEventHandler();

			base.OnLoad(e);
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// The extra pixel covers the layered focus and resize rectangle, which starts at 1 and
			// so ends one pixel past Width and Height.
			// Mono invalidates a control's transparent children along with it, which calls back
			// here: the flag stops that loop.
			if (this.Parent is ILayerable && !forwardingInvalidate)
			{
				forwardingInvalidate = true;
				try
				{
					// The forwarded region is taken in the parent's coordinates, using Location.
					this.Parent.Invalidate(new Rectangle(this.Location, new Size(this.Size.Width + 1, this.Size.Height + 1)));
				}
				finally
				{
					forwardingInvalidate = false;
				}
			}
		}

		/// <summary>
		/// Static, so the flag is shared by every NavigatorShape, and a forward in progress in one
		/// instance stops forwarding in all of them.
		/// </summary>
		private static bool forwardingInvalidate;
		
		protected override void OnParentChanged(EventArgs e)
		{
			// Recreating the handle makes CreateParams run again, adding or dropping the
			// transparent style to match the new parent.
			this.RecreateHandle();
			base.OnParentChanged(e);
		}
		
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if (this.Parent is ILayerable)
				{
					// WS_EX_TRANSPARENT
					cp.ExStyle |= 0x20;
				}				
				return cp;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Under a layerable parent no background is painted, except on Mono, where
			// MonoTransparency paints the parent behind the control.
			if (!(this.Parent is ILayerable))
				base.OnPaintBackground(pevent);
			else if (MonoTransparency.IsMono)
				MonoTransparency.PaintParent(this, pevent, this.InvokePaintBackground, this.InvokePaint);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Under a layerable parent OnPaint draws nothing.
			if (!(this.Parent is ILayerable))
			{
				DrawBackground(e.Graphics);
				DrawControl(e.Graphics);
			}
		}
		
		/// <summary>
		/// Empty hook that subclasses override; it always runs before DrawControl.
		/// </summary>
		protected virtual void DrawBackground(Graphics graphics)
		{
			
		}

		/// <summary>
		/// Renders the shape into an off-screen bitmap the size of the control. Within this method
		/// the shape reaches the target graphics only through hoverEffect.DrawHover, which receives
		/// that bitmap. The focus and resize frames are drawn directly on top.
		/// </summary>
		protected virtual void DrawControl(Graphics graphics)
		{
			// A zero-sized Bitmap throws, so empty controls draw nothing.
			if (this.Width > 0 && this.Height > 0)
			{
				using (Bitmap innerBitmap = new Bitmap(this.Width, this.Height))
				{
					using (Graphics innerGraphics = Graphics.FromImage(innerBitmap))
					{
						graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
						
						if (shapePainterInfo != null)
						{
							// The painter info takes the client size before every draw.
							shapePainterInfo.Width = this.ClientRectangle.Width;
							shapePainterInfo.Height = this.ClientRectangle.Height;
							if (painter != null)
								painter.DrawShape(innerGraphics, shapePainterInfo);
							else
							{
								ShapePainter shapePainter = new ShapePainter(shapePainterInfo);
								shapePainter.Draw(innerGraphics);
							}
						}
						
						hoverEffect.DrawHover(graphics, innerBitmap);
						if (this.Parent is ILayerable)
						{
							// Layered mode starts the frames at (1,1) instead of (0,0).
							focusEffect.DrawFocus(graphics, new Rectangle(1, 1, this.Width-1, this.Height-1));
							moveResizeEffect.DrawResize(graphics, new Rectangle(1, 1, this.Width-1, this.Height-1));
						}
						else
						{
							focusEffect.DrawFocus(graphics, new Rectangle(0, 0, this.Width-1, this.Height-1));
							moveResizeEffect.DrawResize(graphics, new Rectangle(0, 0, this.Width-1, this.Height-1));
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the same way as OnPaint, whatever the parent is.
		/// </summary>
		public void DrawLayerObject(Graphics g)
		{
			DrawBackground(g);
			DrawControl(g);
		}

		#region Component Designer generated code
		
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
				components.Dispose();
			// Releases designer-owned components before the base cleanup.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Sets only the default size and font scaling.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// NavigatorShape
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "NavigatorShape";
			this.Size = new System.Drawing.Size(150, 43);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
