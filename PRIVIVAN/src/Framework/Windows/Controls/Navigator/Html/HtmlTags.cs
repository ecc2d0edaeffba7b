/*
 * Maps the lowercase names of a fixed set of opening and closing markup tags to Tag values, and
 * finds the tag at the start of a piece of markup. The constructor fills the table once. Find
 * lowercases its input and checks that a '>' comes before any further '<'. It then returns a new
 * HtmlTag copy of the first table entry whose name is a prefix of the text. Dispose empties the
 * table, after which Find returns null for every input.
 */
using System;
using System.Collections.Generic;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Html
{
	public class HtmlTags : IDisposable
	{
		/// <summary>
		/// Lookup table that Find scans in insertion order; a closing tag is stored as its name
		/// with a leading slash.
		/// </summary>
		private List<HtmlTag> tags;

		/// <summary>
		/// Order matters because Find takes the first prefix match. "body" and "br" must stay ahead
		/// of "b", "img" ahead of "i", and "ul" ahead of "u", or those tags would resolve to the
		/// shorter entry.
		/// </summary>
		public HtmlTags()
		{
			this.tags = new List<HtmlTag>();

			this.tags.Add(new HtmlTag("center",Tag.CenterBegin));
			this.tags.Add(new HtmlTag("/center",Tag.CenterEnd));

			this.tags.Add(new HtmlTag("table",Tag.TableBegin));
			this.tags.Add(new HtmlTag("/table",Tag.TableEnd));

			this.tags.Add(new HtmlTag("head",Tag.HeadBegin));
			this.tags.Add(new HtmlTag("/head",Tag.HeadEnd));

			this.tags.Add(new HtmlTag("body",Tag.BodyBegin));
			this.tags.Add(new HtmlTag("/body",Tag.BodyEnd));

			this.tags.Add(new HtmlTag("span",Tag.SpanBegin));
			this.tags.Add(new HtmlTag("/span",Tag.SpanEnd));

			this.tags.Add(new HtmlTag("font",Tag.FontBegin));
			this.tags.Add(new HtmlTag("/font",Tag.FontEnd));

			this.tags.Add(new HtmlTag("img",Tag.Img));

			this.tags.Add(new HtmlTag("div",Tag.DivBegin));
			this.tags.Add(new HtmlTag("/div",Tag.DivEnd));

			this.tags.Add(new HtmlTag("br",Tag.Br));

			this.tags.Add(new HtmlTag("td",Tag.TdBegin));
			this.tags.Add(new HtmlTag("/td",Tag.TdEnd));

			this.tags.Add(new HtmlTag("tr",Tag.TrBegin));
			this.tags.Add(new HtmlTag("/tr",Tag.TrEnd));

			this.tags.Add(new HtmlTag("h1",Tag.H1Begin));
			this.tags.Add(new HtmlTag("/h1",Tag.H1End));

			this.tags.Add(new HtmlTag("h2",Tag.H2Begin));
			this.tags.Add(new HtmlTag("/h2",Tag.H2End));

			this.tags.Add(new HtmlTag("h3",Tag.H3Begin));
			this.tags.Add(new HtmlTag("/h3",Tag.H3End));

			this.tags.Add(new HtmlTag("h4",Tag.H4Begin));
			this.tags.Add(new HtmlTag("/h4",Tag.H4End));

			this.tags.Add(new HtmlTag("h5",Tag.H5Begin));
			this.tags.Add(new HtmlTag("/h5",Tag.H5End));

			this.tags.Add(new HtmlTag("h6",Tag.H6Begin));
			this.tags.Add(new HtmlTag("/h6",Tag.H6End));

			this.tags.Add(new HtmlTag("ul",Tag.UlBegin));
			this.tags.Add(new HtmlTag("/ul",Tag.UlEnd));

			this.tags.Add(new HtmlTag("ol",Tag.OlBegin));
			this.tags.Add(new HtmlTag("/ol",Tag.OlEnd));

			this.tags.Add(new HtmlTag("li",Tag.LiBegin));
			this.tags.Add(new HtmlTag("/li",Tag.LiEnd));

			this.tags.Add(new HtmlTag("a",Tag.ABegin));
			this.tags.Add(new HtmlTag("/a",Tag.AEnd));

			this.tags.Add(new HtmlTag("p",Tag.PBegin));
			this.tags.Add(new HtmlTag("/p",Tag.PEnd));

			this.tags.Add(new HtmlTag("b",Tag.BBegin));
			this.tags.Add(new HtmlTag("/b",Tag.BEnd));

			this.tags.Add(new HtmlTag("i",Tag.IBegin));
			this.tags.Add(new HtmlTag("/i",Tag.IEnd));

			this.tags.Add(new HtmlTag("u",Tag.UBegin));
			this.tags.Add(new HtmlTag("/u",Tag.UEnd));
		}

		/// <summary>
		/// The input must be non-empty, since its first character is read without a check. Example:
		/// "&lt;B&gt;" becomes "b&gt;"; begin stops at 2 because no '&lt;' is found, and end stops
		/// at 1, so the table is searched and "b" yields BBegin. "b&lt;i&gt;" gives begin 1 and end
		/// 3, so null is returned.
		/// </summary>
		public HtmlTag Find(string htmlCode)
		{
			if (htmlCode[0]=='<') htmlCode = htmlCode.Remove(0,1);
			htmlCode = htmlCode.ToLowerInvariant();


			int begin=0;
			while (begin<htmlCode.Length && htmlCode[begin]!='<') begin += 1;
			    
			int end=0;
			while (end<htmlCode.Length && htmlCode[end]!='>') end += 1;

			if (end<begin)
			{
				foreach (HtmlTag item in this.tags)
				{
					if (htmlCode.StartsWith(item.HtmlCode))
					{
						HtmlTag tag = new HtmlTag(item.HtmlCode,item.Tag);
						return tag;
					}
				}
			}

			
			
			return null;
		}

		public void Dispose()
		{
			this.tags.Clear();
		}
	}
}
