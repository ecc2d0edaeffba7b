using System.Drawing.Text;

namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Represents a HTML tag
	/// </summary>
	public class HtmlTag
	{
		/// <summary>
		/// After HtmlTags.Find this holds the table key such as "font", not the parsed text with
		/// its attributes.
		/// </summary>
		private string htmlCode;
		private Tag tag;


		/// <summary>
		/// Gets or sets the HTML code of the tag
		/// </summary>
		public string HtmlCode
		{
			get { return htmlCode; }
			set { htmlCode = value; }
		}


		/// <summary>
		/// Gets or sets the tag enumeration value
		/// </summary>
		public Tag Tag
		{
			get { return tag; }
			set { tag = value; }
		}


		/// <summary>
		/// Initializes a new instance of the HtmlTag class
		/// </summary>
		/// <param name="htmlCode">HTML code of the tag</param>
		/// <param name="tag">Tag enumeration value</param>
		public HtmlTag(string htmlCode, Tag tag)
		{
			// No check; null code is stored as given.
			this.htmlCode = htmlCode;
			this.tag = tag;
		}
	}
}
