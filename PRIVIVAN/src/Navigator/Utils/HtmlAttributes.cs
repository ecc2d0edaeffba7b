using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// A collection of HTML tag attributes
	/// </summary>
	class HtmlAttributes : IDisposable
	{
		private List<HtmlAttribute> attributes;

		/// <summary>
		/// Initializes a new instance of the HtmlAttributes class
		/// </summary>
		public HtmlAttributes()
		{
			attributes = new List<HtmlAttribute>();
			// Find returns the first entry whose code is a prefix of the input, so an entry must
			// come before any shorter code that prefixes it.
			attributes.Add(new HtmlAttribute("none", Attribute.None));
			attributes.Add(new HtmlAttribute("align", Attribute.Align));
			attributes.Add(new HtmlAttribute("color", Attribute.Color));
			attributes.Add(new HtmlAttribute("bgcolor", Attribute.BgColor));
			attributes.Add(new HtmlAttribute("face", Attribute.Face));
			attributes.Add(new HtmlAttribute("size", Attribute.Size));
			attributes.Add(new HtmlAttribute("src", Attribute.Src));
			attributes.Add(new HtmlAttribute("width", Attribute.Width));
			attributes.Add(new HtmlAttribute("height", Attribute.Height));
			attributes.Add(new HtmlAttribute("index", Attribute.Index));
			attributes.Add(new HtmlAttribute("href", Attribute.Href));
		}

		/// <summary>
		/// Parses a string and returns a HTML attribute
		/// </summary>
		/// <param name="htmlCode">String to parse as attribute</param>
		/// <returns>Equivalent attribute</returns>
		public HtmlAttribute Find(string htmlCode)
		{
			foreach (HtmlAttribute ha in attributes)
			{
				// Prefix test with the current culture: "sizex" still maps to Size, and the first
				// matching entry in list order wins.
				if (htmlCode.StartsWith(ha.HtmlCode))
				{
					// Keeps the whole input text rather than the table key.
					return new HtmlAttribute(htmlCode, ha.Attribute);
				}
			}
			// No entry is a prefix of the input.
			return null;
		}

		/// <summary>
		/// Gets rid of the HTML attributes
		/// </summary>
		public void Dispose()
		{
			attributes.Clear();
		}
	}
}
