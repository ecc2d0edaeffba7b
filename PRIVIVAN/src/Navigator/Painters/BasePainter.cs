using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PRIVIVAN.Navigator.Painters
{
	/// <summary>
	/// Base painter
	/// </summary>
	[ToolboxItem(false)]
	public class BasePainter : Component
	{
		/// <summary>
		/// Holds child components and is disposed together with this painter.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Initializes a new instance of the BasePainter
		/// </summary>
		public BasePainter()
		{
			// Runs after base construction so components is never null once built.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the BasePainter
		/// </summary>
		/// <param name="container">Container to create in</param>
		public BasePainter(IContainer container)
		{
			// The container then owns this painter and disposes it with itself; a null container
			// throws here.
			container.Add(this);

			InitializeComponent();
		}


		/// <summary>
		/// Draws a background
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="backgroundPainterInfo">Background info to paint</param>
		public virtual void DrawBackground(Graphics graphics, BackgroundPainterInfo backgroundPainterInfo)
		{ }


		/// <summary>
		/// Draws a button
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="buttonPainterInfo">Button info to paint</param>
		public virtual void DrawButton(Graphics graphics, ButtonPainterInfo buttonPainterInfo)
		{ }


		/// <summary>
		/// Draws a shape
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="shapePainterInfo">Shape info to paint</param>
		public virtual void DrawShape(Graphics graphics, ShapePainterInfo shapePainterInfo)
		{ }


		/// <summary>
		/// Draws HTML
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="htmlPainterInfo">HTML info to paint</param>
		public virtual void DrawHtml(Graphics graphics, HtmlPainterInfo htmlPainterInfo)
		{ }


		/// <summary>
		/// Measures HTML
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="htmlPainterInfo">HTML info to measure</param>
		/// <returns>Measured HTML info</returns>
		public virtual float MeasureHtml(Graphics graphics, HtmlPainterInfo htmlPainterInfo)
		{
			// Base painters draw nothing and measure as zero, so a subclass that skips the
			// override yields zero extent.
			return 0f;
		}


		/// <summary>
		/// Releases the resources used by the component
		/// </summary>
		/// <param name="disposing">True to release managed resources</param>
		protected override void Dispose(bool disposing)
		{
			// Managed children are disposed only on an explicit Dispose, not from the finalizer,
			// where they may already be gone.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Always called, whether or not there were children.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets up the child container.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
		}
	}
}
