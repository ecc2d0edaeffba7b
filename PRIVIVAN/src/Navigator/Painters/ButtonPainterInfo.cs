/*
 * Holds the appearance settings a button painter reads: size and margin, title text and styling,
 * and one picture source with its size and alignment. Almost every visual setter stores its value
 * and then calls Invalidate, which repaints the owning control when one was supplied. Bitmap, Icon
 * and ImageList act as one slot: giving any of them a non-null value disposes a held bitmap or
 * icon and drops a held image list. Once assigned, a bitmap or icon belongs to this object, since
 * replacing it disposes it. The ExpandableObjectConverter lets a property grid show the settings
 * as an expandable nested object.
 */
using System.ComponentModel;
 
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using System.Resources;

namespace PRIVIVAN.Navigator.Painters
{
	[ TypeConverter( typeof( System.ComponentModel.ExpandableObjectConverter ) )]
	public class ButtonPainterInfo
	{
		/// <summary>
		/// May be null, in which case Invalidate does nothing and property changes trigger no
		/// repaint.
		/// </summary>
		private System.Windows.Forms.Control parentControl;
	
		private int width;
		private int height;
		private int margin;
	
		private	string title;	
		private	Color titleColor;	
		private	Font titleFont;	
		private	bool titleShadow;	
		private	Color titleShadowColor;
	
		private TextImageRelation titlePictureRelation;
		private System.Drawing.ContentAlignment titleAlignment;	
	
		private Bitmap bitmap;
		private Color bitmapTransKey;	
	
		private Icon icon;
	
		private ImageList imageList;
		private int imageListIndex;	
	
		private Size pictureSize;
		private System.Drawing.ContentAlignment pictureAlignment;		
	
		/// <summary>
		/// Width and Height are hidden from the designer and not serialized, and unlike the title
		/// and picture setters their setters do not call Invalidate.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public int Width
		{
			get{ return width; }
			set{ width = value; }
		}
		
		[
		Browsable(false),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public int Height
		{
			get{ return height; }
			set{ height = value; }
		}
	
		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public int Margin
		{
			get{ return margin; }
			set{ margin = value; }
		}	
							
		//TITLE
		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public string Title
		{
			get{ return title; }
			set{ title = value; Invalidate(); }
		}

		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public System.Windows.Forms.TextImageRelation TitlePictureRelation
		{
			get{ return titlePictureRelation; }
			set{ titlePictureRelation = value; Invalidate(); }
		}

		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public System.Drawing.ContentAlignment TitleAlignment
		{
			get{ return titleAlignment; }
			set{ titleAlignment = value; Invalidate(); }
		}
		
		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public Color TitleColor
		{
			get{ return titleColor; }
			set
			{ 
				titleColor = value;
				Invalidate();
			}
		}

		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public Font TitleFont
		{
			get{ return titleFont; }
			set{ titleFont = value; Invalidate(); }
		}

		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public bool TitleShadow
		{
			get{ return titleShadow; }
			set{ titleShadow = value; Invalidate(); }
		}

		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public Color TitleShadowColor
		{
			get{ return titleShadowColor; }
			set
			{ 
				// The alpha is forced to 50 and only the RGB channels are kept; for example,
				// assigning opaque red (255, 255, 0, 0) stores (50, 255, 0, 0).
				titleShadowColor = System.Drawing.Color.FromArgb( 50, value.R, value.G, value.B);
				Invalidate();
			}
		}
	
		//PICTURE
		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public Bitmap Bitmap
		{
			get{ return bitmap; }
			set
			{
                // The previous bitmap is disposed unless the new value is the same object.
                if (bitmap != null && bitmap != value)
                {
                    // Assigning the same bitmap again skips this, so the current image is not
                    // disposed out from under itself.
                    bitmap.Dispose();
                    bitmap = null;
                }

                // A null value only drops the bitmap; any icon or image list already held stays in
                // place.
                if (value != null)
                {
                    if (icon != null)
                    {
                        icon.Dispose();
                        icon = null;
                    }

					// The image list is only released, not disposed, and its index goes back to 0.
					if(imageList != null)
					{	 				
						imageList = null;
						imageListIndex = 0;
                    }
                    bitmap = value;
                }

                Invalidate();
			}
		}

		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public Color BitmapTransKey
		{
			get{ return bitmapTransKey; }
			set{ bitmapTransKey = value; Invalidate(); }
		}
				
		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public Icon Icon
		{
			get{ return icon; }
			set
			{
                // The same rules as the Bitmap setter apply: the same icon is kept, and null
                // clears only the icon.
                if (icon != null && icon != value)
                {
                    icon.Dispose();
                    icon = null;
                }

                if (value != null)
                {
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                        bitmap = null;
                    }
					
					if(imageList != null)
					{	 				
						imageList = null;
						imageListIndex = 0;
                    }
					
                    icon = value;
                }
				
				Invalidate();
			}
		}

		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public ImageList ImageList
		{
			get{ return imageList; }
			set
			{
				// This runs before the value is checked, so assigning null, or even the same list
				// again, resets ImageListIndex to 0.
				if(imageList != null)
				{
					imageList = null;
					imageListIndex = 0;
				}
							
				if(value != null)
				{
					if (bitmap != null)
					{
						bitmap.Dispose();
						bitmap = null;
					}
	                    
					if (icon != null)
					{
						icon.Dispose();
						icon = null;
					}
					    
					imageList = value;
				}
						
				Invalidate();
			}
		}

		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public int ImageListIndex
		{
			get{ return imageListIndex; }
			set
			{ 
				// The index is not checked against the list's image count.
				imageListIndex = value;
				Invalidate();
			}
		}
		
		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public Size PictureSize
		{
			get{ return pictureSize; }
			set{ pictureSize = value; Invalidate(); }
		}		

		[
		Browsable(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )
		]
		public System.Drawing.ContentAlignment PictureAlignment
		{
			get{ return pictureAlignment; }
			set{ pictureAlignment = value; Invalidate(); }
		}		
		
		public ButtonPainterInfo( System.Windows.Forms.Control parentControl )
		{  
			this.parentControl = parentControl;
   
			title = "";			
			titleAlignment = ContentAlignment.MiddleCenter;
			titleColor = Color.Black;
			titleFont = new System.Drawing.Font( "Arial", 8.0f );
			titleShadow = false;
			// Uses the same alpha of 50 that the TitleShadowColor setter forces.
			titleShadowColor = Color.FromArgb( 50, 100, 100, 100 );  

			bitmap = null;
			imageList = null;
			icon = null;
			imageListIndex = 0;
			bitmapTransKey = System.Drawing.Color.Transparent;
			
			// Width and Height are still 0 here because the constructor never sets them, so the
			// picture size starts at 0 by 0 until it is assigned.
			pictureSize = new Size( Width / 2, Height / 2 );
			pictureAlignment = ContentAlignment.MiddleCenter;
		}
		
		
		public void Invalidate()
		{
			// Without a parent there is nothing to repaint, so changes are only stored.
			if ( parentControl != null )
			{
				parentControl.Invalidate();
			}
		}	
	}
}
