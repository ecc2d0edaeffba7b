/*
 * Keeps a typed list of entry lines and remembers the last one passed to its own Add. It also
 * offers linear searches by Guid text and by day. The constructor turns on the base list's
 * Progress flag.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;



namespace BelvoTia.OpenBSBase.OBSMetier
{
    //==========================================================================================================
	/// <summary>
	/// Summary description for EntriesLines.
	/// </summary>
	public class EntriesLines 
        : ListBS<EntryLine>
	{
		//==========================================================================================================
		private EntryLine lastEntryLineAdd;

        public EntryLine LastEntryLineAdd
        {
            get { return lastEntryLineAdd; }
            set { lastEntryLineAdd = value; }
        }

		public EntriesLines() 
			: base()
		{
			// Set at construction, so every new collection starts with Progress on.
			this.Progress = true;
		}
		//==========================================================================================================
		public void Add(EntryLine entryLine) 
		{
			// The line is recorded before it is stored, so LastEntryLineAdd is set even if
			// base.Add fails.
			this.LastEntryLineAdd = entryLine;
			base.Add(entryLine);
		}
		//==========================================================================================================
		public EntryLine FindByGuid(Guid guid)
		{
			// Turns the Guid into its standard text form and uses the string search, so both
			// overloads match the same way.
			return FindByGuid(guid.ToString());
		}

		//==========================================================================================================
		public EntryLine FindByGuid(string guid)
		{
			EntryLine entryResult = null;

            // Every entry is scanned with no early exit, so with several equal Guids the last one
            // wins; the match is exact and case-sensitive, and null comes back when nothing
            // matches.
            foreach (EntryLine entry in this)
                if (entry.Guid.ToString() == guid)
                    entryResult = entry;
			return entryResult;
		}

		//==========================================================================================================
		public List<EntryLine> FindByDay(int day)
		{
			List<EntryLine> entryLineListResult = new List<EntryLine>();

            // Returns a new list in collection order; an empty list, not null, when no line has
            // that day.
            foreach (EntryLine entryLine in this)
                if (entryLine.Day == day)
                    entryLineListResult.Add(entryLine);
			return entryLineListResult;
		}
    }
}
