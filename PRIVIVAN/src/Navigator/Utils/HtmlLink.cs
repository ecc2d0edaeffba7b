using System.Drawing;

namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Represents a hyperlink in HTML code
	/// </summary>
	public class HtmlLink
	{
		private int id;
		private string url;
		/// <summary>
		/// Float coordinates, matched against mouse points by HtmlLinks.Find(Point).
		/// </summary>
		private RectangleF bounds;


		/// <summary>
		/// Gets or sets the ID of the hyperlink
		/// </summary>
		public int Id
		{
			get { return id; }
			set { id = value; }
		}


		/// <summary>
		/// Gets or sets the URL of the hyperlink
		/// </summary>
		public string Url
		{
			get { return url; }
			set { url = value; }
		}


		/// <summary>
		/// Gets or sets the bounds of the hyperlink
		/// </summary>
		public RectangleF Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}


		/// <summary>
		/// Initializes a new instance of the HtmlLink class
		/// </summary>
		/// <param name="id">ID of the hyperlink</param>
		/// <param name="url">URL of the hyperlink</param>
		/// <param name="bounds">Bounds of the hyperlink</param>
		public HtmlLink(int id, string url, RectangleF bounds)
		{
			// Nothing is checked: url may be null and id need not be unique.
			this.id = id;
			this.url = url;
			this.bounds = bounds;
		}
	}
}
