/*
 * Wraps one piece of markup with its tag and, for non-text tags, splits its contents into
 * attributes at construction. ParseAttributes normalizes spacing and passes each space-separated
 * attribute to HtmlAttributes.Find, keeping only the ones it recognizes. FindAttribute then
 * returns the first kept attribute of a given kind, or null.
 */
using System;
using System.Collections.Generic;

namespace PRIVIVAN.Navigator.Utils
{
	public class HtmlToken : IDisposable	
	{
		#region private
		private string htmlCode;
		
		private HtmlTag htmlTag;
		private List<HtmlAttribute> attributes;
		#endregion	
		#region public properties
		
		public string HtmlCode
		{
			get { return this.htmlCode; }
		}
		internal List<HtmlAttribute> Attributes
		{
			get { return this.attributes; }
		}
		internal HtmlTag HtmlTag
		{
			get { return this.htmlTag; }
		}
		#endregion
		#region constructor
		/// <summary>
		/// htmlTag must be non-null. Non-text code must be at least two characters long, since
		/// parsing drops its first and last characters.
		/// </summary>
		public HtmlToken(string htmlCode, HtmlTag htmlTag)
		{
			this.attributes = new List<HtmlAttribute>();
			this.htmlCode = htmlCode;
			this.htmlTag=htmlTag;


			if (htmlTag.Tag!=Tag.Text)
			{
				this.ParseAttributes();
			}

		}
		#endregion

		#region methods
		public HtmlAttribute FindAttribute(Attribute attribute)
		{
			foreach (HtmlAttribute item in this.Attributes)
			{
				if (item.Attribute==attribute) return item;
			}

			return null;
		}

		/// <summary>
		/// Example: &lt;font color="red" size=3&gt; becomes font color="red" size=3. Runs of spaces
		/// are collapsed and spaces around '=' are removed first. Scanning starts at index 0 and
		/// jumps to the first space, so the tag name is skipped. Inside quotes, spaces are kept and
		/// the scan stops at the closing quote, giving color="red and then size=3. Calling this
		/// again appends the same attributes a second time.
		/// </summary>
		public void ParseAttributes()
		{
			HtmlAttributes htmlAttributes = new HtmlAttributes();

			int begin = 0;
			
			string s=this.htmlCode;
			s=s.Substring(1,s.Length-2);
			s=s.ToLowerInvariant();
			
			
			while (begin<s.Length && s[begin]!=' ') begin++;
			
			if (begin<s.Length-1)
			{
				s.Remove(0,begin+1);

				while (s!=s.Replace("  "," ")) s=s.Replace("  "," ");

				s=s.Trim();

				begin = 0;
				while (begin<s.Length)
				{

					if (s[begin]=='=')
					{
						if (begin>0 && s[begin-1]==' ')
						{
							s=s.Remove(begin-1,1);
							begin--;
						}
						if (begin<s.Length-1 && s[begin+1]==' ')
						{
							s=s.Remove(begin+1,1);
							begin--;
						}
					}
					begin++;
				}


				if (s.Length>0)
				{
					int q = 0;
					
					int p = 0;
					bool scanning=true;
					
					while (scanning)
					{

						while (q<s.Length && s[q]!=' ') q++;
						
						if (q<s.Length)
						{
							p=q+1;

							bool doubleQuote=false;

							while (p<s.Length && ((s[p]!=' ' && doubleQuote==false)||(s[p]!='"')&&doubleQuote!=false))
							{
								if (s[p]=='"') doubleQuote=true;
								p++;
							}



							string attributeCode = s.Substring(q,p-q);
							

							attributeCode = attributeCode.Trim();

							HtmlAttribute attribute = htmlAttributes.Find(attributeCode);
							if (attribute!=null)
							{
								this.attributes.Add(attribute);
							}
							
							
							q=p;
						}
						else 
						{

							scanning=false;
						}
					}
				}
				
				

			}
		}
		#endregion
		#region IDisposable
		public void Dispose()
		{
			this.Attributes.Clear();

		}
		#endregion
	}
}
