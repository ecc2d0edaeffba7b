using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Mono has no WS_EX_TRANSPARENT: a Navigator child's window would stay black over its parent's
	/// drawing, so under Mono the child paints the parent's background and layers (itself among
	/// them) as seen through its bounds.
	/// </summary>
	internal static class MonoTransparency
	{
		public static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

		/// <summary>
		/// Raises the parent's paint events on the child's graphics, moved into the parent's
		/// coordinates. The child hands in its InvokePaintBackground and InvokePaint, which are
		/// protected.
		/// </summary>
		public static void PaintParent(Control child, PaintEventArgs e, Action<Control, PaintEventArgs> invokePaintBackground, Action<Control, PaintEventArgs> invokePaint)
		{
			GraphicsState state = e.Graphics.Save();
			e.Graphics.TranslateTransform(-child.Left, -child.Top);
			Rectangle clip = e.ClipRectangle;
			clip.Offset(child.Location);
			PaintEventArgs parentArgs = new PaintEventArgs(e.Graphics, clip);
			invokePaintBackground(child.Parent, parentArgs);
			invokePaint(child.Parent, parentArgs);
			e.Graphics.Restore(state);
		}
	}
}
