using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVIVAN.Navigator.Utils
{
    /// <summary>
    /// One laid-out line of rich text. It holds its blocs in drawing order plus a cached size,
    /// which the layout code must set before drawing.
    /// </summary>
    public class HtmlLine : IDisposable
    {
        // the text blocs
        private List<HtmlBloc> blocs;
        // the size of the line (cached)
        private SizeF size;
        // horizontal text alignment
        private HorizontalAlignment alignment;
        // background color
        private Color backgroundColor;
        // line spacing
        private float lineSpacing;

        public float LineSpacing
        {
            get { return lineSpacing; }
            set { lineSpacing = value; }
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public HorizontalAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        public List<HtmlBloc> Blocs
        {
            get { return blocs; }
        }

        public SizeF Size
        {
            get { return size; }
            set { size = value; }
        }

        public HtmlLine()
        {
            blocs = new List<HtmlBloc>();
            backgroundColor = Color.Transparent;
            alignment = HorizontalAlignment.Left;
            lineSpacing = 0;
        }

        /// <summary>
        /// Draws the line and also records a link rectangle for every anchored bloc. Callers should
        /// clear anchors first, or each repaint adds duplicate links.
        /// </summary>
        public void DrawLine(Graphics graphics, float verticalPosition, HtmlLinks anchors)
        {
            // start on left border
            float position = 2;
            // Alignment offset. It stays 0 for Left, and for any alignment other than Center or
            // Right.
            float leftPosition = 0;

            // if the background color is not transparent, draw the background
            if (backgroundColor != Color.Transparent)
            {
                using (SolidBrush brush = new SolidBrush(backgroundColor))
                {
                    // The background fills the whole cached line width, not just the width of the
                    // text.
                    graphics.FillRectangle(brush, new RectangleF(0, verticalPosition, size.Width, size.Height));
                }
            }

            // compute the shifting for text alignment
            if (alignment == HorizontalAlignment.Center)
            {
                // we must center the text
                foreach (HtmlBloc b in blocs)
                {
                    leftPosition += b.Size.Width;
                }
                // Centre offset is half the free space. For example, a line 200 wide holding blocs
                // 120 wide starts at 40. If the blocs are wider than the line, the offset goes
                // negative.
                leftPosition = (size.Width - leftPosition) / 2;
            }
            if (alignment == HorizontalAlignment.Right)
            {
                // we must right align the text
                foreach (HtmlBloc b in blocs)
                {
                    leftPosition += b.Size.Width;
                }
                leftPosition = size.Width - leftPosition;
            }

            // draw each text bloc
            foreach (HtmlBloc b in blocs)
            {
                // if the bloc is an anchor, record its place
                if ((b.Anchor != null) && (b.Anchor != string.Empty))
                {
                    anchors.Links.Add(new HtmlLink(b.AnchorId, b.Anchor,
                        new RectangleF(leftPosition + position, verticalPosition, b.Size.Width, b.Size.Height)));
                }

                // draw the bloc
                b.DrawBloc(graphics, new PointF(leftPosition + position, verticalPosition));
                // Blocs are placed side by side with no gaps. This relies on each bloc's Size
                // already holding its measured width.
                position += b.Size.Width;
            }
        }

        /// <summary>
        /// Records link areas the same way DrawLine does, but without drawing. Note that the start
        /// here is 0, while DrawLine starts at 2, so the two rectangles differ by 2 pixels
        /// horizontally.
        /// </summary>
        public void UpdateAnchors(float verticalPosition, HtmlLinks anchors)
        {
            float position = 0;
            float leftPosition = 0;

            // compute the shifting for text alignment
            if (alignment == HorizontalAlignment.Center)
            {
                // we must center the text
                foreach (HtmlBloc b in blocs)
                {
                    leftPosition += b.Size.Width;
                }
                leftPosition = (size.Width - leftPosition) / 2;
            }
            if (alignment == HorizontalAlignment.Right)
            {
                // we must right align the text
                foreach (HtmlBloc b in blocs)
                {
                    leftPosition += b.Size.Width;
                }
                leftPosition = size.Width - leftPosition;
            }

            // walk each text bloc
            foreach (HtmlBloc b in blocs)
            {
                // if the bloc is an anchor, record its place
                if ((b.Anchor != null) && (b.Anchor != string.Empty))
                {
                    anchors.Links.Add(new HtmlLink(b.AnchorId, b.Anchor,
                        new RectangleF(leftPosition + position, verticalPosition, b.Size.Width, b.Size.Height)));
                }
                position += b.Size.Width;
            }
        }

        /// <summary>
        /// Only empties the list. The blocs themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            blocs.Clear();
        }
    }
}
