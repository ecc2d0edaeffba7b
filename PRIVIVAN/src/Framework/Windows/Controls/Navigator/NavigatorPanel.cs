/*
 * A panel that paints its own background and then draws its ILayerable child controls itself,
 * within its own paint pass. Every resize, invalidation and paint adds an area to
 * invalidatedRegion. OnPaint clips to that accumulated region and draws the background through the
 * assigned Painter or a temporary BackgroundPainter. It then draws each visible ILayerable child
 * whose bounds meet the region's bounding box, and finally empties the region. Subclasses can
 * change how the background is drawn by overriding DrawBackground.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using PRIVIVAN.Framework.Windows.Controls.Navigator.Painters;
using System.Windows.Forms;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator
{
    public class NavigatorPanel:System.Windows.Forms.Panel, ILayerable
    {
        private System.ComponentModel.IContainer components;

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public BasePainter Painter
        {
            get { return this.painter; }
            // Assigning a painter invalidates the panel, so the new style shows on the next paint.
            set 
            { 
                this.painter = value;
                this.Invalidate();
            }
        }
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BackgroundPainterInfo BackgroundPainterInfo
        {
            get { return this.backgroundPainterInfo; }
            set { this.backgroundPainterInfo = value; }
        }

        public NavigatorPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            // The region starts at the size the panel has at construction. OnResize later adds the
            // client area whenever the panel changes size.
            this.invalidatedRegion = new Region(new Rectangle(0, 0, this.Size.Width, this.Size.Height));
            this.backgroundPainterInfo = new BackgroundPainterInfo(this);
            this.backgroundPainterInfo.Enable = true;
        }
        protected override void OnResize(System.EventArgs eventargs)
        {
            base.OnResize(eventargs);
            this.invalidatedRegion.Union(this.ClientRectangle);
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Only records the invalidated rectangle; OnPaint consumes the collected region.
            this.invalidatedRegion.Union(e.InvalidRect);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.invalidatedRegion.Union(e.ClipRectangle);
            // Children are tested against this bounding box rather than the exact region, so a
            // child outside an irregular region but inside its box is still redrawn.
            RectangleF boundsRectangle = this.invalidatedRegion.GetBounds(e.Graphics);
            // Replace discards the clip that came with the paint message, so areas invalidated
            // earlier but not yet painted are redrawn too.
            e.Graphics.SetClip(this.invalidatedRegion, System.Drawing.Drawing2D.CombineMode.Replace);
            // The background goes first. Children are then walked from the last index to the
            // first. Index 0 of Controls is the front of the z-order, so front controls are drawn
            // last and end up on top.
            this.DrawBackground(e.Graphics);
            // paint child Controls
            for (int i = this.Controls.Count; 0 < i; i--)
            {
                // paint only ILayerable controls
                if (this.Controls[i - 1] is ILayerable && this.Controls[i - 1].Visible)
                {
                    // draw has to be made?
                    if (new Rectangle(this.Controls[i - 1].Location, this.Controls[i - 1].Size).IntersectsWith(
                        new Rectangle(
                        (int)boundsRectangle.X,
                        (int)boundsRectangle.Y,
                        (int)boundsRectangle.Width,
                        (int)boundsRectangle.Height)))
                    {
                        Rectangle rect = new Rectangle(this.Controls[i - 1].Location, this.Controls[i - 1].Size);
                        // Growing the clip by one pixel on each side lets a child's drawing reach
                        // just past its bounds: a 50x20 child at (10,10) gets the clip
                        // (9,9,52,22).
                        rect.Inflate(1, 1);
                        e.Graphics.SetClip(rect);
                        // Moving the origin to the child's location lets DrawLayerObject draw in
                        // the child's own coordinates, with (0,0) at its top-left corner.
                        e.Graphics.TranslateTransform(
                            this.Controls[i - 1].Location.X,
                            this.Controls[i - 1].Location.Y);
                        ((ILayerable)this.Controls[i - 1]).DrawLayerObject(e.Graphics);
                        // Both clip and transform are reset, so the next child starts from panel
                        // coordinates.
                        e.Graphics.ResetClip();
                        e.Graphics.ResetTransform();
                    }
                }
            }
            // Emptied after the pass so the next paint covers only areas invalidated since then.
            this.invalidatedRegion.MakeEmpty();
            base.OnPaint(e);
        }

        protected virtual void DrawBackground(Graphics graphics)
        {
            if (this.backgroundPainterInfo != null && this.backgroundPainterInfo.Enable)
            {
                // Padding is taken off the size: with a 200x100 client and padding 5 on every
                // side, the background is 190x90 and the translation below draws it at (5,5).
                this.backgroundPainterInfo.Width = this.ClientRectangle.Width - this.Padding.Left - this.Padding.Right;
                this.backgroundPainterInfo.Height = this.ClientRectangle.Height - this.Padding.Top - this.Padding.Bottom;
                if (this.painter != null)
                {
                    graphics.TranslateTransform(this.Padding.Left, this.Padding.Top);
                    this.painter.DrawBackground(graphics, this.backgroundPainterInfo);
                    // Undoing the translation restores the origin for the child drawing that
                    // OnPaint does next.
                    graphics.TranslateTransform(-this.Padding.Left, -this.Padding.Top);
                }
                else
                {
                    // With no shared painter, a BackgroundPainter is built for this single draw
                    // only.
                    BackgroundPainter nbp = new BackgroundPainter(this.backgroundPainterInfo);
                    graphics.TranslateTransform(this.Padding.Left, this.Padding.Top);
                    nbp.Draw(graphics);
                    nbp = null;
                    graphics.TranslateTransform(-this.Padding.Left, -this.Padding.Top);
                }
            }
        }
        /// <summary>
        /// Empty here, so a NavigatorPanel placed inside another NavigatorPanel adds nothing when
        /// drawn as a layer; subclasses can override it.
        /// </summary>
        public virtual void DrawLayerObject(Graphics g)
        {

        }

        private Region invalidatedRegion;

        private BasePainter painter = null;
        private BackgroundPainterInfo backgroundPainterInfo = null;

        #region Windows.Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is disposed only on explicit disposal, before the base panel
            // releases its own resources.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
