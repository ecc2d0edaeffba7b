using System;
using System.Drawing;
using System.Collections.Generic;

namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// A collection of HTML links
	/// </summary>
	public class HtmlLinks : IDisposable
	{
		private List<HtmlLink> links;

		/// <summary>
		/// Gets the list of links
		/// </summary>
		public List<HtmlLink> Links
		{
			// The live list is returned, so changes made by callers are what Find searches.
			get { return links; }
		}


		/// <summary>
		/// Initializes a new instance of the HtmlLinks class
		/// </summary>
		public HtmlLinks()
		{
			links = new List<HtmlLink>();
		}


		/// <summary>
		/// Finds the link at a specific position
		/// </summary>
		/// <param name="point">Position to look for the link</param>
		/// <returns>The link found at the position</returns>
		public HtmlLink Find(Point point)
		{
			foreach (HtmlLink link in links)
			{
				// Contains includes the left and top edges but not the right and bottom ones;
				// overlapping links resolve to the first in the list.
				if (link.Bounds.Contains(point.X, point.Y))
				{
					return link;
				}
			}
			return null;
		}


		/// <summary>
		/// Finds the link with a specific ID
		/// </summary>
		/// <param name="id">ID of the link to find</param>
		/// <returns>The link found with the specified ID</returns>
		public HtmlLink Find(int id)
		{
			foreach (HtmlLink link in links)
			{
				// With duplicate ids the first link added wins.
				if (link.Id.Equals(id))
				{
					return link;
				}
			}
			return null;
		}


		/// <summary>
		/// Gets rid of the links
		/// </summary>
		public void Dispose()
		{
			// Only empties the list; the object stays usable afterwards.
			links.Clear();
		}
	}
}
