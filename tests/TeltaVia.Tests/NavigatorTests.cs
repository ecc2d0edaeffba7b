/*
 * Paints the workflow bar's button and shape onto bitmaps and checks the result by counting dark
 * pixels. The button is drawn twice on the same canvas, once with an empty title and once with a
 * title, and the title must add dark pixels. The shape test compares two pixel columns to check
 * that the arrow head is taller than the line.
 */
using System.Drawing;
using PRIVIVAN.Navigator.Controls;
using PRIVIVAN.Navigator.Utils;
using Xunit;

namespace TeltaVia.Tests
{
    /// <summary>
    /// The workflow bar's controls, set up as MainForm sets them up, paint their title and arrow.
    /// </summary>
    public class NavigatorTests
    {
        /// <summary>
        /// Counts pixels that are not fully transparent and have every channel below 128. A canvas
        /// cleared to Transparent therefore counts as zero, and the light Gainsboro and Snow
        /// background does not count.
        /// </summary>
        static int CountDark(Bitmap bitmap)
        {
            int dark = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    if (c.A > 0 && c.R < 128 && c.G < 128 && c.B < 128) dark++;
                }
            return dark;
        }

        [Fact]
        public void ButtonDrawsItsTitleAndShapeDrawsItsArrow()
        {
            using (NavigatorButton button = new NavigatorButton())
            using (Bitmap bitmap = new Bitmap(100, 40))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                button.Size = new Size(100, 40);
                button.BackgroundPainterInfo.BlendFactor = BlendFactor.A100R100G100B100;
                button.BackgroundPainterInfo.Color1 = Color.Gainsboro;
                button.BackgroundPainterInfo.Color2 = Color.Snow;
                button.BackgroundPainterInfo.Margin = 3;
                button.BackgroundPainterInfo.Rounding = 5;
                button.ButtonPainterInfo.TitleColor = Color.Black;
                button.ButtonPainterInfo.TitleAlignment = ContentAlignment.MiddleCenter;
                // An empty title gives a baseline of the dark pixels that the background alone
                // produces.
                button.ButtonPainterInfo.Title = "";
                button.DrawLayerObject(g);
                int withoutTitle = CountDark(bitmap);
                button.ButtonPainterInfo.Title = "Vos échanges";
                // Clearing the canvas keeps the first drawing out of the second count.
                g.Clear(Color.Transparent);
                button.DrawLayerObject(g);
                // Requiring more than 20 extra pixels makes sure real glyphs were painted, not
                // just a few stray pixels.
                Assert.True(CountDark(bitmap) > withoutTitle + 20);
            }

            using (NavigatorShape shape = new NavigatorShape())
            using (Bitmap bitmap = new Bitmap(30, 32))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                shape.Size = new Size(30, 32);
                shape.ShapePainterInfo.Begin = ShapeKind.LineStart;
                shape.ShapePainterInfo.End = ShapeKind.ArrowEnd;
                shape.ShapePainterInfo.Type = ShapeType.Plain;
                shape.ShapePainterInfo.Color = Color.DimGray;
                shape.ShapePainterInfo.Weight = 5;
                shape.DrawLayerObject(g);
                // The arrow head is wider than the line: the right part has more dark rows.
                int lineRows = 0, headRows = 0;
                // Columns 8 and 17 are sampled from top to bottom. A pixel counts when it is
                // visible and its red is below 128; DimGray passes this test.
                for (int y = 0; y < 32; y++)
                {
                    if (bitmap.GetPixel(8, y).A > 0 && bitmap.GetPixel(8, y).R < 128) lineRows++;
                    if (bitmap.GetPixel(17, y).A > 0 && bitmap.GetPixel(17, y).R < 128) headRows++;
                }
                // With no line rows at all, the next comparison could pass on a head alone, so the
                // line must be drawn too.
                Assert.True(lineRows > 0);
                Assert.True(headRows > lineRows);
            }
        }
    }
}
