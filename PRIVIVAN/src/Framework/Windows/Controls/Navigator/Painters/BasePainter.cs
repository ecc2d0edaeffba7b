/*
 * Base painter component: each Draw method does nothing and MeasureHtml returns 0, so a subclass
 * overrides only the parts it renders. NavigatorShape calls DrawShape on it when its Painter is
 * set.
 */
using System.ComponentModel;
using System.Drawing;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Painters
{
    [ToolboxItem(false)]
    public partial class BasePainter : Component
    {
        public BasePainter()
            : base()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adding itself to the container lets the painter be disposed together with that
        /// container.
        /// </summary>
        public BasePainter(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        public virtual void DrawBackground(Graphics graphics, BackgroundPainterInfo backgroundPainterInfo)
        {
        }

        public virtual void DrawButton(Graphics graphics, ButtonPainterInfo buttonPainterInfo)
        {
        }

        public virtual void DrawShape(Graphics graphics, ShapePainterInfo shapePainterInfo)
        {
        }

        public virtual void DrawHtml(Graphics graphics, HtmlPainterInfo htmlPainterInfo)
        {
        }

        /// <summary>
        /// The default of 0 means no HTML height is measured unless a subclass overrides this.
        /// </summary>
        public virtual float MeasureHtml(Graphics graphics, HtmlPainterInfo htmlPainterInfo)
        {
            return 0;
        }
    }
}
