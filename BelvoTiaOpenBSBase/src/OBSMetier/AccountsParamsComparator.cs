/*
 * Orders account parameters with the longest key first, e.g. "4011" before "401". Null entries or
 * keys sort first and tie with each other.
 */
using System.Collections.Generic;
using System.Collections;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class AccountsParamsComparator : Comparer<AccountParams>
    {
        public override int Compare(AccountParams x, AccountParams y)
        {
            if (x == null || x.Key == null)
                return (y == null || y.Key == null) ? 0 : -1;
            if (y == null || y.Key == null)
                return 1;
            return -(x.Key.Length - y.Key.Length);
        }
    }	
}
