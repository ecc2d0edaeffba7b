/*
 * Represents one run of content on a line and paints it at a given point as an image file, an
 * ImageList entry or text. These are checked in that order, so the first one set wins. Background
 * fills and text placement use the owning HtmlLine's height and spacing, so the parent line must
 * be set before text is drawn. Dispose releases the font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVIVAN.Navigator.Utils
{
	public class HtmlBloc : IDisposable
	{
		/// <summary>
		/// Used as the image's draw size and as the background width.
		/// </summary>
		private SizeF size;
		private SizeF fontOffset;
		private float lineSpacing;
		private Font font;
		private HtmlLine parentLine;
		private Color backgroundColor;

		private Color textColor;
		private string text;

		private string imageFile;
		private ImageList imageList;
		private int imageIndex;

		private string anchor;
		private int anchorId;
		
		public string Anchor
		{
			get { return this.anchor; }
			set { this.anchor = value; }
		}
		public int AnchorId
		{
			get { return this.anchorId; }
			set { this.anchorId = value; }
		}
		
		public string ImageFile
		{
		    get { return imageFile; }
		    set { imageFile = value; }
		}
		
		public ImageList ImageList
		{
		    get { return imageList; }
		    set { imageList = value; }
		}
		
		public int ImageIndex
		{
		    get { return imageIndex; }
		    set { imageIndex = value; }
		}

		public string Text
		{
		    get { return text; }
		    set { text = value; }
		}
		
		public Color TextColor
		{
		    get { return textColor; }
		    set { textColor = value; }
		}
		
		public SizeF Size
		{
		    get { return size; }
		    set { size = value; }
		}
		
		public SizeF FontOffset
		{
		    get { return fontOffset; }
		    set { fontOffset = value; }
		}
		
		public float LineSpacing
		{
		    get { return lineSpacing; }
		    set { lineSpacing = value; }
		}
		
		public Font Font
		{
		    get { return font; }
		    set { font = value; }
		}
		public Color BackgroundColor
		{
		    get { return backgroundColor; }
		    set { backgroundColor = value; }
		}
		
		public HtmlBloc( HtmlLine parentLine )
		{
		    this.backgroundColor = Color.Transparent;
			this.textColor = Color.Black;
			this.parentLine = parentLine;
			
		}

		/// <summary>
		/// An image file is reopened from disk on every call and disposed after drawing. The
		/// ImageList branch indexes Images by ImageIndex, which must be in range.
		/// </summary>
		public void DrawBloc( Graphics graphics, PointF position )
		{
			if (imageFile!= null)
			{
				if (this.backgroundColor!=Color.Transparent)
				{
					using (SolidBrush brush = new SolidBrush (this.backgroundColor))
					{
						graphics.FillRectangle (brush,new RectangleF(position.X,
								                   position.Y,
								                   size.Width,
								                   size.Height));
					}
				}
				using (Image image = Image.FromFile(imageFile))
				{
					graphics.DrawImage(image,position.X,position.Y,size.Width,size.Height);
				}
				
			}
			else if (imageList!= null)
			{
				if (this.backgroundColor!=Color.Transparent)
				{
					using (SolidBrush brush = new SolidBrush (this.backgroundColor))
					{
						graphics.FillRectangle (brush,new RectangleF(position.X,
								                   position.Y,
								                   size.Width,
								                   size.Height));
					}
				}
				graphics.DrawImage(imageList.Images[this.imageIndex],position.X,position.Y,size.Width,size.Height);
			}
			else	
			{
				using (StringFormat stringFormat = new StringFormat())
				{
				stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Near;
				    
					if (this.backgroundColor!=Color.Transparent)
					{
						using (SolidBrush brush = new SolidBrush (this.backgroundColor))
						{
							// Text backgrounds span the parent line's full height rather than the
							// bloc's, so blocs with different fonts on one line get backgrounds of
							// equal height.
							graphics.FillRectangle (brush,new RectangleF(position.X,
							                   position.Y,
							                   this.size.Width,
							                   this.parentLine.Size.Height));
						}
					}
					// The vertical position adds the parent's line spacing and subtracts the
					// bloc's own spacing and font offset. Example: parent 14, own 10, offset 2
					// places the text 2 below position.Y, so a bloc with smaller spacing than its
					// line is pushed down by the difference.
					graphics.DrawString(this.text,
					                    this.font,
					                    new SolidBrush (this.textColor),
					                    position.X-this.fontOffset.Width,
					                    position.Y+this.parentLine.LineSpacing-this.lineSpacing-this.fontOffset.Height,
					                    stringFormat);
				}	
			}
				
			
			
		}

		/// <summary>
		/// Font must be assigned before Dispose, since it is disposed without a null check.
		/// </summary>
		public void Dispose()
		{
			this.font.Dispose();
		}
	}
}
