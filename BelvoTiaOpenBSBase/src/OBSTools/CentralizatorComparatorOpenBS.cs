using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBSMetier;

namespace BelvoTia.OpenBSBase.OBSTools
{
    /// <summary>
    /// Sort Centralizators by OpenBS code
    /// Class used to sort Centralizators by the length of their OpenBS
    /// </summary>
    class CentralizatorComparatorOpenBS : Comparer<Centralizator>
    {
        /// <summary>
        /// Comparer des longueurs des codes OpenBS de Centralisateurs pour le tri
        /// </summary>
        /// <param name="x">Le premier Centralisateur</param>
        /// <param name="y">Le deuxième Centralisateur</param>
        /// <returns>-1 si x inférieur, 1 si y inférieur, l'opposé de la différence des deux longueurs dans les autres cas</returns>
        public override int Compare(Centralizator x, Centralizator y)
        {
            // Vérifie si x est null
            if (x == null || x.OpenBS == null)
                return (y == null || y.OpenBS == null) ? 0 : -1;

            // Vérifie si y est null
            if (y == null || y.OpenBS == null)
                return 1;

            // Longer OpenBS codes sort first: lengths 4 and 3 give -1, so "4011" comes before
            // "401". An entry that is null or has no OpenBS code goes to the front.
            return -(x.OpenBS.Length - y.OpenBS.Length);
        }
    }
}
