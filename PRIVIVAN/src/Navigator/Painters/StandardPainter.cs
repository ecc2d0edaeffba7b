using System.Drawing;

namespace PRIVIVAN.Navigator.Painters
{
	/// <summary>
	/// Standard painter
	/// </summary>
	public class StandardPainter : BasePainter
	{
		/// <summary>
		/// Draws a background
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="backgroundPainterInfo">Background info to paint</param>
		public override void DrawBackground(Graphics graphics, BackgroundPainterInfo backgroundPainterInfo)
		{
			// A new painter is built from the info on every call, so no state carries between
			// calls.
			BackgroundPainter backgroundPainter = new BackgroundPainter(backgroundPainterInfo);
			backgroundPainter.Draw(graphics);
		}


		/// <summary>
		/// Draws a button
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="buttonPainterInfo">Button info to paint</param>
		public override void DrawButton(Graphics graphics, ButtonPainterInfo buttonPainterInfo)
		{
			// Same pattern as DrawBackground: one throwaway painter per call.
			ButtonPainter buttonPainter = new ButtonPainter(buttonPainterInfo);
			buttonPainter.Draw(graphics);
		}


		/// <summary>
		/// Draws a shape
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="shapePainterInfo">Shape info to paint</param>
		public override void DrawShape(Graphics graphics, ShapePainterInfo shapePainterInfo)
		{
			// Same pattern: one throwaway painter per call.
			ShapePainter shapePainter = new ShapePainter(shapePainterInfo);
			shapePainter.Draw(graphics);
		}


		/// <summary>
		/// Draws HTML
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="htmlPainterInfo">HTML info to paint</param>
		public override void DrawHtml(Graphics graphics, HtmlPainterInfo htmlPainterInfo)
		{
			// Drawing and measuring use separate HtmlPainter instances, so MeasureHtml does not
			// prepare this one; each lays out from scratch.
			HtmlPainter htmlPainter = new HtmlPainter(htmlPainterInfo);
			htmlPainter.Draw(graphics);
		}


		/// <summary>
		/// Measures HTML
		/// </summary>
		/// <param name="graphics">Graphics in which to draw</param>
		/// <param name="htmlPainterInfo">HTML info to measure</param>
		/// <returns>Measured HTML info</returns>
		public override float MeasureHtml(Graphics graphics, HtmlPainterInfo htmlPainterInfo)
		{
			// Returns whatever Predraw yields; nothing is drawn to the graphics here.
			HtmlPainter htmlPainter = new HtmlPainter(htmlPainterInfo);
			return htmlPainter.Predraw(graphics);
		}
	}
}
