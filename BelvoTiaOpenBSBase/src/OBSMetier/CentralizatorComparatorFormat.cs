/*
 * Orders centralizators by the Length of Format, longest first, e.g. length 6 before length 3.
 * Entries with no Format sort first and tie with one another.
 */
using System.Collections.Generic;
using System.Collections;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class CentralizatorComparatorFormat : Comparer<Centralizator>
    {
        public override int Compare(Centralizator x, Centralizator y)
        {
            if ((x == null || x.Format == null) && (y == null || y.Format == null))
                return 0;
            if (x == null || x.Format == null)
                return -1;
            if (y == null || y.Format == null)
                return 1;
            return -(x.Format.Length - y.Format.Length);
        }
    }	
}
