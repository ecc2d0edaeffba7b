/*
 * A NavigatorBackground that draws a titled button on top of the base background and effects.
 * DrawControl sizes the ButtonPainterInfo to the client area, insets it by the background's margin
 * plus half its rounding, and hands it to the shared Painter or to a new ButtonPainter. The
 * designer code enables an Aqua-blended gradient background and disables the effects; the
 * constructor runs after it and turns hover back on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PRIVIVAN.Navigator.Painters;
using PRIVIVAN.Navigator.Interfaces;
using PRIVIVAN.Navigator.Effects;
using PRIVIVAN.Navigator.Utils;

namespace PRIVIVAN.Navigator.Controls
{
	/// <summary>
	/// Summary description for NavigatorButton.
	/// </summary>
	public class NavigatorButton : NavigatorBackground
	{
		private System.ComponentModel.IContainer components = null;
	
		// Painter
		private ButtonPainterInfo buttonPainterInfo;

		#region Properties
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonPainterInfo ButtonPainterInfo
		{
			get{ return buttonPainterInfo;}
			set{buttonPainterInfo = value;}
		}
		#endregion

		public NavigatorButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// XP Style.
			this.SetStyle(
				ControlStyles.AllPaintingInWmPaint|
				ControlStyles.OptimizedDoubleBuffer|
				ControlStyles.UserPaint|
				ControlStyles.ResizeRedraw|
				ControlStyles.SupportsTransparentBackColor,
				true);

			// Button Drawing Info
			buttonPainterInfo = new ButtonPainterInfo(this);
			// The title font is taken from the control's Font once, here.
			buttonPainterInfo.TitleFont = this.Font;
			buttonPainterInfo.Title = "NavigatorButton";
			// Runs after InitializeComponent, which set HoverEffect.Enable to false, so hover ends
			// up enabled.
			this.HoverEffect.Enable = true;
		}

		/// <summary>
		/// The DrawControl.
		/// </summary>
		/// <param name="graphics">Graphic Surface.</param>
		protected override void DrawControl(Graphics graphics)
		{
			base.DrawControl(graphics);

			if(buttonPainterInfo != null)
			{
				buttonPainterInfo.Width  = this.ClientRectangle.Width;
				buttonPainterInfo.Height = this.ClientRectangle.Height;
				// Integer division: with the designer's Margin 0 and Rounding 1 the button margin
				// is 0 + 1/2 = 0, while Rounding 4 would give 2.
				buttonPainterInfo.Margin = base.BackgroundPainterInfo.Margin + base.BackgroundPainterInfo.Rounding/2;
				if(this.Painter != null)
				{
					this.Painter.DrawButton(graphics,buttonPainterInfo);
				}
				else
				{
					ButtonPainter p = new ButtonPainter(buttonPainterInfo); 
					p.Draw(graphics);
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
			this.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.Aqua;
			this.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.BackgroundPainterInfo.BorderSize = 0;
			this.BackgroundPainterInfo.Color1 = System.Drawing.Color.DarkGray;
			this.BackgroundPainterInfo.Color2 = System.Drawing.Color.WhiteSmoke;
			this.BackgroundPainterInfo.Enable = true;
			this.BackgroundPainterInfo.GradientDirection = 90;
			this.BackgroundPainterInfo.Margin = 0;
			this.BackgroundPainterInfo.Rounding = 1;
			this.BackgroundPainterInfo.Shadow = false;
			this.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((System.Byte)(20)), ((System.Byte)(100)), ((System.Byte)(100)), ((System.Byte)(100)));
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
	}
}
