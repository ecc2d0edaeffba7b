using System;

namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Enumeration des attributs d'un tag html supporté ( ! => nécessaire)
	/// </summary>
	public enum Attribute : int
	{
		/// <summary>
		/// None is 0, so an unset Attribute field reads as None.
		/// </summary>
		None = 0,
		Align = 1,	//!
		Color = 2,		//!
		BgColor = 3,	//!
		Face = 4,		//!
		Size = 5,		//!
		Src = 6,	//!
		Width = 7,		
		Height = 8,		
		Index = 9,
		Href = 10		//!
	};
}
