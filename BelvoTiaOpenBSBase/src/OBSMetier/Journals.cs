/*
 * Keeps journals in a list plus a dictionary keyed by ToString, so duplicates are skipped on
 * insert and GetJournal finds by code and format Guid. JournalsComparator orders journals by their
 * code.
 */
using System;
using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSMetier
{
	/// <summary>
	/// Orders journals by code.
	/// </summary>
    public class JournalsComparator : Comparer<Journal>
    {
        public override int Compare(Journal x, Journal y)
        {
            // A null x sorts first before y is even looked at.
            if (x == null)  return -1;
            if (y == null)  return 1;
            // Right-padding with '0' to 255 chars makes "7" and "70" compare equal, both turning
            // into "7000…"; codes over 255 chars stay as they are.
            return String.Compare(x.Code.PadRight(255, '0'), y.Code.PadRight(255, '0'));
        }

    }	

	public class Journals 
		: ListBS<Journal>
	{
		private Dictionary<string, Journal> dico;


		public Journals()

		{
			dico = new Dictionary<string,Journal>();
		}

		public void Clear()
		{
			base.Clear(); 
			dico.Clear();
		}

        /// <summary>
        /// Rebuilds the keys from current ToString values; two journals with the same key make
        /// Dictionary.Add throw an ArgumentException.
        /// </summary>
        public void RefreshDico()
        {
            this.dico.Clear();
            foreach (Journal c in this)
                this.dico.Add(c.ToString(), c);
        }

		public override void NewAdd(Journal var)
		{
			Journal temp;
			// A journal whose key already exists is dropped silently, leaving the first one in
			// place.
			if (!dico.TryGetValue(var.ToString(), out temp))
			{
				base.Add(var);
				dico.Add(var.ToString(), var);
			}
		}

		public void Add(Journal a)
		{
			this.NewAdd(a);
		}

		public List<Journal> FindByMonth(string codeJournal)
		{
			return null;
		}

		public List<Journal> FindIncomplet()
		{
			return null;
		}
		public Journal GetJournal(string code, Guid formatGuid)
		{
			Journal aJournal = null;

			// Builds the key in the same form as Journal.ToString; returns null if absent.
			dico.TryGetValue(code + "." + formatGuid, out aJournal);
			return aJournal;
		} 
	}
}
