/*
 * Adds a mouse-hover highlight to a WinForms control that draws its content through DrawHover.
 * StartEventHandler hooks MouseEnter and MouseLeave on the control and on every descendant it has
 * at that moment. Those handlers set the shared hover flag and invalidate the owning control. The
 * owner's painting code then passes its bitmap to DrawHover. While hovered and enabled, DrawHover
 * draws the bitmap recolored by HoverLuminosity over HoverBackgroundColor; otherwise it draws the
 * bitmap unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace PRIVIVAN.Navigator.Effects {
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show these settings as nested entries under
    /// the owning property.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class HoverEffect {
        #region Campos

        private bool enable;
        private int hoverLuminosity;
        private Color hoverBackgroundColor;
        private bool hover;
        private Control control;

        #endregion Campos

        #region Propiedades

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Enable {
            get { return enable; }
            set { enable = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Hover {
            get { return hover; }
        }

        /// <summary>
        /// Clamped to 1..200, so setting 0 stores 1 and setting 250 stores 200. Values up to 100
        /// darken the image and values above 100 brighten it, as DrawHover shows.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int HoverLuminosity {
            get { return hoverLuminosity; }
            set {
                hoverLuminosity = value;

                if (hoverLuminosity < 1) {
                    hoverLuminosity = 1;
                }
                if (hoverLuminosity > 200) {
                    hoverLuminosity = 200;
                }
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color HoverBackgroundColor {
            get { return hoverBackgroundColor; }
            set { hoverBackgroundColor = value; }
        }

        #endregion Propiedades

        #region Constructores

        public HoverEffect(Control control) {
            enable = false;
            hover = false;
            this.control = control;
            hoverLuminosity = 80;
            hoverBackgroundColor = Color.Transparent;
        }

        #endregion Constructores

        #region Metodos Privados

        /// <summary>
        /// Recurses through the whole child tree so that pointing at any child also raises the
        /// hover. Only children that exist at the time of the call are hooked.
        /// </summary>
        private void AddEventHandler(Control control) {
            control.MouseEnter += new EventHandler(control_MouseEnter);
            control.MouseLeave += new EventHandler(control_MouseLeave);

            foreach (Control control1 in control.Controls) {
                AddEventHandler(control1);
            }
        }

        /// <summary>
        /// Invalidates the owning control rather than the sender, so the repaint runs where
        /// DrawHover is called even when the event came from a child.
        /// </summary>
        private void control_MouseLeave(object sender, EventArgs e) {
            if (enable) {
                hover = false;
                control.Invalidate();
            }
        }

        private void control_MouseEnter(object sender, EventArgs e) {
            if (enable) {
                hover = true;
                control.Invalidate();
            }
        }

        #endregion Metodos Privados

        #region Metodos Publicos

        public void StartEventHandler() {
            AddEventHandler(control);
        }

        /// <summary>
        /// Luminosity L sets the color matrix. For L ≤ 100, each of R, G and B is scaled by L/100:
        /// 80 gives 0.8, and the pixel (200,100,50) becomes (160,80,40). For L &gt; 100, each
        /// channel is kept and (L/100 − 1) of the other two is added: 150 turns (200,100,50) into
        /// (275,225,200), which clips to (255,225,200). Alpha passes through unchanged.
        /// </summary>
        public void DrawHover(Graphics graphics, Bitmap bitmap) {
            if (hover && enable) {
                using (ImageAttributes att = new ImageAttributes()) {
                    using (SolidBrush brush = new SolidBrush(hoverBackgroundColor)) {
                        float msc1 = 0.5f, msc2 = 0.0f;

                        if (hoverLuminosity > 100) {
                            msc1 = 1;
                            msc2 = (float)(hoverLuminosity) / 100 - 1;
                        }
                        else {
                            msc1 = (float)(hoverLuminosity) / 100;
                        }

                        ColorMatrix matrix = new ColorMatrix();
                        matrix.Matrix00 = msc1; matrix.Matrix01 = msc2; matrix.Matrix02 = msc2; matrix.Matrix03 = 0.0f; matrix.Matrix04 = 0.0f;
                        matrix.Matrix10 = msc2; matrix.Matrix11 = msc1; matrix.Matrix12 = msc2; matrix.Matrix13 = 0.0f; matrix.Matrix14 = 0.0f;
                        matrix.Matrix20 = msc2; matrix.Matrix21 = msc2; matrix.Matrix22 = msc1; matrix.Matrix23 = 0.0f; matrix.Matrix24 = 0.0f;
                        matrix.Matrix30 = 0.0f; matrix.Matrix31 = 0.0f; matrix.Matrix32 = 0.0f; matrix.Matrix33 = 1.0f; matrix.Matrix34 = 0.0f;
                        matrix.Matrix40 = 0.0f; matrix.Matrix41 = 0.0f; matrix.Matrix42 = 0.0f; matrix.Matrix43 = 0.0f; matrix.Matrix44 = 1.0f;
                        att.SetColorMatrix(matrix);

                        // The background is filled first, so it shows only through the transparent
                        // or semi-transparent pixels of the bitmap. With the default
                        // Color.Transparent, this fill leaves nothing visible.
                        graphics.FillRectangle(brush, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                        graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, att);
                    }
                }
            }
            else {
                graphics.DrawImage(bitmap, 0, 0);
            }
        }

        #endregion Metodos Publicos
    }
}
