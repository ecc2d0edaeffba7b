/*
 * A user control that draws one shape through an optional painter and layers hover, focus,
 * move/resize and bring-to-front effects over it. How it paints depends on whether its parent
 * implements ILayerable. With such a parent, the window gets the transparent extended style,
 * OnPaint and OnPaintBackground draw nothing, and every invalidation is passed on to the parent's
 * area under the control, so drawing happens only through DrawLayerObject. With any other parent,
 * OnPaint draws the control itself with double buffering. The effects are created in the
 * constructor but only start handling events in OnLoad.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using PRIVIVAN.Framework.Windows.Controls.Navigator.Effects;
using PRIVIVAN.Framework.Windows.Controls.Navigator.Painters;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator
{
    public partial class NavigatorShape : UserControl, ILayerable
    {
        #region Fields

        /// <summary>
        /// Optional; when it is null, DrawControl falls back to a ShapePainter built from
        /// shapePainterInfo.
        /// </summary>
        private BasePainter painter;

        /// <summary>
        /// Shared shape settings whose Width and Height are overwritten with the client size on
        /// every DrawControl call.
        /// </summary>
        private ShapePainterInfo shapePainterInfo;

        /// <summary>
        /// Each effect is built with this control as its owner and only starts reacting once OnLoad
        /// calls StartEventHandler.
        /// </summary>
        private HoverEffect hoverEffect;
        private FocusEffect focusEffect;
        private MoveResizeEffect moveResizeEffect;
        private BringToFrontEffect bringToFrontEffect;
        
        #endregion Fields

        #region Properties

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public BasePainter Painter
        {
            get { return painter; }
            set
            {
                painter = value;
                // Repaints at once, so the new painter is used on the next draw.
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HoverEffect HoverEffect
        {
            get { return hoverEffect; }
            set { hoverEffect = value; }
        }
        
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FocusEffect FocusEffect
        {
            get { return focusEffect; }
            set { focusEffect = value; }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MoveResizeEffect MoveResizeEffect
        {
            get { return moveResizeEffect; }
            set { moveResizeEffect = value; }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BringToFrontEffect BringToFrontEffect
        {
            get { return bringToFrontEffect; }
            set { bringToFrontEffect = value; }
        }
        
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ShapePainterInfo ShapePainterInfo
        {
            get { return shapePainterInfo; }
            set { shapePainterInfo = value; }
        }
        
        #endregion Properties

        #region Constructor


        public NavigatorShape()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            shapePainterInfo = new ShapePainterInfo(this);
            hoverEffect = new HoverEffect(this);
            // Semi-transparent grey: alpha 100 out of 255.
            hoverEffect.HoverBackgroundColor = Color.FromArgb(100, 150,150,150);
            focusEffect = new FocusEffect(this);
            moveResizeEffect = new MoveResizeEffect(this);
            bringToFrontEffect = new BringToFrontEffect(this);
        }

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// The parent is only known here, so double buffering is switched off for a layered parent
        /// and on otherwise before the effects start listening.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (this.Parent is ILayerable)
            {
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            }
            else
            {
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            }

            hoverEffect.StartEventHandler();
            focusEffect.StartEventHandler();
            moveResizeEffect.StartEventHandler();
            bringToFrontEffect.StartEventHandler();

            base.OnLoad(e);
        }

        /// <summary>
        /// For a layered parent, invalidates the parent's rectangle at this control's Location, one
        /// pixel larger to the right and bottom; a 150x43 control at (10,20) invalidates
        /// (10,20,151,44).
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            if (this.Parent is ILayerable)
            {
                this.Parent.Invalidate(new Rectangle(Location, new Size(Size.Width + 1, Size.Height + 1)));
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Recreating the handle makes CreateParams run again, so the transparent style is
            // added or dropped to match the new parent.
            RecreateHandle();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (this.Parent is ILayerable)
                {
                    // 0x20 is WS_EX_TRANSPARENT, which lets windows beneath this control paint
                    // before it.
                    cp.ExStyle |= 0x20;
                }

                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (!(this.Parent is ILayerable))
            {
                base.OnPaintBackground(pevent);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!(this.Parent is ILayerable))
            {
                DrawBackground(e.Graphics);
                DrawControl(e.Graphics);
            }
        }

        /// <summary>
        /// Empty hook that subclasses may override; it runs before DrawControl in both OnPaint and
        /// DrawLayerObject.
        /// </summary>
        protected virtual void DrawBackground(Graphics graphics)
        {
        }

        /// <summary>
        /// Renders the shape into an off-screen bitmap the size of the control and hands the target
        /// Graphics and that bitmap to DrawHover. The focus and resize frames are drawn straight
        /// onto the target Graphics. A zero width or height draws nothing, which also keeps the
        /// Bitmap constructor from receiving a zero size.
        /// </summary>
        protected virtual void DrawControl(Graphics graphics)
        {
            if (Width > 0 && Height > 0)
            {
                using (Bitmap previewImage = new Bitmap(Width, Height))
                {
                    using (Graphics g = Graphics.FromImage(previewImage))
                    {
                        // Set on the target Graphics that DrawHover receives, not on the bitmap's
                        // Graphics g.
                        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;

                        //Draw node
                        if (shapePainterInfo != null)
                        {
                            shapePainterInfo.Width = ClientRectangle.Width;
                            shapePainterInfo.Height = ClientRectangle.Height;

                            if (painter != null)
                            {
                                painter.DrawShape(g, shapePainterInfo);
                            }
                            else
                            {
                                ShapePainter shapePainter = new ShapePainter(shapePainterInfo);
                                shapePainter.Draw(g);
                            }
                        }

                        hoverEffect.DrawHover(graphics, previewImage);

                        // Under a layered parent the frame rectangle starts at (1,1) instead of
                        // (0,0) but keeps the size Width-1 by Height-1, for example 149x42 for a
                        // 150x43 control.
                        if (this.Parent is ILayerable)
                        {
                            focusEffect.DrawFocus(graphics, new Rectangle(1, 1, Width - 1, Height - 1));
                            moveResizeEffect.DrawResize(graphics, new Rectangle(1, 1, Width - 1, Height - 1));
                        }
                        else
                        {
                            focusEffect.DrawFocus(graphics, new Rectangle(0, 0, Width - 1, Height - 1));
                            moveResizeEffect.DrawResize(graphics, new Rectangle(0, 0, Width - 1, Height - 1));
                        }
                    }
                }
            }
        }

        #endregion Overrides

        #region ILayerable Members

        /// <summary>
        /// Draws into whatever Graphics the caller passes, regardless of the parent type; this is
        /// the only drawing path while the parent is ILayerable.
        /// </summary>
        public void DrawLayerObject(Graphics g)
        {
            DrawBackground(g);
            DrawControl(g);
        }
        #endregion ILayerable Members

        #endregion Methods

    }
}
