/*
 * Provides a navigator panel that paints an optional rounded gradient background with hover, focus
 * and resize effects, either by itself or as a layer of a parent that implements ILayerable. Under
 * a layerable parent the control skips its own painting, adds an extended window style flag, and
 * forwards each invalidation to the parent, which paints it through DrawLayerObject. Under any
 * other parent, OnPaint draws background and content directly. The effect objects are created in
 * the constructor and hooked to mouse events in OnLoad.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PRIVIVAN.Framework.Windows.Controls.Navigator.Painters;
using PRIVIVAN.Framework.Windows.Controls.Navigator.Effects;
using System.ComponentModel;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator
{
    public class NavigatorBackground : UserControl, ILayerable
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 背景画家，如果为null，则使用background
        /// </summary>
        private BasePainter painter;
        /// <summary>
        /// 背景画家
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
        public BasePainter Painter
        {
            get { return painter; }
            set
            {
                painter = value;
                Invalidate();
            }
        }
        /// <summary>
        /// 背景绘制信息
        /// </summary>
        private BackgroundPainterInfo backgroundPainterInfo;
        /// <summary>
        /// 背景绘制信息
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
        public BackgroundPainterInfo BackgroundPainterInfo
        {
            get { return backgroundPainterInfo; }
            set { backgroundPainterInfo = value; }
        }
        /// <summary>
        /// 悬停效果
        /// </summary>
        private HoverEffect hoverEffect;
        /// <summary>
        /// 悬停效果
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
        public HoverEffect HoverEffect
        {
            get { return hoverEffect; }
            set { hoverEffect = value; }
        }
        /// <summary>
        /// 聚焦效果
        /// </summary>
        private FocusEffect focusEffect;
        /// <summary>
        /// 聚焦效果
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
        public FocusEffect FocusEffect
        {
            get { return focusEffect; }
            set { focusEffect = value; }
        }
        /// <summary>
        /// 移动，调整大小效果
        /// </summary>
        private MoveResizeEffect moveResizeEffect;
        /// <summary>
        /// 移动，调整大小效果
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
        public MoveResizeEffect MoveResizeEffect
        {
            get { return moveResizeEffect; }
            set { moveResizeEffect = value; }
        }
        /// <summary>
        /// 效果
        /// </summary>
        private BringToFrontEffect bringToFrontEffect;
        /// <summary>
        /// 效果
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
        public BringToFrontEffect BringToFrontEffect
        {
            get { return bringToFrontEffect; }
            set { bringToFrontEffect = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public NavigatorBackground()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Must be set before BackColor becomes Transparent below, since WinForms rejects a
            // transparent BackColor on a control without this style.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            backgroundPainterInfo = new BackgroundPainterInfo(this);
            // No background shape is drawn until Enable is set to true.
            backgroundPainterInfo.Enable = false;
            hoverEffect = new HoverEffect(this);
            focusEffect = new FocusEffect(this);
            moveResizeEffect = new MoveResizeEffect(this);
            bringToFrontEffect = new BringToFrontEffect(this);
            BackColor = Color.Transparent;
            // Showing or hiding invalidates the control, which, through OnInvalidated, also makes
            // a layerable parent repaint that area.
            VisibleChanged += new EventHandler(NavigatorBackground_VisibleChanged);
        }

        void NavigatorBackground_VisibleChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "NavigatorBackground";
            Size = new System.Drawing.Size(150, 69);
            ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Double buffering is dropped when layered because the parent draws this control onto its
        /// own surface. The effects hook their handlers here rather than in the constructor, so
        /// that child controls added by then are included.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (Parent is ILayerable)
            {
                SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            }
            else
            {
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            }
            hoverEffect.StartEventHandler();
            focusEffect.StartEventHandler();
            moveResizeEffect.StartEventHandler();
            bringToFrontEffect.StartEventHandler();
            base.OnLoad(e);
        }

        /// <summary>
        /// Converts the invalid area to parent coordinates by adding Location and widens it by one
        /// pixel on every side; e.g. Location (10,20) with invalid rect (0,0,150,69) invalidates
        /// (9,19,152,71) on the parent. Nothing is forwarded for other parents.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            if (Parent is ILayerable)
            {
                Parent.Invalidate(new Rectangle(Location.X + e.InvalidRect.X - 1, Location.Y + e.InvalidRect.Y - 1, e.InvalidRect.Width + 2, e.InvalidRect.Height + 2));
            }
        }

        /// <summary>
        /// CreateParams is read only when the window handle is created, so the handle is recreated
        /// to add or drop the extended style flag for the new parent.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            RecreateHandle();
            base.OnParentChanged(e);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                if (Parent is ILayerable)
                {
                    param.ExStyle |= 0x00000020;
                }
                return param;
            }
        }

        /// <summary>
        /// Under a layerable parent nothing is painted here, not even the background, so only the
        /// parent's DrawLayerObject call paints this control.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (!(Parent is ILayerable))
            {
                base.OnPaintBackground(pevent);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!(Parent is ILayerable))
            {
                DrawBackground(e.Graphics);
                DrawControl(e.Graphics);
            }
        }

        /// <summary>
        /// Renders the background into an off-screen bitmap of the control's size and hands that
        /// bitmap, together with the target graphics, to the hover effect; the bitmap is not drawn
        /// anywhere else here. The size check is needed because a Bitmap cannot have zero width or
        /// height. Focus and resize frames go straight onto the target; under a layerable parent
        /// their rectangle starts at (1,1) instead of (0,0) and keeps the size Width-1 by Height-1.
        /// </summary>
        protected virtual void DrawBackground(Graphics graphics)
        {
            if (Width > 0 && Height > 0)
            {
                using (Bitmap bitmap = new Bitmap(Width, Height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        if (backgroundPainterInfo != null && backgroundPainterInfo.Enable)
                        {
                            // The painter info is resized to the client area on every draw, so the
                            // shape follows the control's current size.
                            backgroundPainterInfo.Width = ClientRectangle.Width;
                            backgroundPainterInfo.Height = ClientRectangle.Height;
                            // With no custom painter, a BackgroundPainter built on the same info
                            // draws the rounded gradient shape.
                            if (painter != null)
                            {
                                painter.DrawBackground(g, backgroundPainterInfo);
                            }
                            else
                            {
                                BackgroundPainter colorPainter = new BackgroundPainter(backgroundPainterInfo);
                                colorPainter.Draw(g);
                            }
                        }
                        hoverEffect.DrawHover(graphics, bitmap);
                        if (Parent is ILayerable)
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

        /// <summary>
        /// The base version only sets bilinear interpolation; whatever an override draws here lands
        /// on top of the background.
        /// </summary>
        protected virtual void DrawControl(Graphics graphics)
        {
            graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
        }

        #region ILayerable 成员

        /// <summary>
        /// Called by a layerable parent with its Graphics: a non-transparent BackColor is filled
        /// over ClientRectangle first, and then the background and content follow in the same order
        /// as in OnPaint.
        /// </summary>
        public void DrawLayerObject(Graphics g)
        {
            if (BackColor != Color.Transparent)
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    g.FillRectangle(brush, ClientRectangle);
                }
            }
            DrawBackground(g);
            DrawControl(g);
        }

        #endregion
    }
}
