/*
 * Holds profit-center lines in a typed list, with no behaviour of its own beyond the base list.
 */
using System.Xml.XPath;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;



namespace BelvoTia.OpenBSBase.OBSMetier
{
    //==========================================================================================================
	/// <summary>
	/// Summary description for ProfitCenterLines.
	/// </summary>
	public class ProfitCenterLines 
        : ListBS<ProfitCenterLine>
	{

		public ProfitCenterLines() 
			: base()
		{
		}
    }
}
