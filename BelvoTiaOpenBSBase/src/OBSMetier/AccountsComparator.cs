/*
 * Sorts accounts by General, then by Auxiliary; a null x comes first and a null y comes last. Dues
 * is a plain list of Due.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSMetier
{
	public class AccountsComparator: Comparer<Account>
	{
		public override int Compare(Account x, Account y)
		{
			if (x == null)
				return -1;
			if (y == null)
				return 1;
			// Padding makes "41" and "410" equal, so Auxiliary decides between them. "41" still
			// sorts before "411", because 41000… is less than 41100….
			return String.Compare(x.General.PadRight(255,'0') + x.Auxiliary.PadRight(255, '0'),
							 	  y.General.PadRight(255,'0') + y.Auxiliary.PadRight(255, '0'));
 		}
	}	
	//==========================================================================================================
	/// <summary>
	/// Summary description for Dues.
	/// </summary>
    public class Dues 
		: ListBS<Due>
	{
        public Dues()
        {
		}
	}
}
