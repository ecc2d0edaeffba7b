namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Enumeration des types de formes ( horizontal, vertical, déscendant, ascendant )
	/// </summary>
	public enum ShapeType : int
	{
		/// <summary>
		/// Horizontal is 0, so an unset ShapeType field reads as Horizontal.
		/// </summary>
		Horizontal = 0,	
		Vertical = 1,	
		DownRight = 2,
		LeftDown = 3, 
		DownLeft = 4,
		RightDown = 5,
		Plain = Horizontal,
	}
}
