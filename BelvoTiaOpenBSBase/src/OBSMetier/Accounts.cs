/*
 * Keeps accounts in the base list plus a dictionary keyed by each account's ToString(), so adds
 * skip duplicate keys and lookups avoid a scan; Clear and RefreshDico keep both stores in step.
 */
using System;
using System.Collections.Generic;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class Accounts : ListBS<Account>
    {
        public Accounts()
        {
            dico = new Dictionary<string, Account>();
           Progress= true;
        }

        private Dictionary<string, Account> dico;



        /// <summary>
        /// Efface les comptes
        /// </summary>
        public void Clear()
        {
            base.Clear();
            dico.Clear();
        }

        /// <summary>
        /// Refresh the dictionnary
        /// </summary>
        public void RefreshDico()
        {
            dico.Clear();
            foreach (Account c in this)
            {
                // Dictionary.Add throws if two listed accounts give the same key.
                dico.Add(c.ToString(), c);
            }
        }


        /// <summary>
        /// Ajoute un compte s’il n’exite pas déjà
        /// </summary>
        public override void NewAdd(Account var)
        {
            Account account;
            // An account whose key is already present is dropped, not added.
            if (!dico.TryGetValue(var.ToString(), out account))
            {
                base.Add(var);
                dico.Add(var.ToString(), var);
            }
        }

        public void Add(Account a)
        {
            NewAdd(a);
        }

        public Account GetAccount(string general, string auxiliaire, Guid formatGuid)
        {
            Account account = null;
            // Matches only when an account's ToString() equals this dotted key, and returns null
            // when none does.
            dico.TryGetValue(general + "." + auxiliaire + "." + formatGuid.ToString(), out account);
            return account;
        }

        public Account FindById()
        {
            return null;
        }
    }
}
