/*
 * Lets the user drag a control within its parent and resize it from its bottom-right corner.
 * MouseDown picks a mode from where the press lands and records the press point. MouseMove applies
 * the change while that mode's flag is set, and MouseUp clears both flags. MouseEnter and
 * MouseLeave track hover, which DrawResize needs before it outlines the control and draws a corner
 * grip. None of this runs until StartEventHandler has been called.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;


namespace PRIVIVAN.Navigator.Effects
{
	/// <summary>
	/// MoveResizeEffect
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MoveResizeEffect
	{
		private bool		enableResize						= false;
		private bool		enableMove							= false;
		private int			resizeMargin						= 1;
		private bool		resize								= false;
		private bool		move								= false;
		private bool		hover								= false;
		/// <summary>
		/// This is the press point in the control's own coordinates. It stays fixed during a move
		/// and is updated on every MouseMove during a resize.
		/// </summary>
		private Point		mousePosition;
		private Color		resizeColor							= Color.Black;
		private Control		control;

		#region Properties
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public bool EnableResize
		{
			get { return enableResize; }
			set { enableResize = value; }
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public bool EnableMove
		{
			get { return enableMove; }
			set { enableMove = value; }
		}
		
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public bool Resize
		{
			get { return resize; }
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public bool Move
		{
			get { return move; }
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public int ResizeMargin
		{
			get { return resizeMargin; }
			set
			{
				resizeMargin = value;

				if (resizeMargin < 0)
				{
					resizeMargin = 0;
				}

				if (resizeMargin > 10)
				{
					resizeMargin = 10;
				}
			}
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public Color ResizeColor
		{
			get { return resizeColor; }
			set { resizeColor = value; }
		}
		#endregion

		public MoveResizeEffect(Control control)
		{
			this.control = control;
		}

		/// <summary>
		/// adds the event handlers to the given control only, not to the controls contained in it.
		/// </summary>
		private void AddEventHandler(Control control)
		{
			control.MouseEnter	+= new EventHandler(this.control_MouseEnter);
			control.MouseLeave	+= new EventHandler(this.control_MouseLeave);
			control.MouseDown	+= new MouseEventHandler(this.control_MouseDown);
			control.MouseUp		+= new MouseEventHandler(this.control_MouseUp);
			control.MouseMove	+= new MouseEventHandler(this.control_MouseMove);
		}

		private void control_MouseMove(object sender, MouseEventArgs e)
		{
			if (enableMove || enableResize)
			{
				if (enableMove && move)
				{
					// e.X is relative to the control, which moves with the mouse, so the original
					// press point keeps the grab offset. With Bounds.X 50, a press at 20 and the
					// mouse now at 35, newLeft is 65, and the press point sits under the cursor
					// again.
					int newLeft = control.Bounds.X - mousePosition.X + e.X;
					int newTop = control.Bounds.Y - mousePosition.Y + e.Y;

					if (newLeft < 0)
					{
						newLeft = 0;
					}
					
					if (newTop < 0)
					{
						newTop = 0;
					}

					// The parent-size clamp runs after the zero clamp, so a control wider or
					// taller than its parent ends up at a negative position on that axis.
					if (control.Parent != null)
					{
						if (newLeft + control.Width > control.Parent.Width)
						{
							newLeft = control.Parent.Width - control.Width;
						}

						if (newTop + control.Height > control.Parent.Height)
						{
							newTop = control.Parent.Height - control.Height;
						}
					}

					// The old bounds, grown by 10 pixels per side, are captured before the move so
					// the parent repaints the area the control leaves.
					Rectangle bound = control.Bounds;
					bound.Inflate(10, 10);

					control.Bounds = new Rectangle(newLeft, newTop, control.Width, control.Height);

					// Parent is checked for null here, as in the clamping above.
					if (control.Parent != null)
					{
						control.Parent.Invalidate(bound);
					}
					control.Invalidate();
				}
			
				if (enableResize && resize)
				{
					Rectangle bound = control.Bounds;
					bound.Inflate(10, 10);

					// The origin does not move here, so the delta comes from the last mouse
					// position, which is then reset. For example, width 100, last X 90 and current
					// X 95 give width 105.
					control.Size = new Size(control.Width - mousePosition.X + e.X, 
						control.Height - mousePosition.Y + e.Y);
				
					mousePosition = e.Location;
		
					if (control.Parent != null)
					{
						control.Parent.Invalidate(bound);
					}
					control.Invalidate();
				}

				// The cursor is changed only while it is the default one, using the same corner
				// test as control_MouseDown.
				if (!move && !resize) // Draw a Cursor, so the User see what we can do.
				{
					if (e.Location.X > control.Width - 10 && e.Location.Y > control.Height - 10)
					{
						if (enableResize && System.Windows.Forms.Cursor.Current == Cursors.Default)
						{
							System.Windows.Forms.Cursor.Current = Cursors.SizeNWSE;
						}
					}
					else
					{
						if (enableMove && System.Windows.Forms.Cursor.Current == Cursors.Default)
						{
							System.Windows.Forms.Cursor.Current = Cursors.SizeAll;
						}
					}
				}
			}
		}

		private void control_MouseUp(object sender, MouseEventArgs e)
		{
			// Both modes are cleared on release whatever the enable flags are.
			resize = false;
			move = false;
			
			control.Invalidate();
		}

		private void control_MouseDown(object sender, MouseEventArgs e)
		{
			if (enableMove || enableResize)
			{
				// The corner zone is the bottom-right 10 by 10 pixels. For a 100 by 40 control, a
				// press at (95,35) resizes and one at (95,20) moves. With only resizing enabled, a
				// press outside the corner starts nothing but still records the point.
				if (e.Location.X > control.Width - 10 && e.Location.Y > control.Height - 10)
				{
					if (enableResize)
					{
						resize = true;
					}
				}
				else
				{
					if (enableMove)
					{
						move = true;
					}
				}

				mousePosition = e.Location;
				control.Invalidate();
			}
		}

		private void control_MouseLeave(object sender, EventArgs e)
		{
			if (enableMove || enableResize)
			{
				hover = false;
				control.Invalidate();
			}
		}

		private void control_MouseEnter(object sender, EventArgs e)
		{
			if (enableMove || enableResize)
			{
				hover = true;
				control.Invalidate();
			}
		}

		public void StartEventHandler()
		{
			AddEventHandler(this.control);
		}

		public void DrawResize(Graphics graphics, Rectangle bound)
		{
			if (hover && enableResize)
			{
				// bound is a copy, so shrinking it by resizeMargin leaves the caller's rectangle
				// unchanged.
				bound.Inflate(-resizeMargin, -resizeMargin);

				using (Pen pen = new Pen(resizeColor))
				using (Brush brush = new SolidBrush(resizeColor))
				{
					pen.Width			= 1;
					pen.LineJoin		= LineJoin.Round;
					pen.DashStyle		= DashStyle.DashDot;
					graphics.SmoothingMode = SmoothingMode.None;
					
					graphics.DrawRectangle(pen, bound);

					// The 5 by 5 grip starts 3 pixels inside the shrunk rectangle's bottom-right
					// corner, so it reaches 2 pixels past it.
					graphics.FillRectangle(brush, 
						new Rectangle(bound.X + bound.Width - 3, bound.Y + bound.Height - 3, 5, 5));
				}
			}
		}
    }
}
