/*
 * Orders journal parameters with the longest key first. An x that is null or has no key is placed
 * before y.
 */
using System.Collections.Generic;
using System.Collections;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class JournalsParamsComparator : Comparer<JournalParams>
    {
        public override int Compare(JournalParams x, JournalParams y)
        {
            if (x == null || x.Key == null)
                return -1;
            if (y == null || y.Key == null)
                return 1;
            return -(x.Key.Length - y.Key.Length);
        }
    }	
}
