/*
 * Holds account parameters. Sort puts the longest keys first, and Deserialize empties the list
 * first so that a load replaces the list instead of appending to it.
 */
using System.Xml;
using BelvoTia.OpenBSBase.OBS;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class AccountsParams : ListBS<AccountParams>
    {

        public AccountsParams()
        {
        }

        public void Sort()
        {
            Sort(new AccountsParamsComparator());
        }

        public override bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
        {
            Clear();
            return base.Deserialize(reader, openBS, ctrl);
        }

    }
}
