/*
 * Renders an HTML-like string through HtmlPainter inside the padded client area, with a vertical
 * scroll bar shown only when the measured content is taller than that area. When Editable is set,
 * a double-click overlays a multiline TextBox holding the raw markup. Double-clicking that box, or
 * losing focus, hides it, writes its text back to HtmlCode and repaints. Predraw measures the
 * content and sets up the scroll bar, and DrawControl calls it again when the info reports
 * NeedParse or NeedPredraw. Mouse moves hit-test anchors in content coordinates and store the
 * hovered link in the shared HtmlPainterInfo.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PRIVIVAN.Navigator.Painters;
using PRIVIVAN.Navigator.Utils;

namespace PRIVIVAN.Navigator.Controls
{
	public class NavigatorBox : NavigatorBackground
	{
		/// <summary>
		/// Its Value is the vertical scroll offset in content pixels: DrawControl subtracts it when
		/// translating, and OnMouseMove adds it when hit-testing.
		/// </summary>
		private System.Windows.Forms.VScrollBar vScrollBar;
		/// <summary>
		/// While Visible, this box covers the padded area and DrawControl paints its image instead
		/// of the HTML.
		/// </summary>
		private System.Windows.Forms.TextBox textBox;
		private HtmlPainterInfo htmlPainterInfo;
		private HtmlPainter htmlPainter;
		/// <summary>
		/// Every editing handler checks this flag first, so with it false the box never opens or
		/// commits.
		/// </summary>
		private bool editable;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Content serialization makes the designer write the info object's properties; the
		/// property itself has no setter.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HtmlPainterInfo HtmlPainterInfo { get { return htmlPainterInfo; } }

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Editable { get { return editable; } set { editable = value; } }
				
		public NavigatorBox()
		{
			// Must run first, because it creates vScrollBar and textBox, which the following lines
			// use.
			InitializeComponent();

			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			// The width given here is the full client width; Predraw later overwrites MaximumWidth
			// with the padded width.
			htmlPainterInfo = new HtmlPainterInfo(this, "<p align=center><b>NavigatorBox</b></p><p align=center><a href=http://www.sample.example>www.sample.example</a></p>", this.Font, this.ClientRectangle.Width);
			htmlPainterInfo.Caching = true;
			htmlPainterInfo.BackgroundColor = Color.White;
			htmlPainterInfo.Enabled = this.Enabled;
			// The painter shares this info object, so later changes to HtmlCode, hover state or
			// MaximumWidth reach it without rebuilding.
			htmlPainter = new HtmlPainter(htmlPainterInfo);

			textBox.Visible = false;
			textBox.DoubleClick += new EventHandler(textBox1_DoubleClick);
			textBox.LostFocus += new EventHandler(textBox1_LostFocus);
			
			// Measuring once here sets the scroll bar state before the first paint.
			Predraw();
		}	
		
		#region Events
				
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// Return raises Click with null arguments, so keyboard users get the same action as a
			// mouse click.
			if (this.Enabled && e.KeyCode == Keys.Return)
				this.OnClick(null);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			// Repaints only when the state really changes.
			if (this.HtmlPainterInfo.Enabled != this.Enabled)
			{
				this.HtmlPainterInfo.Enabled = this.Enabled;	
				this.Invalidate();
			}
		}

		private void vScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Repaints only the padded content area, leaving out the bar's strip when the bar is
			// shown.
			if (vScrollBar.Visible)
				this.Invalidate(new Rectangle(this.Padding.Left, this.Padding.Top, this.ClientRectangle.Size.Width - this.Padding.Left - this.Padding.Right - vScrollBar.Width, this.ClientRectangle.Height - this.Padding.Top - this.Padding.Bottom));
			else
				this.Invalidate(new Rectangle(this.Padding.Left, this.Padding.Top, this.ClientRectangle.Size.Width - this.Padding.Left - this.Padding.Right, this.ClientRectangle.Height - this.Padding.Top - this.Padding.Bottom));
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// A wheel notch of 120 moves 12 pixels, and a positive delta scrolls up. The value is
			// clamped to 0..Maximum-LargeChange+1, the highest value the bar can reach; for
			// example Maximum 300 and LargeChange 100 give 201.
			if (vScrollBar.Value - e.Delta/10 < 0)
				vScrollBar.Value = 0;
			else if (vScrollBar.Value - e.Delta/10 > vScrollBar.Maximum - vScrollBar.LargeChange + 1)
				vScrollBar.Value = vScrollBar.Maximum - vScrollBar.LargeChange + 1;		
			else 
				vScrollBar.Value = vScrollBar.Value - e.Delta/10;	
			this.Invalidate();
		}
	
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Loads the current markup into the editor box.
			textBox.Text = htmlPainterInfo.HtmlCode;
		}

		protected override void OnLostFocus(EventArgs e)
		{
			// Commits the edit unless the inherited FocusEffect still reports Focus.
			if (editable && !this.FocusEffect.Focus)
			{
				textBox.Visible = false;
				// Writes the edited markup back, and Invalidate repaints from it.
				htmlPainterInfo.HtmlCode = textBox.Text;
				this.Invalidate();
			}
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Commits in the same way as OnLostFocus, but without the FocusEffect check.
		/// </summary>
		private void textBox1_LostFocus(object sender, EventArgs e)
		{
			if (editable)
			{
				textBox.Visible = false;
				htmlPainterInfo.HtmlCode = textBox.Text;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Opens the editor: the box is sized to the padded area, filled from HtmlCode, focused and
		/// left with no selection.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (editable)
			{
				// Padding.Horizontal is Left plus Right, so a width of 150 with a padding of 5 on
				// each side gives a box 140 wide.
				Rectangle re = new Rectangle(this.Padding.Left, this.Padding.Top, this.ClientRectangle.Width-this.Padding.Horizontal, this.ClientRectangle.Height - this.Padding.Vertical);
				textBox.Bounds = re;
				textBox.Text = htmlPainterInfo.HtmlCode;
				textBox.Visible = true;
				textBox.Focus();
				textBox.SelectionLength = 0;
			}
		}

		/// <summary>
		/// Opens the editor in the same way for MouseDoubleClick.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (editable)
			{
				Rectangle re = new Rectangle(this.Padding.Left, this.Padding.Top, this.ClientRectangle.Width-this.Padding.Horizontal, this.ClientRectangle.Height - this.Padding.Vertical);
				textBox.Bounds = re;
				textBox.Text = htmlPainterInfo.HtmlCode;
				textBox.Visible = true;
				textBox.Focus();
				textBox.SelectionLength = 0;
			}
		}

		/// <summary>
		/// A double-click inside the editor closes it and commits its text.
		/// </summary>
		private void textBox1_DoubleClick(object sender, EventArgs e)
		{
			if (editable)
			{
				textBox.Visible = false;
				htmlPainterInfo.HtmlCode = textBox.Text;
				this.Invalidate();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The null check covers a resize raised before InitializeComponent has created
			// textBox. An open editor is resized to follow the control; otherwise the content is
			// measured again for the new size.
			if (textBox != null && textBox.Visible)
			{
				Rectangle re = new Rectangle(this.Padding.Left, this.Padding.Top, this.ClientRectangle.Width-this.Padding.Horizontal, this.ClientRectangle.Height-this.Padding.Vertical);
				textBox.Bounds = re;
				textBox.Invalidate(true);
			}
			else
				Predraw();
		}

		protected override void OnMouseLeave(EventArgs e)
		{			
			base.OnMouseLeave(e);
			// Clears the hover state so that no link stays highlighted after the pointer leaves.
			if (htmlPainterInfo.AnchorHoverId != 0)
			{
				htmlPainterInfo.AnchorHoverId = 0;
				htmlPainterInfo.AnchorHoverURL = String.Empty;
				this.Invalidate();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// With the bar hidden the offset is forced to 0, so hit-testing uses unscrolled
			// coordinates.
			if (!vScrollBar.Visible)
				vScrollBar.Value = 0;

			if (this.Enabled)
			{
				// Converts the mouse point to content coordinates; for example, a top padding of
				// 5, Y of 40 and scroll Value of 100 give 135.
				HtmlLink link = htmlPainterInfo.Anchors.Find(new Point(e.Location.X - this.Padding.Left, e.Location.Y + vScrollBar.Value - this.Padding.Top));
								
				if (link!=null)
				{
					System.Windows.Forms.Cursor.Current= Cursors.Hand;
					// Repaints only when the hovered link changes.
					if (htmlPainterInfo.AnchorHoverId != link.Id)
					{
						htmlPainterInfo.AnchorHoverId = link.Id;
						htmlPainterInfo.AnchorHoverURL = link.Url;
						this.Invalidate();
					}
				}
				else
				{
					System.Windows.Forms.Cursor.Current= Cursors.Default;
					if (htmlPainterInfo.AnchorHoverId != 0)
					{
						htmlPainterInfo.AnchorHoverId = 0;
						htmlPainterInfo.AnchorHoverURL = "";
						this.Invalidate();
					}
				}
			}
			base.OnMouseMove(e);
		}
		
		#endregion Events

		/// <summary>
		/// Measures the content at the padded width. If it is taller than the padded height, it
		/// narrows the width by the bar's width and measures again, because narrower text wraps
		/// taller. The bar's Maximum becomes the content height and LargeChange the visible height;
		/// for example 300 and 100 let Value reach 201.
		/// </summary>
		private void Predraw()
		{
			// htmlPainterInfo is still null if a resize reaches here before the constructor
			// creates it.
			if (htmlPainterInfo != null)
			{
				// The 10×10 bitmap only supplies a Graphics object for measuring.
				using (Bitmap backBitmap = new Bitmap(10, 10))
				{
					using (Graphics g = Graphics.FromImage(backBitmap))
					{
						htmlPainterInfo.MaximumWidth = this.ClientRectangle.Size.Width - this.Padding.Left - this.Padding.Right;

						float mHeight = htmlPainter.Predraw(g);

						if (mHeight > this.ClientRectangle.Height - this.Padding.Top - this.Padding.Bottom)
						{
							htmlPainterInfo.MaximumWidth = this.ClientRectangle.Size.Width - vScrollBar.Width - this.Padding.Left - this.Padding.Right;
							mHeight = htmlPainter.MeasureHtml(g);

							vScrollBar.Visible = true;
							// The measured float height is truncated to an int.
							vScrollBar.Maximum = (int)mHeight;
							vScrollBar.Minimum = 0;

							// Keeps LargeChange at least 1 when the padding leaves no visible
							// height.
							if (this.ClientRectangle.Height - this.Padding.Top - this.Padding.Bottom > 0)
								vScrollBar.LargeChange = this.ClientRectangle.Height - this.Padding.Top - this.Padding.Bottom;
							else
								vScrollBar.LargeChange = 1;
							vScrollBar.SmallChange = 5;
						}
						else
							vScrollBar.Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// The base paints the background first. While editing, a snapshot of the TextBox is drawn
		/// at its location. Otherwise the HTML is drawn clipped to the padded area and shifted up
		/// by the scroll offset, and the scroll bar is then drawn from its own snapshot.
		/// </summary>
		protected override void DrawControl(Graphics graphics)
		{
			base.DrawControl(graphics);

			if (textBox.Visible)
			{
				// A zero-sized Bitmap throws, so empty boxes are skipped.
				if (textBox.Width > 0 && textBox.Height > 0)
				{
					using(Bitmap bitm = new Bitmap(textBox.Width, textBox.Height))
					{
						// Clears any clip so the snapshot is not cut off.
						graphics.ResetClip();
						textBox.DrawToBitmap(bitm, new Rectangle(0, 0, textBox.Width, textBox.Height));
						graphics.DrawImage(bitm, textBox.Location);
					}
				}
			}
			else if (htmlPainterInfo != null )
			{
				// Measures again before drawing when the markup or layout is marked stale.
				if (htmlPainterInfo.NeedParse || htmlPainterInfo.NeedPredraw)
					Predraw();
				
				if (vScrollBar.Visible)
				{
					graphics.SetClip(new RectangleF(this.Padding.Left, this.Padding.Top, this.ClientRectangle.Size.Width - this.Padding.Left - this.Padding.Right, (float)this.ClientRectangle.Height - this.Padding.Top - this.Padding.Bottom));
					// Shifting by minus Value brings the scrolled part of the content into the
					// clip.
					graphics.TranslateTransform(this.Padding.Left, (float)(this.Padding.Top - vScrollBar.Value));

					htmlPainter.Draw(graphics);

					// Undoes the shift so that the bar is placed in control coordinates.
					graphics.TranslateTransform(- this.Padding.Left, (float)(- this.Padding.Top + vScrollBar.Value));

					// Skips a zero-sized bar, since a zero-sized Bitmap throws.
					if (vScrollBar.Width > 0 && vScrollBar.Height > 0)
					{
						using(Bitmap bitm = new Bitmap(vScrollBar.Width, vScrollBar.Height))
						{
							vScrollBar.DrawToBitmap(bitm, new Rectangle (0, 0, vScrollBar.Width, vScrollBar.Height));
							graphics.DrawImage(bitm, vScrollBar.Location);
						}
					}
				}
				else
				{
					graphics.SetClip(new RectangleF(this.Padding.Left, this.Padding.Top, this.ClientRectangle.Size.Width - this.Padding.Left - this.Padding.Right, (float)this.ClientRectangle.Height - this.Padding.Top - this.Padding.Bottom));
					graphics.TranslateTransform(this.Padding.Left, (float)this.Padding.Top);
					htmlPainter.Draw(graphics);
				}
			}
		}
		
		#region Component Designer generated code
		
		protected override void Dispose( bool disposing )
		{
			// Releases designer-owned components before the base cleanup.
			if( disposing && (components != null) )
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates the scroll bar, docked right, and the borderless multiline editor, both parented
		/// to this control, and sets the inherited background and effect options.
		/// </summary>
		private void InitializeComponent()
		{
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// vScrollBar1
			// 
			this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.vScrollBar.Location = new System.Drawing.Point(132, 1);
			this.vScrollBar.Name = "vScrollBar1";
			this.vScrollBar.Size = new System.Drawing.Size(17, 67);
			this.vScrollBar.TabIndex = 0;
			this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
			this.vScrollBar.Parent = this;
			// 
			// textBox1
			// 
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox.Location = new System.Drawing.Point(0, 0);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox1";
			this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox.Size = new System.Drawing.Size(149, 69);
			this.textBox.TabIndex = 1;
			this.textBox.Parent = this;
			// 
			// NavigatorBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.Aqua;
			this.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.BackgroundPainterInfo.BorderSize = 0;
			this.BackgroundPainterInfo.Color1 = System.Drawing.Color.DarkGray;
			this.BackgroundPainterInfo.Color2 = System.Drawing.Color.WhiteSmoke;
			this.BackgroundPainterInfo.Enable = false;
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
			this.Name = "NavigatorBox";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
