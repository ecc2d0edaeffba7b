/*
 * Declares a contract for objects that draw themselves onto a supplied Graphics surface.
 */
using System.Drawing;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator
{
	interface ILayerable
	{
		void DrawLayerObject(Graphics g);
	}
}
