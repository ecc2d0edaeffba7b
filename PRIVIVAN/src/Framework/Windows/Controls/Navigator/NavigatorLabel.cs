/*
 * A navigator background control that renders HTML text inside its padded client area and
 * highlights the link under the mouse. The constructor turns on double-buffered user painting with
 * transparent back color support, and creates an HtmlPainterInfo from default markup, the
 * control's font and its width. Mouse moves hit-test that object's anchors, store the hovered
 * link's id and URL, and invalidate. DrawControl then resets the layout width and draws the same
 * HtmlPainterInfo, either through the inherited Painter or through a temporary HtmlPainter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

using PRIVIVAN.Framework.Windows.Controls.Navigator.Painters;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator
{
	/// <summary>
	/// Summary description for NavigatorLabel.
	/// </summary>
    public class NavigatorLabel : NavigatorBackground
    {
		private System.ComponentModel.IContainer components;

        private HtmlPainterInfo htmlPainterInfo;
    
        /// <summary>
        /// Content serialization makes the designer write out the properties of the existing info
        /// object rather than assign a new one.
        /// </summary>
        [
        Browsable(true),
        DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)
        ]
        public HtmlPainterInfo HtmlPainterInfo { get { return htmlPainterInfo; } set { htmlPainterInfo = value; } }
		public NavigatorLabel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
            
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // The width here comes from the client size at construction time. DrawControl
            // recomputes MaximumWidth from the current size and padding on every paint.
            htmlPainterInfo = new HtmlPainterInfo(this, "<p align=center><b>NavigatorLabel</b></p>" +
                "<p align=center><a href=http://www.vendor.example>www.vendor.example</a></p>", Font,
                ClientRectangle.Width);
		}
        
		#region Override
		/// <summary>
		/// Raises the System.Windows.Forms.Control.MouseLeave event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// An id of 0 means no link is hovered. The state is cleared and repainted only if a
			// link was hovered, so leaving the control without one causes no redraw.
			if (htmlPainterInfo.AnchorHoverId != 0)
			{
				htmlPainterInfo.AnchorHoverId = 0;
				htmlPainterInfo.AnchorHoverURL = "";
				Invalidate();
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.MouseMove event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Anchor positions are relative to the padded content origin, which matches the
			// translation in DrawControl. For example, with Padding.Left 4, a move at X=10 is
			// tested at X=6.
			Html.HtmlLink hLink = htmlPainterInfo.Anchors.Find(new Point(e.Location.X - Padding.Left, e.Location.Y - Padding.Top));
			if (hLink != null)
			{
				Cursor.Current = Cursors.Hand;

				// A repaint happens only when the hovered link changes, so moving within the same
				// link does not redraw.
				if (htmlPainterInfo.AnchorHoverId != hLink.Id)
				{
					htmlPainterInfo.AnchorHoverId = hLink.Id;
					htmlPainterInfo.AnchorHoverURL = hLink.Url;
					Invalidate();
				}
			}
			else
			{
				Cursor.Current = Cursors.Default;

				if (htmlPainterInfo.AnchorHoverId != 0)
				{
					htmlPainterInfo.AnchorHoverId = 0;
					htmlPainterInfo.AnchorHoverURL = "";
					Invalidate();
				}
			}

			base.OnMouseMove(e);
		}
		#endregion

		#region Painter
        /// <summary>
        /// Draw Control
        /// </summary>
        /// <param name="graphics"></param>
        protected override void DrawControl(Graphics graphics)
        {
            base.DrawControl(graphics);

            if (htmlPainterInfo != null)
            {
                // For example, a width of 200 with left and right padding of 5 each gives 190 for
                // layout.
                htmlPainterInfo.MaximumWidth = ClientRectangle.Size.Width - Padding.Left - Padding.Right;

                if (Painter != null)
                {
                    // The clip keeps the HTML inside the padding. The translation makes content
                    // coordinates start at the padding corner, and it is undone after drawing.
                    graphics.SetClip(new RectangleF(Padding.Left, Padding.Top,
                        ClientRectangle.Size.Width - Padding.Left - Padding.Right,
                        ClientRectangle.Height - Padding.Top - Padding.Bottom));
                    graphics.TranslateTransform(Padding.Left, Padding.Top);

                    Painter.DrawHtml(graphics, htmlPainterInfo);

                    graphics.TranslateTransform(-Padding.Left, -Padding.Top);
                }
                else
                {
                    // Used when no Painter is assigned; a new painter is built for each paint from
                    // the shared info.
                    HtmlPainter htmlPainter = new HtmlPainter(htmlPainterInfo);
                    graphics.SetClip(new RectangleF(Padding.Left, Padding.Top,
                        ClientRectangle.Size.Width - Padding.Left - Padding.Right,
                        ClientRectangle.Height - Padding.Top - Padding.Bottom));
                    graphics.TranslateTransform(Padding.Left, Padding.Top);

                    htmlPainter.Draw(graphics);

                    graphics.TranslateTransform(-Padding.Left, -Padding.Top);

                    htmlPainter = null;
                }
            }		
        }
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
