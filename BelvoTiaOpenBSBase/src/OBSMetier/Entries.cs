/*
 * Stores entries and looks one up by month, year and journal code with a linear scan.
 */
using System;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class Entries : ListBS<Entry>
    {
        public Entries()
        {
            Progress = true;
        }
        public void Add(Entry entry)
        {
            base.Add(entry);
        }

        public bool IsExistEntry(Entry entry)
        {
            if (entry != null)
            {
                // Needs entry.Journal to be non-null; true means a stored entry has the same
                // month, year and journal code.
                if (this.GetEntry(entry.Month, entry.Year, entry.Journal.Code) == null) return false;
                else return true;

            }
            return false;
        }

        internal Entry GetEntry(int month, int year, string journalCode)
        {
            // Returns the first match in list order, or null when nothing matches.
            foreach (Entry entry in this)
            {
                if (entry.Month == month && entry.Year == year && entry.Journal.Code == journalCode)
                {
                    return entry;

                }
            }
            return null;
        }

    }
}
