namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Enumeration des différents types de forme ( flèche, double flèche, etc ... )
	/// </summary>
	public enum ShapeKind : int
	{
		/// <summary>
		/// None is 0, so an unset ShapeKind field reads as None.
		/// </summary>
		None = 0,		
		Arrow = 1,
		LineStart = None,
		ArrowEnd = Arrow
	}
}
