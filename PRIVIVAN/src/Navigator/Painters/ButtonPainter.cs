/*
 * Paints a button's picture and title onto a Graphics from the layout values held in a
 * ButtonPainterInfo. Draw takes one of two paths depending on TitlePictureRelation. With Overlay,
 * the picture is placed by PictureAlignment and the title is laid out in an inset rectangle with a
 * StringFormat built from TitleAlignment. Otherwise the title is measured, and the picture and
 * title are stacked or set side by side before the title is drawn at a point. Both paths inset
 * edge-pinned items by Margin + 2, draw the Bitmap, Icon and ImageList picture in that order at
 * one spot, and can draw a stepped shadow under the title.
 */
using System;
using System.Drawing ;
using System.Windows.Forms ;

namespace PRIVIVAN.Navigator.Painters
{
	/// <summary>
	/// Menu按钮绘制对象
	/// </summary>

	public class ButtonPainter
	{
		#region 字段和属性
		/// <summary>
		/// Holds every input Draw reads; it can be replaced between calls, and Draw reads it again
		/// on each call.
		/// </summary>
		private ButtonPainterInfo buttonPainterInfo ;		//绘制对象
		/// <summary>
		/// 绘制对象
		/// </summary>
		public ButtonPainterInfo ButtonPainterInfo
		{
			get
			{
				return buttonPainterInfo ;
			}
			set
			{
				buttonPainterInfo = value ;
			}
		}
		#endregion

		/// <summary>
		/// construction of ButtonPainter
		/// </summary>
		/// <param name="buttonPainterInfo">ButtonPainterInfo object</param>
		public ButtonPainter( ButtonPainterInfo buttonPainterInfo )
		{
			// Draw dereferences this object without a null check, so it has to be set before
			// drawing.
			this.buttonPainterInfo = buttonPainterInfo ;

		}
		/// <summary>
		/// 处理绘制资源
		/// </summary>
		/// <param name="graphics">Graphics对象</param>
		public void Draw( Graphics graphics )
		{
			Point point ;			//小图绘制点

			#region 绘制图片和文字
			//是否需要绘制图片和文字
			if( this.buttonPainterInfo.TitlePictureRelation == TextImageRelation.Overlay )
			{
				#region 绘制图片,需要绘制图片
				// Placing and drawing the picture is skipped when no picture source is set; the
				// title is still drawn below.
				if( this.buttonPainterInfo.Bitmap != null || this.buttonPainterInfo.ImageList != null || this.buttonPainterInfo.Icon != null )
				{
					//开始设定小图绘制点
					point = new Point( 0 , 0 ) ;
					// Edge-aligned pictures sit Margin + 2 pixels from that edge, and centred ones
					// split the free space evenly: with Width 80, picture width 16 and Margin 3,
					// TopRight gives X = 80 - 16 - 3 - 2 = 59 and TopCenter gives X = 32.
					switch( this.buttonPainterInfo.PictureAlignment )
					{
						//左上角
						case ContentAlignment.TopLeft:
							point.X = this.buttonPainterInfo.Margin + 2 ;
							point.Y = this.buttonPainterInfo.Margin + 2 ;
							break ;
							
							//上侧中间
						case ContentAlignment.TopCenter:
							point.X = ( this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width ) / 2 ;
							point.Y = this.buttonPainterInfo.Margin + 2 ;
							break ;

							//右上角
						case ContentAlignment.TopRight:
							point.X = this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width - this.buttonPainterInfo.Margin - 2 ;
							point.Y = this.buttonPainterInfo.Margin + 2 ;
							break ;

							//左侧中间
						case ContentAlignment.MiddleLeft:
							point.X = this.buttonPainterInfo.Margin + 2 ;
							point.Y = ( this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height ) / 2 ;
							break ;

							//中间
						case ContentAlignment.MiddleCenter:
							point.X = ( this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width ) / 2 ;
							point.Y = ( this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height ) / 2 ;
							break ;

							//右侧中间
						case ContentAlignment.MiddleRight:
							point.X = this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width - this.buttonPainterInfo.Margin - 2 ;
							point.Y = ( this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height ) / 2 ;
							break ;

							//左下角
						case ContentAlignment.BottomLeft:
							point.X = this.buttonPainterInfo.Margin + 2 ;
							point.Y = this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height - this.buttonPainterInfo.Margin - 2 ;
							break ;

							//下侧中间
						case ContentAlignment.BottomCenter:
							point.X = ( this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width ) / 2 ;
							point.Y = this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height - this.buttonPainterInfo.Margin - 2 ;
							break ;

							//右下角
						case ContentAlignment.BottomRight:
							point.X = this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width - this.buttonPainterInfo.Margin - 2 ;
							point.Y = this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height - this.buttonPainterInfo.Margin - 2 ;
							break ;
					}
					//结束设定小图绘制点
					
					#region 绘制图片
					//绘制图片
					
					//绘制Bitmap资源
					if( this.buttonPainterInfo.Bitmap != null )
					{
						// MakeTransparent changes the supplied Bitmap itself on every draw, making
						// pixels of the BitmapTransKey colour transparent.
						this.buttonPainterInfo.Bitmap.MakeTransparent( this.buttonPainterInfo.BitmapTransKey ) ;
						graphics.DrawImage( this.buttonPainterInfo.Bitmap , new Rectangle( point , this.buttonPainterInfo.PictureSize ) ) ;
					}

					//绘制Icon资源
					if( this.buttonPainterInfo.Icon != null )
					{
						// When more than one source is set, each is drawn into the same rectangle,
						// so later ones paint over earlier ones.
						graphics.DrawImage( this.buttonPainterInfo.Icon.ToBitmap() , new Rectangle( point , this.buttonPainterInfo.PictureSize ) ) ;
					}

					//绘制ImageList资源
					if( this.buttonPainterInfo.ImageList != null )
					{
						// An index at or beyond the list's image count draws no picture from the
						// list.
						if( this.buttonPainterInfo.ImageListIndex < this.buttonPainterInfo.ImageList.Images.Count )
						{
							graphics.DrawImage( this.buttonPainterInfo.ImageList.Images[this.buttonPainterInfo.ImageListIndex] , new Rectangle( point , this.buttonPainterInfo.PictureSize ) ) ;
						}
					}
					#endregion
				}
				#endregion
				
				#region 绘制文字
				//绘制文字
				if( this.buttonPainterInfo.Title != String.Empty )
				{
					// Both brushes and the format are disposed once the title has been drawn.
					using( SolidBrush brushTitle = new SolidBrush( buttonPainterInfo.TitleColor ) )
					{
						using( SolidBrush brushTitleShadow = new SolidBrush( buttonPainterInfo.TitleShadowColor ) )
						{
							// The column of TitleAlignment sets the horizontal Alignment (Left to
							// Near, Center to Center, Right to Far) and its row sets the vertical
							// LineAlignment in the same way; each of the nine ContentAlignment
							// values matches exactly one of each.
							using( StringFormat format = new StringFormat() )
							{
								//左对齐
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopLeft ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.MiddleLeft ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomLeft )
								{
									format.Alignment = StringAlignment.Near ;
								}
							
								//居中
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopCenter ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.MiddleCenter ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomCenter )
								{
									format.Alignment = StringAlignment.Center ;
								}

								//右对齐
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopRight ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.MiddleRight ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomRight )
								{
									format.Alignment = StringAlignment.Far ;
								}

								//顶端对齐
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopLeft ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopCenter ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopRight )
								{
									format.LineAlignment = StringAlignment.Near ;
								}

								//中间对齐
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.MiddleLeft ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.MiddleCenter ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.MiddleRight )
								{
									format.LineAlignment = StringAlignment.Center ;
								}

								//底端对齐
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomLeft ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomCenter ||
									this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomRight )
								{
									format.LineAlignment = StringAlignment.Far ;
								}
							
								//绘制文字
								//对文字进行阴影处理
								if( this.buttonPainterInfo.TitleShadow )
								{
									// One shadow copy is drawn for each i from 1 while i < font
									// size / 6, shifted i pixels down and right: a 9-point font
									// gives one copy, an 18-point font two (offsets 1 and 2), and
									// a font of 6 points or less none.
									for( int i = 1 ; i < this.buttonPainterInfo.TitleFont.Size / 6.0F ; i++ )
									{
										// Each shadow copy uses the title's layout rectangle
										// shifted by i; that rectangle is the button inset by
										// Margin + 2 on each side, so Width 80 and Margin 3 give X
										// 5 and width 80 - 4 - 6 = 70.
										graphics.DrawString( this.buttonPainterInfo.Title , this.buttonPainterInfo.TitleFont , brushTitleShadow , new RectangleF( this.buttonPainterInfo.Margin + 2 + i , this.buttonPainterInfo.Margin + 2 + i , this.buttonPainterInfo.Width - 4 - this.buttonPainterInfo.Margin * 2 , this.buttonPainterInfo.Height - 4 - this.buttonPainterInfo.Margin * 2 ) , format ) ;
									}
								}								
								//绘制文字，标题
								graphics.DrawString( this.buttonPainterInfo.Title , this.buttonPainterInfo.TitleFont , brushTitle , new RectangleF( this.buttonPainterInfo.Margin + 2 , this.buttonPainterInfo.Margin + 2 , this.buttonPainterInfo.Width - 4 - this.buttonPainterInfo.Margin * 2 , this.buttonPainterInfo.Height - 4 - this.buttonPainterInfo.Margin * 2) , format ) ;
							}
						}
					}
				}
				#endregion

			}
			#endregion
			else
			{
				#region 绘制文字和图片
				//文字和图片处理
				using( SolidBrush brushTitle = new SolidBrush( buttonPainterInfo.TitleColor ) )
				{
					using( SolidBrush brushTitleShadow = new SolidBrush( buttonPainterInfo.TitleShadowColor ) )
					{
						// The measured title size is truncated to whole pixels and drives all four
						// layouts below.
						SizeF szf = graphics.MeasureString( buttonPainterInfo.Title , buttonPainterInfo.TitleFont ) ;
						Size szTitle= new Size( (int)szf.Width , (int)graphics.MeasureString( buttonPainterInfo.Title , buttonPainterInfo.TitleFont ).Height ) ;
						// Positions start at 0 and are set by the switch; Overlay never reaches
						// this branch, so only the four stacked and side-by-side relations apply.
						int picX = 0 ;  //图片的X坐标值
						int picY = 0 ;  //图片的y坐标值
						int titleX = 0 ;  //标题的X坐标值
						int titleY = 0 ;  //标题的y坐标值

						#region 根据排列求坐标值
						switch( this.buttonPainterInfo.TitlePictureRelation )
						{
							// Picture on top, title 1 pixel below it, the pair centred vertically
							// by default: Height 60, picture 16 and title 14 give picY = (60 - 16
							// - 14) / 2 - 1 = 14 and titleY = 14 + 16 + 1 = 31.
							case TextImageRelation.ImageAboveText :
								picX = ( this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width ) / 2 ;
								picY = ( this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height - szTitle.Height ) / 2 - 1 ;
								// A top PictureAlignment pins the picture Margin + 2 below the top
								// edge; a bottom one raises it so the picture, a 2-pixel gap and
								// the title end at the bottom margin. Middle rows keep the centred
								// value.
								if( this.buttonPainterInfo.PictureAlignment == ContentAlignment.TopLeft || this.buttonPainterInfo.PictureAlignment == ContentAlignment.TopCenter ||  this.buttonPainterInfo.PictureAlignment == ContentAlignment.TopRight )
								{
									picY = this.buttonPainterInfo.Margin + 2 ;
								}
								if( this.buttonPainterInfo.PictureAlignment == ContentAlignment.BottomLeft || this.buttonPainterInfo.PictureAlignment == ContentAlignment.BottomCenter ||  this.buttonPainterInfo.PictureAlignment == ContentAlignment.BottomRight )
								{
									picY = this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height - this.buttonPainterInfo.Margin - 2 - szTitle.Height - 2 ;
								}
								// The title is centred horizontally on its own measured width,
								// independent of the picture's width.
								titleX = ( this.buttonPainterInfo.Width - szTitle.Width ) / 2 ;
								titleY = picY + this.buttonPainterInfo.PictureSize.Height + 1 ;
								break ;
							// Horizontal counterpart: picture first, title 1 pixel to its right,
							// the pair centred unless a left or right PictureAlignment pins it to
							// that side; each is centred vertically on its own height.
							case TextImageRelation.ImageBeforeText :
								picX = ( this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width - szTitle.Width ) / 2 - 1 ;
								if( this.buttonPainterInfo.PictureAlignment == ContentAlignment.TopLeft || this.buttonPainterInfo.PictureAlignment == ContentAlignment.MiddleLeft ||  this.buttonPainterInfo.PictureAlignment == ContentAlignment.BottomLeft )
								{
									picX = this.buttonPainterInfo.Margin + 2 ;
								}
								if( this.buttonPainterInfo.PictureAlignment == ContentAlignment.TopRight || this.buttonPainterInfo.PictureAlignment == ContentAlignment.MiddleRight ||  this.buttonPainterInfo.PictureAlignment == ContentAlignment.BottomRight )
								{
									picX = this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width - this.buttonPainterInfo.Margin - 2 - szTitle.Width - 2 ;
								}
								picY = ( this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height) / 2 ;
								titleX = picX + this.buttonPainterInfo.PictureSize.Width + 1 ;
								titleY = ( this.buttonPainterInfo.Height - szTitle.Height) / 2 ;
								break ;
							// Mirrors ImageAboveText with the title on top, but the vertical
							// pinning follows TitleAlignment instead of PictureAlignment.
							case TextImageRelation.TextAboveImage :
								titleX = ( this.buttonPainterInfo.Width - szTitle.Width ) / 2 ;
								titleY = ( this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height - szTitle.Height ) / 2 - 1 ;
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopLeft || this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopCenter ||  this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopRight )
								{
									titleY = this.buttonPainterInfo.Margin + 2 ;
								}
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomLeft || this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomCenter ||  this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomRight )
								{
									titleY = this.buttonPainterInfo.Height - szTitle.Height - this.buttonPainterInfo.Margin - 2 - this.buttonPainterInfo.PictureSize.Height - 2 ;
								}
								picX = ( this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width ) / 2 ;
								picY = titleY + szTitle.Height + 1 ;
								break ;
							// Mirrors ImageBeforeText with the title first, pinned to a side by
							// the column of TitleAlignment.
							case TextImageRelation.TextBeforeImage :
								titleX = ( this.buttonPainterInfo.Width - this.buttonPainterInfo.PictureSize.Width - szTitle.Width ) / 2 - 1 ;
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopLeft || this.buttonPainterInfo.TitleAlignment == ContentAlignment.MiddleLeft ||  this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomLeft )
								{
									titleX = this.buttonPainterInfo.Margin + 2 ;
								}
								if( this.buttonPainterInfo.TitleAlignment == ContentAlignment.TopRight || this.buttonPainterInfo.TitleAlignment == ContentAlignment.MiddleRight ||  this.buttonPainterInfo.TitleAlignment == ContentAlignment.BottomRight )
								{
									titleX = this.buttonPainterInfo.Width - szTitle.Width - this.buttonPainterInfo.Margin - 2 - this.buttonPainterInfo.PictureSize.Width - 2 ;
								}
								titleY = (this.buttonPainterInfo.Height - szTitle.Height) /2 ;
								picX = titleX + szTitle.Width + 1 ;
								picY = ( this.buttonPainterInfo.Height - this.buttonPainterInfo.PictureSize.Height) / 2 ;
								break ;
						}
						#endregion

						#region 绘制图片
						//绘制Bitmap资源
						if( this.buttonPainterInfo.Bitmap != null )
						{
							// Same sources and drawing order as the overlay path, all drawn at
							// picX, picY with PictureSize.
							this.buttonPainterInfo.Bitmap.MakeTransparent( this.buttonPainterInfo.BitmapTransKey ) ;
							graphics.DrawImage( this.buttonPainterInfo.Bitmap , new Rectangle( new Point( picX , picY ) , this.buttonPainterInfo.PictureSize ) ) ;
						}

						//绘制Icon资源
						if( this.buttonPainterInfo.Icon != null )
						{
							graphics.DrawImage( this.buttonPainterInfo.Icon.ToBitmap() , new Rectangle( new Point( picX , picY ) , this.buttonPainterInfo.PictureSize ) ) ;
						}

						//绘制ImageList资源
						if( this.buttonPainterInfo.ImageList != null )
						{
							if( this.buttonPainterInfo.ImageListIndex < this.buttonPainterInfo.ImageList.Images.Count )
							{
								graphics.DrawImage( this.buttonPainterInfo.ImageList.Images[this.buttonPainterInfo.ImageListIndex] , new Rectangle( new Point( picX , picY ) , this.buttonPainterInfo.PictureSize ) ) ;
							}
						}
						#endregion

						#region 绘制文字
						//对文字进行阴影处理
						if( this.buttonPainterInfo.TitleShadow )
						{
							// Same shadow rule as the overlay path, but drawn at a point with no
							// StringFormat, so TitleAlignment affects this path only through the
							// TextAboveImage and TextBeforeImage cases.
							for( int i = 1 ; i < this.buttonPainterInfo.TitleFont.Size / 6.0F ; i++ )
							{
								graphics.DrawString( this.buttonPainterInfo.Title , this.buttonPainterInfo.TitleFont , brushTitleShadow , titleX + i , titleY + i ) ;
							}
						}								
						// With no layout rectangle, long titles are not wrapped to the button
						// width.
						graphics.DrawString( this.buttonPainterInfo.Title , this.buttonPainterInfo.TitleFont , brushTitle , titleX , titleY) ;
						#endregion 
					}
				}
				#endregion
			}
		}
	}
}
