/*
 * Turns a fragment of markup that starts at a tag into the matching Tag value. The constructor
 * fills a fixed table of lowercase tag names, and Find strips a leading '<', lowercases the text
 * and looks for the first table entry the text starts with.
 */
using System;
using System.Drawing.Text;
using System.Collections.Generic;

namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Represents a collection of HTML tags
	/// </summary>
	public class HtmlTags : IDisposable
	{
		private List<HtmlTag> tags;


		/// <summary>
		/// Initializes a new instance of the HtmlTags class
		/// </summary>
		public HtmlTags()
		{
			// Order matters because the first prefix match wins: "body", "br", "img" and "ul" sit
			// before "b", "i" and "u", so "body>" is not read as "b".
			tags = new List<HtmlTag>();
			tags.Add(new HtmlTag("center", Tag.CenterBegin));
			tags.Add(new HtmlTag("/center", Tag.CenterEnd));
			tags.Add(new HtmlTag("table", Tag.TableBegin));
			tags.Add(new HtmlTag("/table", Tag.TableEnd));
			tags.Add(new HtmlTag("head", Tag.HeadBegin));
			tags.Add(new HtmlTag("/head", Tag.HeadEnd));
			tags.Add(new HtmlTag("body", Tag.BodyBegin));
			tags.Add(new HtmlTag("/body", Tag.BodyEnd));
			tags.Add(new HtmlTag("span", Tag.SpanBegin));
			tags.Add(new HtmlTag("/span", Tag.SpanEnd));
			tags.Add(new HtmlTag("font", Tag.FontBegin));
			tags.Add(new HtmlTag("/font", Tag.FontEnd));
			tags.Add(new HtmlTag("img", Tag.Img));
			tags.Add(new HtmlTag("div", Tag.DivBegin));
			tags.Add(new HtmlTag("/div", Tag.DivEnd));
			tags.Add(new HtmlTag("br", Tag.Br));
			tags.Add(new HtmlTag("td", Tag.TdBegin));
			tags.Add(new HtmlTag("/td", Tag.TdEnd));
			tags.Add(new HtmlTag("tr", Tag.TrBegin));
			tags.Add(new HtmlTag("/tr", Tag.TrEnd));
			tags.Add(new HtmlTag("h1", Tag.H1Begin));
			tags.Add(new HtmlTag("/h1", Tag.H1End));
			tags.Add(new HtmlTag("h2", Tag.H2Begin));
			tags.Add(new HtmlTag("/h2", Tag.H2End));
			tags.Add(new HtmlTag("h3", Tag.H3Begin));
			tags.Add(new HtmlTag("/h3", Tag.H3End));
			tags.Add(new HtmlTag("h4", Tag.H4Begin));
			tags.Add(new HtmlTag("/h4", Tag.H4End));
			tags.Add(new HtmlTag("h5", Tag.H5Begin));
			tags.Add(new HtmlTag("/h5", Tag.H5End));
			tags.Add(new HtmlTag("h6", Tag.H6Begin));
			tags.Add(new HtmlTag("/h6", Tag.H6End));
			tags.Add(new HtmlTag("ul", Tag.UlBegin));
			tags.Add(new HtmlTag("/ul", Tag.UlEnd));
			tags.Add(new HtmlTag("ol", Tag.OlBegin));
			tags.Add(new HtmlTag("/ol", Tag.OlEnd));
			tags.Add(new HtmlTag("li", Tag.LiBegin));
			tags.Add(new HtmlTag("/li", Tag.LiEnd));
			tags.Add(new HtmlTag("a", Tag.ABegin));
			tags.Add(new HtmlTag("/a", Tag.AEnd));
			tags.Add(new HtmlTag("p", Tag.PBegin));
			tags.Add(new HtmlTag("/p", Tag.PEnd));
			tags.Add(new HtmlTag("b", Tag.BBegin));
			tags.Add(new HtmlTag("/b", Tag.BEnd));
			tags.Add(new HtmlTag("i", Tag.IBegin));
			tags.Add(new HtmlTag("/i", Tag.IEnd));
			tags.Add(new HtmlTag("u", Tag.UBegin));
			tags.Add(new HtmlTag("/u", Tag.UEnd));
		}


		/// <summary>
		/// Parses a string and returns a HTML tag
		/// </summary>
		/// <param name="htmlCode">String to parse as tag</param>
		/// <returns>Parsed tag</returns>
		public HtmlTag Find(string htmlCode)
		{
			// The input must be non-empty, since index 0 is read before any length check.
			if (htmlCode[0] == '<')
			{
				htmlCode = htmlCode.Remove(0, 1);
			}
			// Lowercasing lets "<B>" and "<b>" both match the lowercase table.
			htmlCode = htmlCode.ToLowerInvariant();
			int begin = 0;
			for (; begin < htmlCode.Length; begin++)
			{
				if (htmlCode[begin] == '<')
				{
					break;
				}
			}
			int end = 0;
			for (; end < htmlCode.Length; end++)
			{
				if (htmlCode[end] == '>')
				{
					break;
				}
			}
			// A '>' must come before any later '<'. For "<b>x" the text becomes "b>x", so end is 1
			// and begin is 3 (the length), and the tag is looked up. If there is no '>', end
			// equals the length and nothing is returned.
			if (end < begin)
			{
				foreach (HtmlTag ht in tags)
				{
					if (htmlCode.StartsWith(ht.HtmlCode))
					{
						// Returns the table's own name, such as "b" for "bold>", not the scanned
						// text.
						return new HtmlTag(ht.HtmlCode, ht.Tag);
					}
				}
			}
			// Null means there was no '>' before a '<' or no entry matched.
			return null;
		}


		/// <summary>
		/// Gets rid of the HTML tags
		/// </summary>
		public void Dispose()
		{
			tags.Clear();
		}
	}
}
