/*
 * Draws a rounded rectangle inset by Margin with corner radius Rounding, filled with a two-colour
 * linear gradient and optionally outlined and shadowed, all sized from one BackgroundPainterInfo.
 * Draw builds the outline path once, paints the shadow layers beneath it, then fills and strokes
 * that same path. Width and Height on the info must be set before drawing, as NavigatorBackground
 * does.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using PRIVIVAN.Navigator.Utils;

namespace PRIVIVAN.Navigator.Painters
{
    public class BackgroundPainter
    {
        private BackgroundPainterInfo backgroundPainterInfo;
        public BackgroundPainterInfo BackgroundPainterInfo
        {
            get { return backgroundPainterInfo; }
            set { backgroundPainterInfo = value; }
        }

        public BackgroundPainter(BackgroundPainterInfo backgroundPainterInfo)
        {
            this.backgroundPainterInfo = backgroundPainterInfo;
        }

        /// <summary>
        /// Does nothing while Enable is false. Antialiasing and high-quality pixel offset are
        /// switched on for the passed Graphics and stay on for later drawing.
        /// </summary>
        public void Draw(Graphics graphics)
        {
            if (backgroundPainterInfo.Enable)
            {
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // The path runs clockwise from the top-left corner, with arcs alternating with
                // straight edges; e.g. Width 100, Height 40, Margin 2 and Rounding 5 give a
                // top-left arc in the box (2,2,10,10), a top edge from x 7 to 93 at y 2, and a
                // right edge at x 98 from y 7 to 33.
                GraphicsPath path = new GraphicsPath();
                path.AddArc(backgroundPainterInfo.Margin, backgroundPainterInfo.Margin, backgroundPainterInfo.Rounding * 2, backgroundPainterInfo.Rounding * 2, 180, 90);
                path.AddLine(backgroundPainterInfo.Margin + backgroundPainterInfo.Rounding, backgroundPainterInfo.Margin, backgroundPainterInfo.Width - backgroundPainterInfo.Rounding - backgroundPainterInfo.Margin, backgroundPainterInfo.Margin);
                path.AddArc(backgroundPainterInfo.Width - backgroundPainterInfo.Rounding * 2 - backgroundPainterInfo.Margin, backgroundPainterInfo.Margin, backgroundPainterInfo.Rounding * 2, backgroundPainterInfo.Rounding * 2, 270, 90);
                path.AddLine(backgroundPainterInfo.Width - backgroundPainterInfo.Margin, backgroundPainterInfo.Rounding + backgroundPainterInfo.Margin, backgroundPainterInfo.Width - backgroundPainterInfo.Margin, backgroundPainterInfo.Height - backgroundPainterInfo.Rounding - backgroundPainterInfo.Margin);
                path.AddArc(backgroundPainterInfo.Width - backgroundPainterInfo.Rounding * 2 - backgroundPainterInfo.Margin, backgroundPainterInfo.Height - backgroundPainterInfo.Rounding * 2 - backgroundPainterInfo.Margin, backgroundPainterInfo.Rounding * 2, backgroundPainterInfo.Rounding * 2, 0, 90);
                path.AddLine(backgroundPainterInfo.Width - backgroundPainterInfo.Rounding - backgroundPainterInfo.Margin, backgroundPainterInfo.Height - backgroundPainterInfo.Margin, backgroundPainterInfo.Rounding + backgroundPainterInfo.Margin, backgroundPainterInfo.Height - backgroundPainterInfo.Margin);
                path.AddArc(backgroundPainterInfo.Margin, backgroundPainterInfo.Height - backgroundPainterInfo.Rounding * 2 - backgroundPainterInfo.Margin, backgroundPainterInfo.Rounding * 2, backgroundPainterInfo.Rounding * 2, 90, 90);
                path.AddLine(backgroundPainterInfo.Margin, backgroundPainterInfo.Height - backgroundPainterInfo.Rounding - backgroundPainterInfo.Margin, backgroundPainterInfo.Margin, backgroundPainterInfo.Rounding + backgroundPainterInfo.Margin);
                // The shadow is painted before the fill, so the body is drawn over it.
                if (backgroundPainterInfo.Shadow)
                {
                    using (Brush brush = new SolidBrush(backgroundPainterInfo.ShadowColor))
                    {
                        using (GraphicsPath brushPath = (GraphicsPath)path.Clone())
                        {
                            using (Matrix matrix = new Matrix())
                            {
                                // The first copy is shrunk so it spans about two pixels less on
                                // each axis, then moved by ShadowOffset+1; with Width 100 the
                                // scale is 0.98, so x 98 maps to 96.04 plus the offset.
                                float divWidth = 2f / backgroundPainterInfo.Width;
                                float divHeight = 2f / backgroundPainterInfo.Height;
                                matrix.Translate(backgroundPainterInfo.ShadowOffset + 1, backgroundPainterInfo.ShadowOffset + 1);
                                matrix.Scale(1 - divWidth, 1 - divHeight);
                                brushPath.Transform(matrix);
                                graphics.FillPath(brush, brushPath);
                                // Each loop pass shifts the copy by -1 on both axes and then
                                // enlarges it by 1+2/Width and 1+2/Height. Because the transform
                                // acts on the already moved path, the layers grow cumulatively,
                                // and repeated fills with the same brush deepen a translucent
                                // ShadowColor where they overlap. A ShadowWeight of zero or less
                                // leaves only the first copy.
                                matrix.Reset();
                                matrix.Scale(1 + divWidth, 1 + divHeight);
                                matrix.Translate(-1, -1);
                                for (int i = 0; i < backgroundPainterInfo.ShadowWeight; i++)
                                {
                                    brushPath.Transform(matrix);
                                    graphics.FillPath(brush, brushPath);
                                }
                            }
                        }
                    }
                }
                using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(new RectangleF(backgroundPainterInfo.Margin, backgroundPainterInfo.Margin, backgroundPainterInfo.Width - backgroundPainterInfo.Margin * 2, backgroundPainterInfo.Height - backgroundPainterInfo.Margin * 2), backgroundPainterInfo.Color1, backgroundPainterInfo.Color2, backgroundPainterInfo.GradientDirection))
                {
                    using (Pen pen = new Pen(backgroundPainterInfo.BorderColor, backgroundPainterInfo.BorderSize))
                    {
                        // Blend factors give the share of Color2 at each position along the
                        // gradient. Aqua peaks at Color2 in the middle and returns to Color1 at
                        // both ends, while XP has the same peak but already reaches 0.6 at 10% and
                        // 90%. Any other BlendFactor keeps the plain linear gradient.
                        float[] factor1 = new float[] { 0.0f, 0.5f, 1.0f, 0.5f, 0.0f };
                        float[] position1 = new float[] { 0.0f, 0.2f, 0.5f, 0.8f, 1.0f };
                        float[] factor2 = new float[] { 0.0f, 0.6f, 1.0f, 0.6f, 0.0f };
                        float[] position2 = new float[] { 0.0f, 0.1f, 0.5f, 0.9f, 1.0f };
                        Blend blend = new Blend();
                        if (backgroundPainterInfo.BlendFactor == BlendFactor.Aqua)
                        {
                            blend.Factors = factor1;
                            blend.Positions = position1;
                            linearGradientBrush.Blend = blend;
                        }
                        if (backgroundPainterInfo.BlendFactor == BlendFactor.XP)
                        {
                            blend.Factors = factor2;
                            blend.Positions = position2;
                            linearGradientBrush.Blend = blend;
                        }
                        graphics.FillPath(linearGradientBrush, path);
                        // The border is stroked after the fill so it sits on top, and it is
                        // skipped for a BorderSize of zero or less.
                        if (backgroundPainterInfo.BorderSize > 0)
                        {
                            graphics.DrawPath(pen, path);
                        }
                    }
                }
            }
        }
    }
}
