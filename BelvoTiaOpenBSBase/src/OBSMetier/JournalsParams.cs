/*
 * Holds journal parameters. Sort puts the longest keys first, and Deserialize empties the list
 * first so that a load replaces the list instead of appending to it.
 */
using System.Xml;
using BelvoTia.OpenBSBase.OBS;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class JournalsParams : ListBS<JournalParams>
    {
        public JournalsParams()
        {
        }

        public void Sort()
        {
            Sort(new JournalsParamsComparator());
        }

        public override bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
        {
            Clear();
            return base.Deserialize(reader, openBS, ctrl);
        }

    }
}
