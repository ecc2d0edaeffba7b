namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Enumeration des types de motif ( colonne grossi au centre, gouttes rondes et colonne rectangulaire ) 
	/// </summary>
	public enum BlendFactor : int
	{
		/// <summary>
		/// None is 0, so an unset BlendFactor field reads as None.
		/// </summary>
		None = 0,
		Aqua = 1,
		XP = 2,
		A80R100G100B100 = None,
		A100R100G100B100 = None
	}
}
