using System.Windows.Forms;
using System.ComponentModel;

namespace PRIVIVAN.Navigator.Effects
{
	/// <summary>
	/// BringToFrontEffect
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BringToFrontEffect
	{
		/// <summary>
		/// Off by default; handlers run but do nothing until Enable is set.
		/// </summary>
		private bool enable									= false;
		private Control control;

		#region Properties
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] public bool Enable
		{
			get { return enable; }
			set
			{
				enable = value;
			}
		}
		#endregion

		public BringToFrontEffect(Control control)
		{
			this.control = control;
		}

		/// <summary>
		/// adds an event handler to the given control and to all controls contained in the given control
		/// to achieve a corret repainting. Also works for Controls within Controls within Controls, ...
		/// </summary>
		private void AddEventHandler(Control control)
		{
			// Registered on every child too, so a click on any nested control raises the owning
			// control, not the child.
			control.MouseDown	+= new MouseEventHandler(control_MouseDown);
			
			foreach(Control ctrl in control.Controls)
			{
				AddEventHandler(ctrl);
			}
		}
		private void control_MouseDown(object sender, MouseEventArgs e)
		{
            if (enable)
            {
                control.BringToFront();
                control.Invalidate();
			}
		}

		/// <summary>
		/// Attaches handlers to the current child tree; children added later are not covered, and
		/// calling twice attaches twice.
		/// </summary>
		public void StartEventHandler()
		{
			AddEventHandler(this.control);
		}
    }
}
