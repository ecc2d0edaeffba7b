/*
 * Holds closed journals. DEndedJournal returns the ending date of the first entry whose code
 * equals the given code, or DateTime.MinValue if none does.
 */
using System;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class EndedJournals : ListBS<EndedJournal>
    {

        public EndedJournals(): base()
        {

        }

        public DateTime DEndedJournal(string code)
        {
            foreach (EndedJournal endedJournal in this)
            {
                if (string.Compare(code,endedJournal.Code) == 0)
                    return endedJournal.EndingDate;
            }
            return DateTime.MinValue;
        }


    }
}
