/*
 * Holds the settings and state for rendering HTML-like markup onto a parent control: source text,
 * default font, image list, anchor colors, width limit and the anchors found on screen. Two dirty
 * flags, needParse and needPredraw, are raised by setters whose change affects the source or the
 * layout. This class never clears them; they are reset only through the NeedParse and NeedPredraw
 * setters. Most designer-visible setters also call Invalidate, which repaints the parent control.
 * URLFromSelectedAnchor links the hovered anchor id to the Anchors list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PRIVIVAN.Framework.Windows.Controls.Navigator.Html;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Painters
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class HtmlPainterInfo
    {
        private Control parentControl;
        /// <summary>
        /// enable (Enable, shown in the designer) and enabled (Enabled, hidden) are separate flags.
        /// Only a change to enabled raises needPredraw.
        /// </summary>
        private bool enable;
        private string htmlCode;
        private Font defaultFont;
        private ImageList imageList;
        private float maximumWidth;
        private float processedHeight;
        private Color anchorColor;
        private Color anchorHoverColor;
        private Color anchorDisabledColor;
        /// <summary>
        /// Id of the hovered anchor, which URLFromSelectedAnchor looks up in anchors.
        /// </summary>
        private int anchorHoverId;
        private string anchorHoverURL;
        private HtmlLinks anchors;
        /// <summary>
        /// Raised by the Enabled, AnchorColor, AnchorHoverColor, AnchorHoverId, MaximumWidth,
        /// DefaultFont, HtmlCode and Caching setters.
        /// </summary>
        private bool needPredraw;
        /// <summary>
        /// Raised only by the HtmlCode, ImageList and Caching setters, so a font or color change
        /// alone does not raise it.
        /// </summary>
        private bool needParse;
        private bool caching;
        private bool enabled;
        private Color backgroundColor;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool Enable
        {
            get
            {
                return enable;
            }
            set
            {
                // Repaints even when the value is unchanged, and raises neither dirty flag.
                enable = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public HtmlLinks Anchors
        {
            get
            {
                return anchors;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // Only a real change raises needPredraw and repaints, so assigning the same value
                // again does nothing.
                if (value != enabled)
                {
                    enabled = value;
                    needPredraw = true;
                    this.Invalidate();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color AnchorColor
        {
            get
            {
                return anchorColor;
            }
            set
            {
                if (value != anchorColor)
                {
                    anchorColor = value;
                    needPredraw = true;
                    this.Invalidate();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color AnchorDisabledColor
        {
            get
            {
                return anchorDisabledColor;
            }
            set
            {
                // Stored without raising needPredraw or repainting the parent control.
                anchorDisabledColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color AnchorHoverColor
        {
            get
            {
                return anchorHoverColor;
            }
            set
            {
                if (value != anchorHoverColor)
                {
                    anchorHoverColor = value;
                    needPredraw = true;
                    this.Invalidate();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int AnchorHoverId
        {
            get
            {
                return anchorHoverId;
            }
            set
            {
                if (value != anchorHoverId)
                {
                    anchorHoverId = value;
                    // Raises needPredraw but does not call Invalidate, so the parent control is
                    // not repainted here.
                    needPredraw = true;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string AnchorHoverURL
        {
            get
            {
                return anchorHoverURL;
            }
            set
            {
                anchorHoverURL = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public float MaximumWidth
        {
            get
            {
                return maximumWidth;
            }
            set
            {
                // The float comparison is exact. A change raises needPredraw without repainting.
                if (value != maximumWidth)
                {
                    maximumWidth = value;
                    needPredraw = true;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public float ProcessedHeight
        {
            get
            {
                return processedHeight;
            }
            set
            {
                processedHeight = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public ImageList ImageList
        {
            get
            {
                return imageList;
            }
            set
            {
                // There is no equality check, so assigning the same ImageList again still raises
                // needParse and repaints.
                imageList = value;
                this.needParse = true;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Font DefaultFont
        {
            get
            {
                return defaultFont;
            }
            set
            {
                if (value != defaultFont)
                {
                    defaultFont = value;
                    needPredraw = true;
                    this.Invalidate();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string HtmlCode
        {
            get
            {
                return htmlCode;
            }
            set
            {
                // value must not be null; a null value throws NullReferenceException at the first
                // Replace call.
                string code = value;
                // Removes the ASCII control characters bell, backspace, form feed, line feed,
                // carriage return, tab and vertical tab. Neighbouring text is joined rather than
                // separated by a space, so "a\r\nb" becomes "ab".
                code = code.Replace(((char)7).ToString(), "");
                code = code.Replace(((char)8).ToString(), "");
                code = code.Replace(((char)12).ToString(), "");
                code = code.Replace(((char)10).ToString(), "");
                code = code.Replace(((char)13).ToString(), "");
                code = code.Replace(((char)9).ToString(), "");
                code = code.Replace(((char)11).ToString(), "");
                // Compares the stripped text, so input that differs only in removed characters
                // counts as unchanged and raises nothing.
                if (code != htmlCode)
                {
                    htmlCode = code;
                    needPredraw = true;
                    needParse = true;
                    this.Invalidate();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool NeedPredraw
        {
            get
            {
                return needPredraw;
            }
            set
            {
                needPredraw = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool NeedParse
        {
            get
            {
                return needParse;
            }
            set
            {
                needParse = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool Caching
        {
            get
            {
                return caching;
            }
            set
            {
                // Any assignment, even of the same value, raises both flags and repaints.
                caching = value;
                needParse = true;
                needPredraw = true;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                // Stored without raising a flag or repainting the parent control.
                backgroundColor = value;
            }
        }

        public HtmlPainterInfo(Control parentControl, string htmlCode, Font defaultFont, float maximumWidth)
        {
            this.enable = true;
            this.parentControl = parentControl;
            // Stored as given; unlike the HtmlCode setter, the constructor does not strip control
            // characters.
            this.htmlCode = htmlCode;
            this.defaultFont = defaultFont;
            this.maximumWidth = maximumWidth;
            this.processedHeight = 0;
            this.anchorColor = Color.Blue;
            this.anchorHoverColor = Color.Red;
            this.anchorDisabledColor = Color.Gray;
            this.anchorHoverId = 0;
            this.anchors = new HtmlLinks();
            // Both dirty flags start raised. enabled keeps its default of false, so Enabled reads
            // false until it is set.
            this.needPredraw = true;
            this.needParse = true;
            caching = true;
            backgroundColor = Color.Transparent;
        }

        public void Invalidate()
        {
            // A null parent is allowed; property changes then repaint nothing.
            if (parentControl != null)
                parentControl.Invalidate();
        }

        public string URLFromSelectedAnchor()
        {
            if (anchors != null)
            {
                // Looks up anchorHoverId. If anchors is null or Find yields null, the method
                // returns an empty string rather than null.
                HtmlLink anchor = anchors.Find(anchorHoverId);
                if (anchor != null)
                {
                    return anchor.Url;
                }
            }
            return "";
        }
    }
}
