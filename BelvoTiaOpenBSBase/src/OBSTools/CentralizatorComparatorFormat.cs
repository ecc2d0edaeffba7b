/*
 * Sorts Centralizator objects by Format length, longest first, placing null objects or null
 * formats ahead of all others.
 */
using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBSMetier;

namespace BelvoTia.OpenBSBase.OBSTools
{
    class CentralizatorComparatorFormat : Comparer<Centralizator>
    {
        #region Comparaison

        public override int Compare(Centralizator x, Centralizator y)
        {
            if (x == null || x.Format == null)
            {
                return (y == null || y.Format == null) ? 0 : -1;
            }
            if (y == null || y.Format == null)
            {
                return 1;
            }
            // Lengths 5 and 3 give -(5-3) = -2, so the longer format sorts first.
            return -(x.Format.Length - y.Format.Length);
            
        }

        #endregion
    }
}
