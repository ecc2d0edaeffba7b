/*
 * Keeps pairings between accounts, with two dictionaries that index each pairing by the ToString
 * key of its first and its second account, so lookups in either direction skip the list scan. Adds
 * go through NewAdd, which keeps both dictionaries in step with the list and refuses a pairing
 * when either side is already paired. Deserialize reads pairings from XML, replaces each side with
 * the account the document returns, or registers it there, and then adds the pairing. LoadAsXml
 * opens a file and hands its root element to Deserialize.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSResources;


namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class AccountsJoints : JointList<AccountJoint>
    {
        /// <summary>
        /// dico1 is keyed by Ref1.ToString() and dico2 by Ref2.ToString(); both must hold exactly
        /// the joints in the list.
        /// </summary>
        Dictionary<string, AccountJoint> dico1;
        Dictionary<string, AccountJoint> dico2;

        public AccountsJoints()
        {
            dico1 = new Dictionary<string, AccountJoint>();
            dico2 = new Dictionary<string, AccountJoint>();
            Progress = true;
        }

        /// <summary>
        /// Empties the dictionaries along with the list so stale keys don't make later adds fail.
        /// </summary>
        public void Clear()
        {
            base.Clear();
            dico1.Clear();
            dico2.Clear();
        }

        /// <summary>
        /// Rebuilds both indexes from the list; Dictionary.Add throws ArgumentException if two
        /// joints share a key on the same side.
        /// </summary>
        public void RefreshDico()
        {
            dico1.Clear();
            dico2.Clear();
            foreach (AccountJoint joint in this)
            {
                dico1.Add(joint.Ref1.ToString(), joint);
                dico2.Add(joint.Ref2.ToString(), joint);
            }
        }

        /// <summary>
        /// A joint is stored only when neither its Ref1 key nor its Ref2 key is present, so each
        /// account is paired at most once per side. A refused joint is dropped with no signal.
        /// </summary>
        public override void NewAdd(AccountJoint joint)
        {
            AccountJoint a;
            AccountJoint b;
            if (! dico1.TryGetValue(joint.Ref1.ToString(), out a)
                && ! dico2.TryGetValue(joint.Ref2.ToString(), out b ))
            {
                base.Add(joint);
                dico1.Add(joint.Ref1.ToString(), joint);
                dico2.Add(joint.Ref2.ToString(), joint);
            }
        }

        public void Add(AccountJoint joint)
        {
            NewAdd(joint);
        }

        /// <summary>
        /// When format1to2 is true, the account is looked up among first sides and Ref2 is
        /// returned; when false, it is looked up among second sides and Ref1 is returned. A null
        /// account or an unknown key gives null.
        /// </summary>
        public Account Find(Account account, bool format1to2)
        {
            AccountJoint joint = null;
            if (account != null)
            {
                if (format1to2)
                    dico1.TryGetValue(account.ToString(), out joint);
                else
                    dico2.TryGetValue(account.ToString(), out joint);

                if (joint != null && format1to2 == false)
                    return joint.Ref1;
                else if (joint != null && format1to2 == true)
                    return joint.Ref2;
            }
            return null;
        }

		/// <summary>
		/// The reader must sit on an element named AccountsJoints. Loaded joints are merged with
		/// the joints already held. A child that fails, or any exception, returns false at once,
		/// and joints read so far stay in the list.
		/// </summary>
		public override bool Deserialize(XmlReader reader, OpenBS documentRef, object ctrl)
		{
            if (documentRef == null)
                return false;

			try
			{
                if (reader.Name != this.GetType().Name)
                    return false;

                if (reader.IsEmptyElement)
                    return true;

				reader.Read(); 

                if (Progress && reader.Depth < 3)
                    HelperProgress.SetTitle(ctrl, Resource.LoadingOfData);

                while (!reader.EOF)
				{
                    if (Progress)
						HelperProgress.CalcValue(ctrl);

					if (reader.NodeType == XmlNodeType.EndElement && reader.Name.CompareTo(this.GetType().Name) == 0)
						break;
					
					if (reader.NodeType == XmlNodeType.EndElement)
						reader.Read();
					else
					{
                        AccountJoint value = (AccountJoint)Activator.CreateInstance(typeof(AccountJoint));
                        ISerializeXMLBS iex = value;
						if (! reader.IsEmptyElement)
						{
                            if (iex.Deserialize(reader, documentRef, ctrl))
                            {
                                // Looks the account up by general, auxiliary and format GUID. When
                                // found, the joint takes the document's returned account; when
                                // not, this account is added to the document's accounts.
                                if (documentRef.GetAccount(value.Ref1.General, value.Ref1.Auxiliary, value.Ref1.FormatGuid) != null)
                                    value.Ref1 = documentRef.GetAccount(value.Ref1.General, value.Ref1.Auxiliary, value.Ref1.FormatGuid);
                                else
                                    documentRef.Data.Accounts.Add(value.Ref1);

                                if (documentRef.GetAccount(value.Ref2.General, value.Ref2.Auxiliary, value.Ref2.FormatGuid) != null)
                                    value.Ref2 = documentRef.GetAccount(value.Ref2.General, value.Ref2.Auxiliary, value.Ref2.FormatGuid);
                                else
                                    documentRef.Data.Accounts.Add(value.Ref2);

                                // Contains checks the list; NewAdd still refuses a joint whose key
                                // is already used on either side.
                                if (!Contains(value))
                                    Add(value);
                            }
                            else
                            {
                                return false;
                            }
						}
						else
							reader.Read();
					}
				}
			}
			catch(Exception )
			{
				return false;
			}

			return true;
 		}

        public override bool LoadAsXml(string filename, OpenBS documentRef, object ctrl)
        {
            if (documentRef == null)
                return false;

            XmlReader reader = null;
            try
            {
                // Skips the declaration and other leading nodes up to the first element, which
                // Deserialize then checks by name.
                reader = HelperXMLBS.CreateReader(filename);
                while (reader.Read())
                    if (reader.NodeType == XmlNodeType.Element)
                        break;

                return Deserialize(reader, documentRef, ctrl);
            }
            catch (Exception )
            {
                return false;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }
    }
}
