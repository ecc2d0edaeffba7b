/*
 * Keeps profit-center axes in a list plus a dictionary keyed by each axis's ToString, skipping
 * duplicates on insert. The same pattern as Journals, with a lookup by full name and format.
 */
using System;
using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
	/// Summary description for ProfitCentersAxis.
	/// </summary>
    public class ProfitCentersAxis
        : ListBS<ProfitCenterAxis>
    {
        private Dictionary<string, ProfitCenterAxis> dico;


        public ProfitCentersAxis()

        {
            dico = new Dictionary<string, ProfitCenterAxis>();
        }

        /// <summary>
        /// Both stores are emptied together so the list and dictionary stay in step.
        /// </summary>
        public void Clear()
        {
            base.Clear();
            dico.Clear();
        }

        public void RefreshDico()
        {
            // Rebuilds from the list; duplicate ToString values make Dictionary.Add throw.
            this.dico.Clear();
            foreach (ProfitCenterAxis c in this)
                this.dico.Add(c.ToString(), c);
        }

        public override void NewAdd(ProfitCenterAxis var)
        {
            ProfitCenterAxis temp;
            // An axis whose key already exists is not added again.
            if (!dico.TryGetValue(var.ToString(), out temp))
            {
                base.Add(var);
                dico.Add(var.ToString(), var);
            }
        }

        public void Add(ProfitCenterAxis a)
        {
            this.NewAdd(a);
        }

        internal ProfitCenterAxis GetProfitCenterAxis(string fullname, Guid format)
        {
            ProfitCenterAxis temp;
            // Finds an entry only when an axis's ToString yields exactly fullname + "." + format;
            // null otherwise.
            this.dico.TryGetValue(fullname + "." + format, out temp);
            return temp;
        }
    }
}
