using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSMetier
{
	/// <summary>
	/// Summary description for Users.
	/// </summary>
	public class Users:ListBS<User>
	{
		/// <summary>
		/// A plain typed list of users.
		/// </summary>
		public Users()
		{
		} 

  	}
}
