using System.Collections.Generic;
using System.Collections;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
    /// Orders centralizators by OpenBS length, longest first; the null checks are made on OpenBS.
    /// </summary>
    public class CentralizatorComparatorOpenBS : Comparer<Centralizator>
    {
        public override int Compare(Centralizator x, Centralizator y)
        {
            if (x == null || x.OpenBS == null)
                return (y == null || y.OpenBS == null) ? 0 : -1;
            if (y == null || y.OpenBS == null)
                return 1;
            return -(x.OpenBS.Length - y.OpenBS.Length);
        }
    }
}
