/*
 * Implements every BasePainter operation by building a new dedicated painter (background, button,
 * shape or HTML) from the info object passed in and drawing with it. No state is kept between
 * calls, so each call depends only on its arguments.
 */
using System.Drawing;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Painters
{
    public class StandardPainter : BasePainter
    {
        public override void DrawBackground(Graphics graphics, BackgroundPainterInfo backgroundPainterInfo)
        {
            BackgroundPainter backgroundPainter = new BackgroundPainter(backgroundPainterInfo);
            backgroundPainter.Draw(graphics);
        }

        public override void DrawButton(Graphics graphics, ButtonPainterInfo buttonPainterInfo)
        {
            ButtonPainter buttonPainter = new ButtonPainter(buttonPainterInfo);
            buttonPainter.Draw(graphics);
        }

        public override void DrawShape(Graphics graphics, ShapePainterInfo shapePainterInfo)
        {
            ShapePainter shapePainter = new ShapePainter(shapePainterInfo);
            shapePainter.Draw(graphics);
        }

        public override void DrawHtml(Graphics graphics, HtmlPainterInfo htmlPainterInfo)
        {
            HtmlPainter htmlPainter = new HtmlPainter(htmlPainterInfo);
            htmlPainter.Draw(graphics);
        }

        /// <summary>
        /// Measuring runs HtmlPainter.Predraw on a separate HtmlPainter instance and returns its
        /// float result; it does not reuse the instance that DrawHtml creates.
        /// </summary>
        public override float MeasureHtml(Graphics graphics, HtmlPainterInfo htmlPainterInfo)
        {
            HtmlPainter htmlPainter = new HtmlPainter(htmlPainterInfo);
            return htmlPainter.Predraw(graphics);
        }
    }
}
