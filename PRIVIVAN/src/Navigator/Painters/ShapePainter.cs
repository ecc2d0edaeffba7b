/*
 * Fills a thick line shape, optionally with an arrow head at each end and a drop shadow, using the
 * sizes and colors held in the ShapePainterInfo. Draw picks one of six path builders by Type. Each
 * builder adds one straight bar, or two bars that meet at a right angle, plus a triangle for each
 * end set to Arrow, all inside a 5-pixel margin of a Width by Height area. Draw then fills a stack
 * of shifted, rescaled copies of that path as the shadow before filling the path itself on top.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using PRIVIVAN.Navigator.Utils;

namespace PRIVIVAN.Navigator.Painters {
    /// <summary>
    ///   Clase ShapePainter, representa un pintor de formas.
    /// </summary>
    public class ShapePainter {
        #region Campos

        private ShapePainterInfo shapePainterInfo;

        #endregion Campos

        #region Propiedades

        /// <summary>
        ///   Gets or sets the shape painter info.
        /// </summary>
        /// <value>The shape painter info.</value>
        public ShapePainterInfo ShapePainterInfo {
            get { return shapePainterInfo; }
            set { shapePainterInfo = value; }
        }

        #endregion Propiedades

        #region Constructores

        /// <summary>
        ///   Initializes a new instance of the <see cref="ShapePainter"/> class.
        /// </summary>
        /// <param name="shapePainterInfo">The shape painter info.</param>
        public ShapePainter(ShapePainterInfo shapePainterInfo) {
            this.shapePainterInfo = shapePainterInfo;
        }

        #endregion Constructores

        #region Metodos Publicos

        /// <summary>
        /// Turns on antialiasing and high-quality pixel offset on the caller's Graphics and leaves
        /// them set after returning. If Type matches none of the six cases, the path stays empty
        /// and nothing visible is filled.
        /// </summary>
        public void Draw(Graphics graphics) {
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            GraphicsPath grPath = new GraphicsPath();

            switch (shapePainterInfo.Type) {
                case ShapeType.Horizontal:
                    GetHorizontalGraphPath(grPath);
                    break;

                case ShapeType.Vertical:
                    GetVerticalGraphPath(grPath);
                    break;

                case ShapeType.RightDown:
                    GetRightDownGraphPath(grPath);
                    break;

                case ShapeType.DownRight:
                    GetDownRightGraphPath(grPath);
                    break;

                case ShapeType.LeftDown:
                    GetLeftDownGraphPath(grPath);
                    break;

                case ShapeType.DownLeft:
                    GetDownLeftGraphPath(grPath);
                    break;
            }

            if (shapePainterInfo.Shadow) {
                Brush shadowBrush = new SolidBrush(shapePainterInfo.ShadowColor);
                GraphicsPath sPath = (GraphicsPath)grPath.Clone();
                Matrix matrix = new Matrix();
                // compressionX is two pixels as a fraction of Width: 0.02 for Width 100, so
                // scaling by 1 − 0.02 shrinks a 100-pixel span by 2 pixels.
                float compressionX = 2f / shapePainterInfo.Width;
                float compressionY = 2f / shapePainterInfo.Height;

                // Translate followed by Scale uses the default prepend order, so each point is
                // first scaled and then shifted. With Width 100 and ShadowOffset 3, x = 5 maps to
                // 5·0.98 + 4 = 8.9 and x = 95 maps to 97.1. This first layer is a slightly
                // shrunken copy moved right and down by ShadowOffset + 1.
                matrix.Translate(shapePainterInfo.ShadowOffset + 1, shapePainterInfo.ShadowOffset + 1);
                matrix.Scale(1 - compressionX, 1 - compressionY);
                sPath.Transform(matrix);
                graphics.FillPath(shadowBrush, sPath);

                // The second matrix, also in prepend order, shifts by −1 and then scales by 1 +
                // compression. It is applied again to the already moved copy on each pass, so the
                // layers spread outward: with Width 100, x = 8.9 becomes 8.058 and x = 97.1
                // becomes 98.022 after one pass.
                matrix.Reset();
                matrix.Scale(1 + compressionX, 1 + compressionY);
                matrix.Translate(-1, -1);

                // ShadowWeight is the number of extra layers; zero or a negative value leaves only
                // the first one. All layers use the same brush, so with a partly transparent
                // ShadowColor, areas covered by more layers come out darker.
                for (int i = 0; i < shapePainterInfo.ShadowWeight; i++) {
                    sPath.Transform(matrix);
                    graphics.FillPath(shadowBrush, sPath);
                }
            }

            // Filled last so the shape covers the shadow layers drawn beneath it.
            Brush brush = new SolidBrush(shapePainterInfo.Color);
            graphics.FillPath(brush, grPath);
        }

        #endregion Metodos Publicos

        #region Metodos Privados

        /// <summary>
        /// Arrow ends shorten the bar by 2·Weight, the length of an arrow head. Example with Weight
        /// 3, Width 100 and both ends Arrow: the bar spans x 11..89 and y 8..14. The left head has
        /// its tip at (5, 11) and its base on x = 11 from y 5 to 17. The right head has its tip at
        /// (95, 11). Height is not used.
        /// </summary>
        private void GetHorizontalGraphPath(GraphicsPath grPath) {
            // begin and end hold 2·Weight for each end set to Arrow and 0 otherwise, so a
            // non-arrow end lets the bar run to the 5-pixel margin.
            int begin = 0, end = 0;

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                begin += shapePainterInfo.Weight * 2;
            }
            if (shapePainterInfo.End == ShapeKind.Arrow) {
                end += shapePainterInfo.Weight * 2;
            }

            grPath.AddRectangle(new Rectangle(
                                             5 + begin,
                                             5 + shapePainterInfo.Weight,
                                             shapePainterInfo.Width - 10 - begin - end,
                                             shapePainterInfo.Weight * 2));

            // Each polygon repeats its first point at the end, closing a triangle 4·Weight tall
            // centered on the bar's middle line. The head therefore sticks out Weight beyond the
            // bar on each side and only touches the bar along its base.
            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                GraphicsPath gPathP1 = new GraphicsPath();
                Point pa1 = new Point(5, 5 + shapePainterInfo.Weight * 2);
                Point pa2 = new Point(5 + shapePainterInfo.Weight * 2, 5);
                Point pa3 = new Point(5 + shapePainterInfo.Weight * 2, 5 + shapePainterInfo.Weight * 4);
                Point pa4 = new Point(5, 5 + shapePainterInfo.Weight * 2);
                Point[] pp1 = { pa1, pa2, pa3, pa4 };
                gPathP1.AddPolygon(pp1);
                grPath.AddPath(gPathP1, false);
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                GraphicsPath gPathP3 = new GraphicsPath();
                Point pb1 = new Point(shapePainterInfo.Width - 5, 5 + shapePainterInfo.Weight * 2);
                Point pb2 = new Point(shapePainterInfo.Width - shapePainterInfo.Weight * 2 - 5, 5);
                Point pb3 = new Point(shapePainterInfo.Width - shapePainterInfo.Weight * 2 - 5, 5 + shapePainterInfo.Weight * 4);
                Point pb4 = new Point(shapePainterInfo.Width - 5, 5 + shapePainterInfo.Weight * 2);
                Point[] pp3 = { pb1, pb2, pb3, pb4 };
                gPathP3.AddPolygon(pp3);
                grPath.AddPath(gPathP3, false);
            }
        }

        /// <summary>
        /// The horizontal layout with the axes swapped: the bar spans x 5+Weight..5+3·Weight and
        /// runs down from 5+begin to Height−5−end. The heads point up with tip (5+2·Weight, 5) and
        /// down with tip (5+2·Weight, Height−5). Width is not used.
        /// </summary>
        private void GetVerticalGraphPath(GraphicsPath grPath) {
            int begin = 0, end = 0;

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                begin += shapePainterInfo.Weight * 2;
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                end += shapePainterInfo.Weight * 2;
            }

            grPath.AddRectangle(new Rectangle(
                                             5 + shapePainterInfo.Weight,
                                             5 + begin,
                                             shapePainterInfo.Weight * 2,
                                             shapePainterInfo.Height - 10 - begin - end));

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                GraphicsPath gPathP1 = new GraphicsPath();

                Point pa1 = new Point(5 + shapePainterInfo.Weight * 2, 5);
                Point pa2 = new Point(5, shapePainterInfo.Weight * 2 + 5);
                Point pa3 = new Point(5 + shapePainterInfo.Weight * 4, shapePainterInfo.Weight * 2 + 5);
                Point pa4 = new Point(5 + shapePainterInfo.Weight * 2, 5);
                Point[] pp1 = { pa1, pa2, pa3, pa4 };

                gPathP1.AddPolygon(pp1);
                grPath.AddPath(gPathP1, false);
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                GraphicsPath gPathP3 = new GraphicsPath();

                Point pb1 = new Point(5 + shapePainterInfo.Weight * 2, shapePainterInfo.Height - 5);
                Point pb2 = new Point(5, shapePainterInfo.Height - shapePainterInfo.Weight * 2 - 5);
                Point pb3 = new Point(5 + shapePainterInfo.Weight * 4, shapePainterInfo.Height - shapePainterInfo.Weight * 2 - 5);
                Point pb4 = new Point(5 + shapePainterInfo.Weight * 2, shapePainterInfo.Height - 5);
                Point[] pp3 = { pb1, pb2, pb3, pb4 };

                gPathP3.AddPolygon(pp3);
                grPath.AddPath(gPathP3, false);
            }
        }

        /// <summary>
        /// Builds a bar that runs right along the top and turns down at the right. begin shortens
        /// only the horizontal bar and end only the vertical one. The vertical bar starts at y =
        /// 5+3·Weight, just below the horizontal one, so the two touch but do not overlap; under
        /// the path's default alternate fill mode, an overlap would be left unfilled. With Weight
        /// 3, Width 100, Height 60 and both ends Arrow: horizontal x 11..92, y 8..14; vertical x
        /// 86..92, y 14..49; a left-pointing head at (5, 11); and a down-pointing head with tip
        /// (89, 55) and base on y = 49 from x 83 to 95.
        /// </summary>
        private void GetRightDownGraphPath(GraphicsPath grPath) {
            int begin = 0, end = 0;

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                begin += shapePainterInfo.Weight * 2;
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                end += shapePainterInfo.Weight * 2;
            }

            grPath.AddRectangle(new Rectangle(
                                             5 + begin,
                                             5 + shapePainterInfo.Weight,
                                             shapePainterInfo.Width - 10 - begin - shapePainterInfo.Weight,
                                             shapePainterInfo.Weight * 2));
            grPath.AddRectangle(new Rectangle(
                                             shapePainterInfo.Width - 5 - shapePainterInfo.Weight * 3,
                                             5 + shapePainterInfo.Weight * 3,
                                             shapePainterInfo.Weight * 2,
                                             shapePainterInfo.Height - 10 - end - shapePainterInfo.Weight * 3));

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                GraphicsPath gPathP1 = new GraphicsPath();

                Point pa1 = new Point(5, 5 + shapePainterInfo.Weight * 2);
                Point pa2 = new Point(5 + shapePainterInfo.Weight * 2, 5);
                Point pa3 = new Point(5 + shapePainterInfo.Weight * 2, 5 + shapePainterInfo.Weight * 4);
                Point pa4 = new Point(5, 5 + shapePainterInfo.Weight * 2);
                Point[] pp1 = { pa1, pa2, pa3, pa4 };

                gPathP1.AddPolygon(pp1);
                grPath.AddPath(gPathP1, false);
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                GraphicsPath gPathP3 = new GraphicsPath();

                Point pb1 = new Point(shapePainterInfo.Width - 5 - shapePainterInfo.Weight * 2, shapePainterInfo.Height - 5);
                Point pb2 = new Point(shapePainterInfo.Width - 5, shapePainterInfo.Height - shapePainterInfo.Weight * 2 - 5);
                Point pb3 = new Point(shapePainterInfo.Width - 5 - shapePainterInfo.Weight * 4, shapePainterInfo.Height - shapePainterInfo.Weight * 2 - 5);
                Point pb4 = new Point(shapePainterInfo.Width - 5 - shapePainterInfo.Weight * 2, shapePainterInfo.Height - 5);
                Point[] pp3 = { pb1, pb2, pb3, pb4 };

                gPathP3.AddPolygon(pp3);
                grPath.AddPath(gPathP3, false);
            }
        }

        /// <summary>
        /// Builds a bar that runs down along the left and turns right at the bottom. The vertical
        /// bar reaches y = Height−5−Weight, the bottom edge of the horizontal bar, which starts at
        /// x = 5+3·Weight beside it. begin shortens only the vertical bar and end only the
        /// horizontal one. With Weight 3, Width 100, Height 60 and both ends Arrow: vertical x
        /// 8..14, y 11..52; horizontal x 14..89, y 46..52; an up-pointing head with tip (11, 5);
        /// and a right-pointing head with tip (95, 49) and base on x = 89.
        /// </summary>
        private void GetDownRightGraphPath(GraphicsPath grPath) {
            int begin = 0, end = 0;

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                begin += shapePainterInfo.Weight * 2;
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                end += shapePainterInfo.Weight * 2;
            }

            grPath.AddRectangle(new Rectangle(
                                             5 + shapePainterInfo.Weight,
                                             5 + begin,
                                             shapePainterInfo.Weight * 2,
                                             shapePainterInfo.Height - 10 - begin - shapePainterInfo.Weight));
            grPath.AddRectangle(new Rectangle(
                                             5 + shapePainterInfo.Weight * 3,
                                             shapePainterInfo.Height - 5 - shapePainterInfo.Weight * 3,
                                             shapePainterInfo.Width - 10 - end - shapePainterInfo.Weight * 3,
                                             shapePainterInfo.Weight * 2));

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                GraphicsPath gPathP1 = new GraphicsPath();

                Point pa1 = new Point(5 + shapePainterInfo.Weight * 2, 5);
                Point pa2 = new Point(5, shapePainterInfo.Weight * 2 + 5);
                Point pa3 = new Point(5 + shapePainterInfo.Weight * 4, shapePainterInfo.Weight * 2 + 5);
                Point pa4 = new Point(5 + shapePainterInfo.Weight * 2, 5);
                Point[] pp1 = { pa1, pa2, pa3, pa4 };

                gPathP1.AddPolygon(pp1);
                grPath.AddPath(gPathP1, false);
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                GraphicsPath gPathP3 = new GraphicsPath();

                Point pb1 = new Point(shapePainterInfo.Width - 5, shapePainterInfo.Height - 5 - shapePainterInfo.Weight * 2);
                Point pb2 = new Point(shapePainterInfo.Width - shapePainterInfo.Weight * 2 - 5, shapePainterInfo.Height - 5);
                Point pb3 = new Point(shapePainterInfo.Width - shapePainterInfo.Weight * 2 - 5, shapePainterInfo.Height - 5 - shapePainterInfo.Weight * 4);
                Point pb4 = new Point(shapePainterInfo.Width - 5, shapePainterInfo.Height - 5 - shapePainterInfo.Weight * 2);
                Point[] pp3 = { pb1, pb2, pb3, pb4 };

                gPathP3.AddPolygon(pp3);
                grPath.AddPath(gPathP3, false);
            }
        }

        /// <summary>
        /// Builds a bar that starts at the top right, runs left and turns down on the left side.
        /// The begin head sits at the right end and points right, and begin shortens the horizontal
        /// bar at that end. The horizontal bar starts at x = 5+Weight, flush with the vertical
        /// bar's left edge, and the vertical bar starts just below it. With Weight 3, Width 100,
        /// Height 60 and both ends Arrow: horizontal x 8..89, y 8..14; vertical x 8..14, y 14..49;
        /// heads with tips (95, 11) and (11, 55).
        /// </summary>
        private void GetLeftDownGraphPath(GraphicsPath grPath) {
            int begin = 0, end = 0;

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                begin += shapePainterInfo.Weight * 2;
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                end += shapePainterInfo.Weight * 2;
            }

            grPath.AddRectangle(new Rectangle(
                                             5 + shapePainterInfo.Weight,
                                             5 + shapePainterInfo.Weight,
                                             shapePainterInfo.Width - 10 - begin - shapePainterInfo.Weight,
                                             shapePainterInfo.Weight * 2));
            grPath.AddRectangle(new Rectangle(
                                             5 + shapePainterInfo.Weight,
                                             5 + shapePainterInfo.Weight * 3,
                                             shapePainterInfo.Weight * 2,
                                             shapePainterInfo.Height - 10 - end - shapePainterInfo.Weight * 3));

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                GraphicsPath gPathP1 = new GraphicsPath();

                Point pa1 = new Point(shapePainterInfo.Width - 5, 5 + shapePainterInfo.Weight * 2);
                Point pa2 = new Point(shapePainterInfo.Width - shapePainterInfo.Weight * 2 - 5, 5);
                Point pa3 = new Point(shapePainterInfo.Width - shapePainterInfo.Weight * 2 - 5, 5 + shapePainterInfo.Weight * 4);
                Point pa4 = new Point(shapePainterInfo.Width - 5, 5 + shapePainterInfo.Weight * 2);
                Point[] pp1 = { pa1, pa2, pa3, pa4 };

                gPathP1.AddPolygon(pp1);
                grPath.AddPath(gPathP1, false);
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                GraphicsPath gPathP3 = new GraphicsPath();

                Point pb1 = new Point(5 + shapePainterInfo.Weight * 2, shapePainterInfo.Height - 5);
                Point pb2 = new Point(5, shapePainterInfo.Height - shapePainterInfo.Weight * 2 - 5);
                Point pb3 = new Point(5 + shapePainterInfo.Weight * 4, shapePainterInfo.Height - shapePainterInfo.Weight * 2 - 5);
                Point pb4 = new Point(5 + shapePainterInfo.Weight * 2, shapePainterInfo.Height - 5);
                Point[] pp3 = { pb1, pb2, pb3, pb4 };

                gPathP3.AddPolygon(pp3);
                grPath.AddPath(gPathP3, false);
            }
        }

        /// <summary>
        /// Builds a bar that runs down along the right side and turns left at the bottom. The
        /// vertical bar ends at y = Height−5−3·Weight, the top of the horizontal bar, which reaches
        /// right to x = Width−5−Weight under it. end shortens the horizontal bar at its left end,
        /// where a left-pointing head sits. With Weight 3, Width 100, Height 60 and both ends
        /// Arrow: vertical x 86..92, y 11..46; horizontal x 11..92, y 46..52; heads with tips (89,
        /// 5) and (5, 49).
        /// </summary>
        private void GetDownLeftGraphPath(GraphicsPath grPath) {
            int begin = 0, end = 0;

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                begin += shapePainterInfo.Weight * 2;
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                end += shapePainterInfo.Weight * 2;
            }

            grPath.AddRectangle(new Rectangle(
                                             shapePainterInfo.Width - 5 - shapePainterInfo.Weight * 3,
                                             5 + begin,
                                             shapePainterInfo.Weight * 2,
                                             shapePainterInfo.Height - 10 - begin - shapePainterInfo.Weight * 3));
            grPath.AddRectangle(new Rectangle(
                                             5 + end,
                                             shapePainterInfo.Height - 5 - shapePainterInfo.Weight * 3,
                                             shapePainterInfo.Width - 10 - end - shapePainterInfo.Weight,
                                             shapePainterInfo.Weight * 2));

            if (shapePainterInfo.Begin == ShapeKind.Arrow) {
                GraphicsPath gPathP1 = new GraphicsPath();

                Point pa1 = new Point(shapePainterInfo.Width - 5 - shapePainterInfo.Weight * 2, 5);
                Point pa2 = new Point(shapePainterInfo.Width - 5, shapePainterInfo.Weight * 2 + 5);
                Point pa3 = new Point(shapePainterInfo.Width - 5 - shapePainterInfo.Weight * 4, shapePainterInfo.Weight * 2 + 5);
                Point pa4 = new Point(shapePainterInfo.Width - 5 - shapePainterInfo.Weight * 2, 5);
                Point[] pp1 = { pa1, pa2, pa3, pa4 };

                gPathP1.AddPolygon(pp1);
                grPath.AddPath(gPathP1, false);
            }

            if (shapePainterInfo.End == ShapeKind.Arrow) {
                GraphicsPath gPathP3 = new GraphicsPath();

                Point pb1 = new Point(5, shapePainterInfo.Height - 5 - shapePainterInfo.Weight * 2);
                Point pb2 = new Point(5 + shapePainterInfo.Weight * 2, shapePainterInfo.Height - 5);
                Point pb3 = new Point(5 + shapePainterInfo.Weight * 2, shapePainterInfo.Height - 5 - shapePainterInfo.Weight * 4);
                Point pb4 = new Point(5, shapePainterInfo.Height - 5 - shapePainterInfo.Weight * 2);
                Point[] pp3 = { pb1, pb2, pb3, pb4 };

                gPathP3.AddPolygon(pp3);
                grPath.AddPath(gPathP3, false);
            }
        }

        #endregion Metodos Privados
    }
}
