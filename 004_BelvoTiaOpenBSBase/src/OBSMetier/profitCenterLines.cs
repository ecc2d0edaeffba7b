using System.Xml.XPath;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSResources;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSExport;



namespace BelvoTia.OpenBSBase.OBSMetier
{
    //==========================================================================================================
	/// <summary>
	/// Summary description for profitCenterLines.
	/// </summary>
	public class profitCenterLines 
        : ListBS<ProfitCenterLine>
	{

		/// <summary>
		/// A plain typed list of profit-centre lines with no duplicate check or lookup.
		/// </summary>
		public profitCenterLines() 
			: base()
		{
		}
    }
}
