/*
 * A transparent user control that holds a background painter and four effects (hover, focus,
 * move/resize, bring-to-front), and paints in one of two modes depending on whether its parent
 * implements ILayerable. Without such a parent it paints itself in OnPaint through DrawBackground
 * and then DrawControl. With one, its own paint draws nothing, its window gets WS_EX_TRANSPARENT,
 * and each invalidation is forwarded to the parent, which calls DrawLayerObject with graphics
 * translated to this control, as NavigatorPanel does. The mode is read from Parent at each call,
 * and a parent change recreates the handle so that the window style follows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PRIVIVAN.Navigator.Painters;
using PRIVIVAN.Navigator.Interfaces;
using PRIVIVAN.Navigator.Effects;
using PRIVIVAN.Navigator.Utils;

namespace PRIVIVAN.Navigator.Controls
{
  /// <summary>
	/// Summary description for NavigatorBackground.
	/// </summary>
	public class NavigatorBackground : System.Windows.Forms.UserControl, ILayerable
	{
		private System.ComponentModel.IContainer components = null;

		// Painter
		private BasePainter painter;
		private BackgroundPainterInfo backgroundPainterInfo;

		// Effect
		private HoverEffect		hoverEffect;
		private FocusEffect		focusEffect;
		private MoveResizeEffect moveResizeEffect;
		private BringToFrontEffect bringToFrontEffect;

		#region Properties
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public BasePainter Painter
		{
			get{ return painter;}
			set
			{
				this.painter = value;
				this.Invalidate();
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BackgroundPainterInfo BackgroundPainterInfo
		{
			get{ return backgroundPainterInfo;}
      set {backgroundPainterInfo = value;}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HoverEffect HoverEffect
		{
			get{ return hoverEffect;}
			set{ hoverEffect = value;}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FocusEffect FocusEffect
		{
			get{ return focusEffect;}
			set{ focusEffect = value;}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MoveResizeEffect MoveResizeEffect
		{
			get{ return moveResizeEffect;}
			set{moveResizeEffect = value;}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BringToFrontEffect BringToFrontEffect
		{
			get{ return bringToFrontEffect;}
			set{ bringToFrontEffect = value;}
		}
		#endregion

		public NavigatorBackground()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// XP Style.
			this.SetStyle(
				ControlStyles.AllPaintingInWmPaint|
				ControlStyles.OptimizedDoubleBuffer|
				ControlStyles.UserPaint|
				ControlStyles.ResizeRedraw|
				ControlStyles.SupportsTransparentBackColor,
				true);

			// Background Drawing Info
			backgroundPainterInfo = new BackgroundPainterInfo(this);
      // Off by default, so DrawBackground skips the painter and only the effects draw; subclasses
      // such as NavigatorButton switch it on in their designer code.
      backgroundPainterInfo.Enable = false;

			// Hover Effect 
			hoverEffect = new HoverEffect(this);

			// Focus Effect
			focusEffect = new FocusEffect(this);

			// Move Resize Effect
			moveResizeEffect = new MoveResizeEffect(this);

			// BringToFront Effect
			bringToFrontEffect = new BringToFrontEffect(this);

			this.BackColor = System.Drawing.Color.Transparent;
			// Showing or hiding changes what the parent must draw, so the area is invalidated, and
			// OnInvalidated forwards that to an ILayerable parent.
			this.VisibleChanged  += new EventHandler(NavigatorBackground_VisibleChanged);
		}

		private void NavigatorBackground_VisibleChanged(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		/// <summary>
		/// OnLoad.
		/// </summary>
		/// <param name="e">Event Arg.</param>
		protected override void OnLoad(EventArgs e)
		{
			// Under an ILayerable parent OnPaint draws nothing, so double buffering is kept only
			// when the control paints itself.
			if(this.Parent is ILayerable)
			{
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			}
			else
			{
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			}

			// The effects begin handling events only on load, which runs after the constructors
			// and designer code have set their options.
			hoverEffect.StartEventHandler();
			focusEffect.StartEventHandler();
			moveResizeEffect.StartEventHandler();
			bringToFrontEffect.StartEventHandler();

			base.OnLoad(e);
		}

		/// <summary>
		/// OnInvalidated.
		/// </summary>
		/// <param name="e">Event Arg</param>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			if(this.Parent is ILayerable && !forwardingInvalidate)
			{
				// Forwards the dirty area to the parent in parent coordinates, grown by one pixel
				// on every side so the one-pixel overhang of the focus and resize frames is
				// repainted. At (10,20), a dirty rect of (0,0,50,30) becomes (9,19,52,32).
				// Mono invalidates a control's transparent children along with it, which calls back
				// here: the flag stops that loop.
				forwardingInvalidate = true;
				try
				{
					this.Parent.Invalidate(new Rectangle(this.Location.X + e.InvalidRect.X - 1,this.Location.Y + e.InvalidRect.Y - 1,
						e.InvalidRect.Width + 2, e.InvalidRect.Height + 2));    
				}
				finally
				{
					forwardingInvalidate = false;
				}
			}
		}

		/// <summary>
		/// Static, so one flag is shared by every NavigatorBackground: while any instance is
		/// forwarding, OnInvalidated in every other instance forwards nothing.
		/// </summary>
		private static bool forwardingInvalidate;

		protected override void OnParentChanged(EventArgs e)
		{
			// CreateParams is read only when a handle is created, so the handle is rebuilt to add
			// or drop WS_EX_TRANSPARENT for the new parent.
			this.RecreateHandle();
			base.OnParentChanged(e);
		}

		protected override CreateParams CreateParams
		{
			get 
			{
				CreateParams cp = base.CreateParams;
				if(this.Parent is ILayerable)
				{
					cp.ExStyle |= 0x00000020; // WS_EX_TRANSPARENT
				}
				return cp;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Without an ILayerable parent the base paints BackColor, which when Transparent shows
			// the parent; under such a parent only Mono paints the parent beneath, and otherwise
			// nothing is drawn here.
			if(!(this.Parent is ILayerable))
			{
				base.OnPaintBackground(pevent);
			}
			else if(MonoTransparency.IsMono)
				MonoTransparency.PaintParent(this, pevent, this.InvokePaintBackground, this.InvokePaint);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Under an ILayerable parent the parent draws this control through DrawLayerObject, so
			// nothing is drawn here.
			if(!(this.Parent is ILayerable))
			{
				this.DrawBackground(e.Graphics);
				this.DrawControl(e.Graphics);
			}
		}

		/// <summary>
		/// The DrawBackground.
		/// </summary>
		/// <param name="graphics">Graphic Surface.</param>
    protected virtual void DrawBackground(Graphics graphics)
    {
			// A Bitmap cannot be created with zero width or height, so a collapsed control draws
			// nothing at all, frames included.
			if( (this.Width > 0) && (this.Height > 0) )
			{
				// The background is painted into this off-screen bitmap, not into graphics; the
				// hover effect is the only call that receives the bitmap.
				using (Bitmap buffer = new Bitmap(this.Width, this.Height))
				{
					using (Graphics g = Graphics.FromImage(buffer))
					{
						// A set Painter takes precedence; otherwise a new BackgroundPainter is
						// built on every paint from the same info, which is sized to the client
						// area each time.
						if(backgroundPainterInfo != null && backgroundPainterInfo.Enable)
						{
							backgroundPainterInfo.Width = this.ClientRectangle.Width;
							backgroundPainterInfo.Height= this.ClientRectangle.Height;

							if(painter != null)
							{
								painter.DrawBackground(g,backgroundPainterInfo);
							}
							else
							{
								BackgroundPainter p = new BackgroundPainter(backgroundPainterInfo); 
								p.Draw(g);
							}
						}
 
						// Hover Effect
						hoverEffect.DrawHover(graphics,buffer);

						// Focus Effect
						if(this.Parent is ILayerable)
						{
							// Frames are drawn straight onto graphics; under an ILayerable parent
							// they start one pixel in, so for a 150 by 69 control the rectangle is
							// (1,1,149,68), against (0,0,149,68) when self-painting.
							focusEffect.DrawFocus(graphics,new Rectangle(1,1,this.Width - 1,this.Height - 1));
							moveResizeEffect.DrawResize(graphics,new Rectangle(1,1,this.Width - 1,this.Height - 1));
						}
						else
						{
							focusEffect.DrawFocus(graphics,new Rectangle(0,0,this.Width - 1,this.Height - 1));
							moveResizeEffect.DrawResize(graphics,new Rectangle(0,0,this.Width - 1,this.Height - 1));
						}
					}
				}
			}
    }

		/// <summary>
		/// The DrawControl.
		/// </summary>
		/// <param name="graphics">Graphic Surface.</param>
		protected virtual void DrawControl(Graphics graphics)
		{
			// The base only sets the interpolation quality; subclasses call it first and then draw
			// their own content.
			graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
		}

    #region ILayerable Members
    public void DrawLayerObject(System.Drawing.Graphics g)
    {
      // This path does not run OnPaintBackground, so a non-transparent BackColor is filled here
      // before the same two drawing steps that OnPaint uses.
      if(this.BackColor != Color.Transparent)
      {
        using(SolidBrush brush = new SolidBrush(this.BackColor))
        {
          g.FillRectangle(brush,this.ClientRectangle);
        }
      }
      
      this.DrawBackground(g);
      this.DrawControl(g);
    }
    #endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// NavigatorBackground
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "NavigatorBackground";
			this.Size = new System.Drawing.Size(150, 69);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
