using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBSMetier;

namespace BelvoTia.OpenBSBase.OBSTools
{
  class JournalsParamsComparator : Comparer<JournalParams>
  {
    public override int Compare(JournalParams x, JournalParams y)
    {
      // Vérifie si x est null
      if (x == null || x.Key == null)
        return (y == null || y.Key == null) ? 0 : -1;

      // Vérifie si y est null
      if (y == null || y.Key == null)
        return 1;

      // Longest Key first. Null entries or null keys go to the front.
      return -(x.Key.Length - y.Key.Length);
    }
  }
}
