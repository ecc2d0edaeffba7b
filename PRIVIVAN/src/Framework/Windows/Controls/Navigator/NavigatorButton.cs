/*
 * A navigator control that paints a titled button over the background drawn by its base class. The
 * constructor runs the designer setup, turns on double-buffered user painting and creates the
 * ButtonPainterInfo. On each draw, DrawControl sizes that info to the client area and passes it to
 * the assigned Painter, or to a temporary ButtonPainter when no Painter is set.
 */
namespace PRIVIVAN.Framework.Windows.Controls.Navigator
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using PRIVIVAN.Framework.Windows.Controls.Navigator.Painters;

	public class NavigatorButton:NavigatorBackground
	{
		#region Events

		#endregion

		#region Public Properties
        /// <summary>
        /// Content serialization makes the designer save the info object's own properties instead
        /// of replacing the object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
		public ButtonPainterInfo ButtonPainterInfo
		{
            get { return this.buttonPainterInfo; }
            set { this.buttonPainterInfo = value; }
		}
		#endregion

		#region Public Methods

		#endregion

		#region Internal Constructor
		public NavigatorButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// double buffering support
			this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer,true);

			// own drawing
			this.SetStyle(ControlStyles.UserPaint,true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			// The info is tied to this control, takes its title font from Font as it is at
			// construction, and gets a default title.
			this.buttonPainterInfo = new ButtonPainterInfo(this);
			this.buttonPainterInfo.TitleFont = this.Font;
			this.buttonPainterInfo.Title = "NavigatorButton";

            // This runs after InitializeComponent, which sets HoverEffect.Enable to false, so the
            // button ends up with hover enabled.
            this.HoverEffect.Enable = true;
		}

        #region Override

        protected override void DrawControl(Graphics graphics)
        {
            // The base class draws the background first, so the button is painted on top of it.
            base.DrawControl(graphics);

            if (this.buttonPainterInfo != null)
			{
                this.buttonPainterInfo.Width = this.ClientRectangle.Width;
                this.buttonPainterInfo.Height = this.ClientRectangle.Height;
                // Insets the button by the background margin plus half the corner rounding: with
                // Margin 4 and Rounding 10 the inset is 9.
                this.buttonPainterInfo.Margin = this.BackgroundPainterInfo.Margin + this.BackgroundPainterInfo.Rounding / 2;
				if(this.Painter != null)
				{
                    this.Painter.DrawButton(graphics, this.buttonPainterInfo);
				}
				else
				{
					// With no shared Painter, a ButtonPainter is built for this single draw only.
					ButtonPainter nbp = new ButtonPainter(this.buttonPainterInfo);
					nbp.Draw(graphics);
					nbp = null;
				}
			}
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion
		#endregion

		#region Private
		private System.ComponentModel.IContainer components;
		private ButtonPainterInfo buttonPainterInfo;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // NavigatorButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Framework.Windows.Controls.Navigator.Painters.BlendFactor.Aqua;
            this.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.BackgroundPainterInfo.BorderSize = 0;
            this.BackgroundPainterInfo.Color1 = System.Drawing.Color.DarkGray;
            this.BackgroundPainterInfo.Color2 = System.Drawing.Color.WhiteSmoke;
            this.BackgroundPainterInfo.Enable = true;
            this.BackgroundPainterInfo.GradientDirection = 90;
            this.BackgroundPainterInfo.Margin = 0;
            this.BackgroundPainterInfo.Rounding = 1;
            this.BackgroundPainterInfo.Shadow = false;
            this.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.BackgroundPainterInfo.ShadowOffset = 5;
            this.BackgroundPainterInfo.ShadowWeight = 3;
            this.BringToFrontEffect.Enable = false;
            this.FocusEffect.Enable = false;
            this.FocusEffect.FocusColor = System.Drawing.Color.Black;
            this.FocusEffect.FocusMargin = 1;
            this.HoverEffect.Enable = false;
            this.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
            this.HoverEffect.HoverLuminosity = 80;
            this.MoveResizeEffect.EnableMove = false;
            this.MoveResizeEffect.EnableResize = false;
            this.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
            this.MoveResizeEffect.ResizeMargin = 1;
            this.Name = "NavigatorButton";
            this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
