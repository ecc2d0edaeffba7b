/*
 * Holds centralizators, sorts them by Format or OpenBS length through the two comparators, and
 * splits a reference by trying each centralizator in turn.
 */
using System;


namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class Centralizators : ListBS<Centralizator>
    {
        public Centralizators()
        {
        }

        /// <summary>
        /// Format1OrFormat2 picks the comparator: true sorts by Format length, false by OpenBS
        /// length.
        /// </summary>
        public void Sort(bool sens, bool Format1OrFormat2)
        {
            if (sens == true)
            {
                if (Format1OrFormat2 == true)
                    Sort(new CentralizatorComparatorFormat());
                else
                    Sort(new CentralizatorComparatorOpenBS());
            }
            else
            {
                if (Format1OrFormat2 == true)
                    Sort(new CentralizatorComparatorFormat());
                else
                    Sort(new CentralizatorComparatorOpenBS());
            }
        }

        /// <summary>
        /// Stops at the first centralizator that yields both a non-empty general and a non-empty
        /// auxiliary. Otherwise the outputs come from the last one tried, or stay empty if the list
        /// is empty.
        /// </summary>
        void Split(string reference, out string generale, out string auxilaire)
        {
            generale = string.Empty;
            auxilaire = string.Empty;

            foreach (Centralizator centralizator in this)
            {
                centralizator.Split(reference, out generale, out auxilaire);
                if (generale != string.Empty && auxilaire != string.Empty)
                   return ;
            }

        }

    }
}
