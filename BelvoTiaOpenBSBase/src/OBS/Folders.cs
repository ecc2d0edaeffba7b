/*
 * Declares a collection of Folder items; apart from an empty constructor, all behavior comes from
 * ListBS<Folder>.
 */
using System.Security.Cryptography;
using BelvoTia.OpenBSBase.OBSMetier;

namespace BelvoTia.OpenBSBase.OBS
{
	public class Folders : ListBS<Folder> 
	{
		#region ========================================================== Constructeur

		public Folders()
		{
		}
		#endregion
	}
}
