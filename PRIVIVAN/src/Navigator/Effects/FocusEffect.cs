/*
 * Draws a dotted rectangle inside a control while that control, or any control nested in it, has
 * keyboard focus. StartEventHandler subscribes GotFocus and LostFocus across the whole control
 * tree. Each handler sets one shared focus flag and repaints the owning control. DrawFocus, called
 * from painting code, draws only when both focus and enable are true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace PRIVIVAN.Navigator.Effects
{
	/// <summary>
	/// FocusEffect
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FocusEffect
	{
		private bool		enable						= false;
		private int			focusMargin					= 1;
		/// <summary>
		/// One flag serves the whole tree, so it reflects whichever subscribed control last fired a
		/// focus event.
		/// </summary>
		private bool		focus						= false;
		private Color		focusColor					= Color.Black;
		private Control		control;

		#region Properties
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public bool Enable
		{
			get { return enable; }
			set { enable = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public bool Focus
		{
			get { return focus; }
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public int FocusMargin
		{
			get { return focusMargin; }
			set
			{
				focusMargin = value;

				// The value is clamped to 0..10: setting 15 stores 10, and setting -3 stores 0.
				if (focusMargin < 0)
				{
					focusMargin = 0;
				}

				if (focusMargin > 10)
				{
					focusMargin = 10;
				}
			}
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public Color FocusColor
		{
			get { return focusColor; }
			set { focusColor = value; }
		}
		#endregion

		public FocusEffect(Control control)
		{
			this.control = control;
		}

		/// <summary>
		/// adds an event handler to the given control and to all controls contained in the given control
		/// to achieve a corret repainting. Also works for Controls within Controls within Controls, ...
		/// </summary>
		private void AddEventHandler(Control control)
		{
			control.GotFocus	+= new EventHandler(control_GotFocus);
			control.LostFocus	+= new EventHandler(control_LostFocus);
			
			// Only children present at this moment get handlers, and each call to
			// StartEventHandler subscribes again.
			foreach(Control ctrl in control.Controls)
			{
				AddEventHandler(ctrl);
			}
		}

		private void control_LostFocus(object sender, EventArgs e)
		{
			if (enable)
			{
				focus = false;
				// The owning control is repainted, not the sender, whichever child lost focus.
				control.Invalidate();
			}
		}
		private void control_GotFocus(object sender, EventArgs e)
		{
			if (enable)
			{
				focus = true;
				control.Invalidate();
			}
		}

		public void StartEventHandler()
		{
			AddEventHandler(this.control);
		}

		public void DrawFocus(Graphics graphics, Rectangle bound)
		{
			if (focus && enable)
			{
				// Rectangle is a struct, so only the local copy shrinks: (0,0,100,50) with margin
				// 1 becomes (1,1,98,48).
				bound.Inflate(-focusMargin, -focusMargin);

				using (Pen pen = new Pen(focusColor))
				{
					pen.Width			= 1;
					pen.LineJoin		= LineJoin.Round;
					pen.DashStyle		= DashStyle.Dot;
					// The caller's Graphics keeps SmoothingMode.None after this method returns.
					graphics.SmoothingMode = SmoothingMode.None;
					
					graphics.DrawRectangle(pen, bound);
				}
			}
		}
    }
}
