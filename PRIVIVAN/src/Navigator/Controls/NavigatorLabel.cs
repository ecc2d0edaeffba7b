/*
 * A NavigatorBackground that renders a small HTML fragment and tracks which of its links lies
 * under the mouse. Mouse moves are hit-tested against HtmlPainterInfo.Anchors in coordinates
 * shifted by Padding, and the hovered anchor's Id and URL are stored in the info, with 0 and an
 * empty URL meaning none. The control repaints only when that value changes. DrawControl clips to
 * the padded client area and translates by Padding before painting, so the drawn text and the hit
 * tests share one origin.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PRIVIVAN.Navigator.Painters;
using PRIVIVAN.Navigator.Interfaces;
using PRIVIVAN.Navigator.Effects;
using PRIVIVAN.Navigator.Utils;

namespace PRIVIVAN.Navigator.Controls
{

	/// <summary>
	/// Summary description for NavigatorLabel.
	/// </summary>
	public class NavigatorLabel : NavigatorBackground
	{
		private System.ComponentModel.IContainer components = null;

		// Painter
		private HtmlPainterInfo htmlPainterInfo;

		#region Properties
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HtmlPainterInfo HtmlPainterInfo
		{
			get{ return htmlPainterInfo;}
			set{ htmlPainterInfo = value;}
		}
		#endregion

		public NavigatorLabel()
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

			// Html Drawing Info
			htmlPainterInfo = new HtmlPainterInfo(this,"<p align=center><b>NavigatorLabel</b></p><p align=center><a href=http://www.sample-site.example>www.sample-site.example</a></p>",
				                                                 this.Font, this.ClientRectangle.Width);
		}

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

			// Leaving the control clears any hovered link, repainting only if one was set.
			if(htmlPainterInfo.AnchorHoverId != 0)
			{
				htmlPainterInfo.AnchorHoverId = 0;
				htmlPainterInfo.AnchorHoverURL = "";
        this.Invalidate();
			}
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
			// Mouse coordinates are shifted by Padding to match the translated origin used in
			// DrawControl: with Padding left 4 and top 2, a mouse at (10,10) is looked up at
			// (6,8).
			HtmlLink link = htmlPainterInfo.Anchors.Find(new Point(e.Location.X - this.Padding.Left,e.Location.Y - this.Padding.Top));
      if(link != null)
      {
        // Set cursor.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Hand;

  			// Repaints only when the hovered link changes, so moving within one link does not
  			// redraw.
  			if(htmlPainterInfo.AnchorHoverId != link.Id)
        {
					htmlPainterInfo.AnchorHoverId = link.Id;
					htmlPainterInfo.AnchorHoverURL = link.Url;

          this.Invalidate();
        }
      }
      else
      {
        // Set cursor.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				if(htmlPainterInfo.AnchorHoverId != 0)
				{
					htmlPainterInfo.AnchorHoverId = 0;
					htmlPainterInfo.AnchorHoverURL = "";
          this.Invalidate();
				}
      }

      base.OnMouseMove(e);
    }

		/// <summary>
		/// The DrawControl.
		/// </summary>
		/// <param name="graphics">Graphic Surface.</param>
		protected override void DrawControl(Graphics graphics)
		{
			base.DrawControl(graphics);

			if(htmlPainterInfo != null)
			{
				// Text width is the client width less left and right padding, for example 150 - 4
				// - 4 = 142.
				htmlPainterInfo.MaximumWidth  = this.ClientRectangle.Size.Width - this.Padding.Left - this.Padding.Right;

				if(this.Painter != null)
				{
          // Clipped to the padded client area and moved to its corner so the painter draws from
          // (0,0); the translation is then reversed by the same amounts.
          graphics.SetClip(new RectangleF(this.Padding.Left,
            this.Padding.Top,
            this.ClientRectangle.Size.Width - this.Padding.Left - this.Padding.Right,
            this.ClientRectangle.Height - this.Padding.Top  - this.Padding.Bottom));
          graphics.TranslateTransform(this.Padding.Left,this.Padding.Top);
          this.Painter.DrawHtml(graphics,htmlPainterInfo);
          graphics.TranslateTransform(-this.Padding.Left,-this.Padding.Top);
				}
				else
				{
          HtmlPainter p = new HtmlPainter(htmlPainterInfo);
          graphics.SetClip(new RectangleF(this.Padding.Left,
            this.Padding.Top,
            this.ClientRectangle.Size.Width - 
            this.Padding.Left - this.Padding.Right,
            this.ClientRectangle.Height - this.Padding.Top  - this.Padding.Bottom));
          graphics.TranslateTransform(this.Padding.Left,this.Padding.Top);
          p.Draw(graphics);
          graphics.TranslateTransform(-this.Padding.Left,-this.Padding.Top);
				}
			}
		}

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
