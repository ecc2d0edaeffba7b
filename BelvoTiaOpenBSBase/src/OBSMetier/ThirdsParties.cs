/*
 * Typed list of third parties, with a duplicate-lookup method.
 */
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSMetier
{
	/// <summary>
	/// Summary description for ThirdsParties.
	/// </summary>
	public class ThirdsParties 
		: ListBS<ThirdParty>
	{
		public ThirdsParties()
		{
		} 
        public ThirdParty IsExistThirdParty(ThirdParty aThirdParty)
        {
			return null;
        }
  	}
}
