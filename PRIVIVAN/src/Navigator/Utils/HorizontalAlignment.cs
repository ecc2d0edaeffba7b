namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Enumeration des alignments horizontaux ( Left, Center, Right ) 
	/// </summary>
	public enum HorizontalAlignment : int
	{
		/// <summary>
		/// Left is 0, so an unset alignment field reads as Left.
		/// </summary>
		Left = 0,
		Center = 1,
		Right = 2
	}
}
