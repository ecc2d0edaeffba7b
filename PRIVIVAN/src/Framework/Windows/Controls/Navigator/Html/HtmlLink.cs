/*
 * Holds one link's id, target URL and rectangle. The constructor sets all three together, and
 * plain read/write properties let them change later with no checks or change events.
 */
using System.Drawing;


namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Html
{
	public class HtmlLink
	{

		private int id;
		private string url;
		private RectangleF bounds;
		
		public int Id
		{
			get { return this.id; }
			set { this.id = value; }
		}
		
		public string Url
		{
			get { return this.url; }
			set { this.url = value; }
		}

		public RectangleF Bounds
		{
			get { return this.bounds; }
			set { this.bounds = value; }
		}
			
		public HtmlLink(int id, string url, RectangleF bounds)
		{
			this.id = id;
			this.url = url;
			this.bounds = bounds;
		}
		
		
		
		
	}
}
