/*
 * Internal contract for controls that draw themselves onto a supplied Graphics.
 */
using System.Drawing;

namespace PRIVIVAN.Navigator.Interfaces
{
	internal interface ILayerable
	{
		void DrawLayerObject(Graphics g);
	}
}
