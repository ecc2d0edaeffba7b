/*
 * Holds the inputs and cached state for drawing an HTML snippet on a control: markup, default
 * font, image list, maximum width, anchor colours, the hovered anchor and the collected anchors.
 * Setters mark what has gone stale through two flags. needParse covers changes that affect
 * parsing, and needPredraw covers changes that affect layout or colours. Many setters then call
 * Invalidate to repaint the parent control. This class only ever sets those flags to true, and
 * callers clear them through the NeedParse and NeedPredraw setters. Both flags start true, so the
 * first reader sees everything as stale.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PRIVIVAN.Navigator.Utils;

namespace PRIVIVAN.Navigator.Painters
{
	#region public class HtmlPainterInfo
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class HtmlPainterInfo
	{
		/// <summary>
		/// This may be null, in which case Invalidate does nothing.
		/// </summary>
		private Control			parentControl;

		private bool			enable								= true;

		private string			htmlCode;
		private Font			defaultFont;
		private ImageList		imageList;
		private float			maximumWidth;
		private float			processedHeight						= 0;

		private Color			anchorColor							= Color.Blue;
		private Color			anchorHoverColor					= Color.Red;
		private Color			anchorDisabledColor					= Color.Gray;
		private int				anchorHoverId						= 0;
		private string			anchorHoverURL;
		private HtmlLinks		anchors								= new HtmlLinks();

		private bool			needPredraw							= true;
		private bool			needParse							= true;
		private bool			caching								= true;
		/// <summary>
		/// It starts false. Only its own setter raises needPredraw on a change, while Enable only
		/// repaints.
		/// </summary>
		private bool			enabled;
		private Color			backgroundColor						= Color.Transparent;

		#region Properties
		#region public bool Enable
		/// <summary>
		/// Enable
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public bool Enable
		{
			get { return enable; }
			set
			{
				enable = value;

				Invalidate();
			}
		}
		#endregion

		#region public HtmlLinks Anchors
		/// <summary>
		/// Anchors
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public HtmlLinks Anchors
		{
			get { return anchors; }
		}
		#endregion

		#region public bool Enabled
		/// <summary>
		/// Enabled
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public bool Enabled
		{
			get { return enabled; }
			set
			{
				// Assigning the current value is a no-op, so redundant assignments trigger neither
				// a flag nor a repaint.
				if (value != enabled)
				{
					enabled			= value;
					needPredraw		= true;

					Invalidate();
				}
			}
		}
		#endregion

		#region public Color AnchorColor
		/// <summary>
		/// AnchorColor
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public Color AnchorColor
		{
			get { return anchorColor; }
			set
			{
				if (value != anchorColor)
				{
					anchorColor		= value;
					needPredraw		= true;

					Invalidate();
				}
			}
		}
		#endregion

		#region public Color AnchorDisabledColor
		/// <summary>
		/// AnchorDisabledColor
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public Color AnchorDisabledColor
		{
			get { return anchorDisabledColor; }
			set
			{
				// A change here raises no flag and causes no repaint.
				anchorDisabledColor = value;
			}
		}
		#endregion

		#region public Color AnchorHoverColor
		/// <summary>
		/// AnchorHoverColor
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public Color AnchorHoverColor
		{
			get { return anchorHoverColor; }
			set
			{
				if (value != anchorHoverColor)
				{
					anchorHoverColor = value;
					needPredraw		= true;

					Invalidate();
				}
			}
		}
		#endregion

		#region public int AnchorHoverId
		/// <summary>
		/// AnchorHoverId
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public int AnchorHoverId
		{
			get { return anchorHoverId; }
			set
			{
				// A change raises needPredraw, but this setter does not call Invalidate.
				if (value != anchorHoverId)
				{
					anchorHoverId	= value;
					needPredraw		= true;
				}
			}
		}
		#endregion

		#region public string AnchorHoverURL
		/// <summary>
		/// AnchorHoverURL
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public string AnchorHoverURL
		{
			get { return anchorHoverURL; }
			set
			{
				anchorHoverURL = value;
			}
		}
		#endregion

		#region public float MaximumWidth
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public float MaximumWidth
		{
			get { return maximumWidth; }
			set
			{
				// A change raises needPredraw without calling Invalidate, as AnchorHoverId does.
				if (value != maximumWidth)
				{
					maximumWidth	= value;
					needPredraw		= true;
				}
			}
		}
		#endregion

		#region public float ProcessedHeight
		/// <summary>
		/// processedHeight
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public float ProcessedHeight
		{
			get { return processedHeight; }
			set
			{
				processedHeight = value;
			}
		}
		#endregion

		#region public ImageList ImageList
		/// <summary>
		/// imageList
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public ImageList ImageList
		{
			get { return imageList; }
			set
			{
				imageList = value;
				// Only needParse is set, not needPredraw, and the control repaints even when the
				// same list is assigned again.
				needParse = true;

				Invalidate();
			}
		}
		#endregion

		#region public Font DefaultFont
		/// <summary>
		/// DefaultFont
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public Font DefaultFont
		{
			get { return defaultFont; }
			set
			{
				if (value != defaultFont)
				{
					defaultFont		= value;
					needPredraw		= true;

					Invalidate();
				}
			}
		}
		#endregion

		#region public string HtmlCode
		/// <summary>
		/// HtmlCode
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public string HtmlCode
		{
			get { return htmlCode; }
			set
			{
				// Control characters are removed, not turned into spaces, so "a\r\nb" becomes
				// "ab". A null value throws at the first Replace.
				string tmp = value;
				tmp = tmp.Replace("\a", "");
				tmp = tmp.Replace("\b", "");
				tmp = tmp.Replace("\f", "");
				tmp = tmp.Replace("\n", "");
				tmp = tmp.Replace("\r", "");
				tmp = tmp.Replace("\t", "");
				tmp = tmp.Replace("\v", "");
				
				// The comparison uses the stripped text, so input that differs from the stored
				// code only in removed characters triggers no reparse and no repaint.
				if (tmp != htmlCode)
				{
					htmlCode		= tmp;
					needPredraw		= true;
					needParse		= true;

					Invalidate();
				}
			}
		}
		#endregion

		#region public bool NeedPredraw
		/// <summary>
		/// needPredraw
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public bool NeedPredraw
		{
			get { return needPredraw; }
			set { needPredraw = value; }
		}
		#endregion

		#region public bool NeedParse
		/// <summary>
		/// needParse
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public bool NeedParse
		{
			get { return needParse; }
			set { needParse = value;}
		}
		#endregion

		#region public bool Caching
		/// <summary>
		/// Caching
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public bool Caching
		{
			get { return caching; }
			set
			{
				// Any assignment, even of the same value, marks both parsing and drawing stale.
				caching			= value;
				needParse		= true;
				needPredraw		= true;
				
				Invalidate();
			}
		}
		#endregion

		#region public Color BackgroundColor
		/// <summary>
		/// BackgroundColor
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public Color BackgroundColor
		{
			get { return backgroundColor; }
			// No flag is raised and no repaint follows this change.
			set { backgroundColor = value; }
		}
		#endregion
		#endregion

		public HtmlPainterInfo(Control parentControl, string htmlCode, Font defaultFont, float maximumWidth)
		{
			this.parentControl	= parentControl;

			// The constructor stores the code as given, without the stripping the HtmlCode setter
			// applies, so it may hold line breaks until HtmlCode is set.
			this.htmlCode		= htmlCode;
			this.defaultFont	= defaultFont;
			this.maximumWidth	= maximumWidth;
		}

		#region public void Invalidate()
		/// <summary>
		/// Invalidate parent Control
		/// </summary>
		public void Invalidate()
		{
			if (this.parentControl != null)
			{
				this.parentControl.Invalidate();
			}
		}
		#endregion


		#region public string URLFromSelectedAnchor()
		/// <summary>
		/// get URL from selected anchor
		/// </summary>
		/// <returns>URL</returns>
		public string URLFromSelectedAnchor()
		{
			if (anchors != null)
			{
				// Finds the anchor whose id equals anchorHoverId, which starts at 0.
				HtmlLink anchor = anchors.Find(anchorHoverId);

				if (anchor != null)
				{
					return anchor.Url;
				}
			}
			// An empty string, not null, means no anchor matched the hovered id.
			return "";
		}
		#endregion
	}
	#endregion
}
