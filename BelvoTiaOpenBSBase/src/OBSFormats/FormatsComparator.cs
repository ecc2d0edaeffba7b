/*
 * Sorts formats by their FormatName using culture-sensitive string comparison.
 */
using System.Collections.Generic;

namespace BelvoTia.OpenBSBase.OBSFormats
{
    public class FormatsComparator : System.Collections.Generic.Comparer<FormatRS>
    {
        public override int Compare(FormatRS x, FormatRS y)
        {
            // A null x always compares lower, even when y is also null.
            if (x == null)
                return -1;

            if (y == null)
                return 1;

            return string.Compare(x.FormatName, y.FormatName);
        }
    }
}
