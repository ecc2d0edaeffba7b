/*
 * Keeps an ordered list of HtmlLink entries and looks one up either by a point inside its Bounds
 * or by its Id, scanning the list from the start each time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Html
{
    public class HtmlLinks : IDisposable
    {
        private List<HtmlLink> links;

        public List<HtmlLink> Links
        {
            get { return links; }
        }

        public HtmlLinks()
        {
            links = new List<HtmlLink>();
        }

        /// <summary>
        /// Returns the first link in list order whose Bounds contains the point, so where two
        /// bounds overlap the one added earlier wins; returns null when no link covers the point.
        /// </summary>
        public HtmlLink Find(Point point)
        {
            foreach (HtmlLink htmlLink in links)
            {
                if (htmlLink.Bounds.Contains(point.X, point.Y))
                {
                    return htmlLink;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares Id only; if several links share an Id, the earliest in the list is returned.
        /// </summary>
        public HtmlLink Find(int id)
        {
            foreach (HtmlLink htmlLink in links)
            {
                if (htmlLink.Id == id)
                {
                    return htmlLink;
                }
            }

            return null;
        }

        /// <summary>
        /// Only empties the list, so the instance can still be filled and used afterwards.
        /// </summary>
        public void Dispose()
        {
            links.Clear();
        }
    }
}
