using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

using PRIVIVAN.Navigator.Painters;
using PRIVIVAN.Navigator.Interfaces;
using PRIVIVAN.Navigator.Utils;

namespace PRIVIVAN.Navigator.Controls
{
	/// <summary>
	/// Summary description for NavigatorPanel.
	/// </summary>
	public class NavigatorPanel : System.Windows.Forms.Panel, ILayerable
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Collects every area dirtied since the last paint. It is emptied at the end of OnPaint.
		/// </summary>
		private Region			invalidatedRegion;

		// Painter
		private BasePainter	painter;
		private BackgroundPainterInfo backgroundPainterInfo;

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
			set{ backgroundPainterInfo = value;}
		}
		#endregion
	 
		public NavigatorPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// XP Style.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
 
			// Starts as the full initial size so the first paint covers everything.
			invalidatedRegion = new Region(new Rectangle(0,0,this.Size.Width,this.Size.Height));

			// Background Drawing Info
			backgroundPainterInfo = new BackgroundPainterInfo(this);
      backgroundPainterInfo.Enable = true;
		}
		
		/// <summary>
		/// OnResize.
		/// </summary>
		/// <param name="eventargs">Event Argument.</param>
    protected override void OnResize(EventArgs eventargs)
    {
      base.OnResize(eventargs);

      // A resize dirties the whole client area.
      invalidatedRegion.Union(this.ClientRectangle);
    }

		/// <summary>
		/// OnInvalidated.
		/// </summary>
		/// <param name="e">Event Argument.</param>
    protected override void OnInvalidated(InvalidateEventArgs e)
    {
      // Children forward their own dirty rects here from their OnInvalidated.
      invalidatedRegion.Union(e.InvalidRect);
    } 

		/// <summary>
		/// OnPaint.
		/// </summary>
		/// <param name="e">Event Argument.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Add supplied ClipRectangle to regiom to redraw
      invalidatedRegion.Union(e.ClipRectangle);

      // Get clipping boundaries
      RectangleF rect = invalidatedRegion.GetBounds(e.Graphics);

      // Set clipping region
      e.Graphics.SetClip(invalidatedRegion, CombineMode.Replace);

      // Draw background
      DrawBackground(e.Graphics);

      // Each child's translation is undone back to this one, not to the identity: a child
      // window that paints this panel under itself (Mono) passes graphics already translated.
      Matrix transform = e.Graphics.Transform;

      // Determine which controls we need to redraw
      for(int lp=this.Controls.Count; lp>0; lp--)
      {
        // Controls[0] is frontmost, so children are drawn from the last index down and front ones
        // end up on top. With three children, index 2 is drawn first and index 0 last. Only
        // visible ILayerable children are drawn here.
        if(this.Controls[lp-1] is ILayerable && this.Controls[lp-1].Visible)
        {
          // The float bounds are truncated to int before the test.
          if(new Rectangle(this.Controls[lp-1].Location,this.Controls[lp-1].Size).IntersectsWith( new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height)))
        {
						// Clip the control drawing
            Rectangle clipCtl = new Rectangle(this.Controls[lp-1].Location,this.Controls[lp-1].Size);
            // Inflated by one to match the one-pixel margin children invalidate and the frame edge
            // drawn at Width.
            clipCtl.Inflate(1,1);
            // This replaces the invalidated-region clip set above, so the child is clipped only to
            // its own bounds.
            e.Graphics.SetClip(clipCtl);
            
            // The child draws in its own coordinates from (0,0).
            e.Graphics.TranslateTransform(this.Controls[lp-1].Location.X, this.Controls[lp-1].Location.Y);

            ((ILayerable)this.Controls[lp-1]).DrawLayerObject(e.Graphics);

            // Reset clip boundaries
            e.Graphics.ResetClip();
            // Both are reset so the next child starts from the panel's transform and no clip.
            e.Graphics.Transform = transform;
          }
        }
      }
      
      // Reset invalid region
      invalidatedRegion.MakeEmpty();
      base.OnPaint(e);
    }

		/// <summary>
		/// The DrawBackground.
		/// </summary>
		/// <param name="graphics">Graphic Surface.</param>
    protected virtual void DrawBackground(Graphics graphics)
    {
      if(backgroundPainterInfo != null && backgroundPainterInfo.Enable)
      {
        // The background fills the area inside Padding. A 200x100 client with padding 10 on all
        // sides gives 180x80, drawn at (10,10).
        backgroundPainterInfo.Width  = this.ClientRectangle.Width - this.Padding.Left - this.Padding.Right;
        backgroundPainterInfo.Height = this.ClientRectangle.Height - this.Padding.Top - this.Padding.Bottom;

        if(painter != null)
        {
          graphics.TranslateTransform(this.Padding.Left,this.Padding.Top);
          painter.DrawBackground(graphics,backgroundPainterInfo);
          // The translation is undone so callers keep their transform.
          graphics.TranslateTransform(-this.Padding.Left,-this.Padding.Top);
        }
        else
        {
          BackgroundPainter p = new BackgroundPainter(backgroundPainterInfo); 
          graphics.TranslateTransform(this.Padding.Left,this.Padding.Top);
          p.Draw(graphics);
          graphics.TranslateTransform(-this.Padding.Left,-this.Padding.Top);
        }
      }
    }
    
    #region ILayerable Members
    /// <summary>
    /// The panel draws nothing as a layer itself; subclasses may override.
    /// </summary>
    public virtual void DrawLayerObject(System.Drawing.Graphics g)
    {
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
      this.components = new System.ComponentModel.Container();
    }
    #endregion
  }
}
