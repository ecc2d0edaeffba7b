/*
 * Keeps pairings between journals, with two dictionaries that index each pairing by the ToString
 * key of its first and its second journal, so lookups work in either direction. NewAdd keeps both
 * dictionaries in step with the list and refuses a pairing when either side is already paired.
 * Add(OpenBS, JournalJoint) and Deserialize both replace each side with the journal the document
 * returns for its code and format, or register it there, before adding. LoadAsXml opens a file and
 * hands its root element to Deserialize.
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
    public class JournalsJoints : JointList<JournalJoint>
    {
        /// <summary>
        /// dico1 is keyed by Ref1.ToString() and dico2 by Ref2.ToString(); both must hold exactly
        /// the joints in the list.
        /// </summary>
        Dictionary<string, JournalJoint> dico1;
        Dictionary<string, JournalJoint> dico2;

        public JournalsJoints()
        {
            dico1 = new Dictionary<string, JournalJoint>();
            dico2 = new Dictionary<string, JournalJoint>();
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
            foreach (JournalJoint joint in this)
            {
                dico1.Add(joint.Ref1.ToString(), joint);
                dico2.Add(joint.Ref2.ToString(), joint);
            }
        }

        /// <summary>
        /// A joint is stored only when neither side's key is already present, so each journal is
        /// paired at most once per side. A refused joint is dropped with no signal.
        /// </summary>
        public override void NewAdd(JournalJoint joint)
        {
            JournalJoint t0;
            JournalJoint t1;
            if (! dico1.TryGetValue(joint.Ref1.ToString(), out t0)
                && ! dico2.TryGetValue(joint.Ref2.ToString(), out t1))
            {
                base.Add(joint);
                dico1.Add(joint.Ref1.ToString(), joint);
                dico2.Add(joint.Ref2.ToString(), joint);
            }
        }

        public void Add(JournalJoint joint)
        {
            NewAdd(joint);
        }

        /// <summary>
        /// Looks up each side by code and format GUID. A found journal replaces that side; a
        /// missing one is registered through AddJournal. The result is always true, even when
        /// NewAdd refuses the joint. documentRef must not be null.
        /// </summary>
        public bool Add(OpenBS documentRef, JournalJoint var)
        {
            if (documentRef.GetJournal(var.Ref1.Code, var.Ref1.FormatGuid) != null)
                var.Ref1 = documentRef.GetJournal(var.Ref1.Code, var.Ref1.FormatGuid);
            else
                documentRef.AddJournal(var.Ref1);

            if (documentRef.GetJournal(var.Ref2.Code, var.Ref2.FormatGuid) != null)
                var.Ref2 = documentRef.GetJournal(var.Ref2.Code, var.Ref2.FormatGuid);
            else
                documentRef.AddJournal(var.Ref2);

            if (!Contains(var))
                Add(var);
            return true;
        }


        /// <summary>
        /// When format1to2 is true, the journal is looked up among first sides and Ref2 is
        /// returned; when false, among second sides and Ref1 is returned. A null journal or an
        /// unknown key gives null.
        /// </summary>
        public Journal Find(Journal journal, bool format1to2)
        {
            JournalJoint joint = null;
            if (journal != null)
            {
                if (format1to2)
                    dico1.TryGetValue(journal.ToString(), out joint);
                else
                    dico2.TryGetValue(journal.ToString(), out joint);

                if (joint != null && format1to2 == false)
                    return joint.Ref1;
                else if (joint != null && format1to2 == true)
                    return joint.Ref2;
            }
            return null;
        }

        /// <summary>
        /// The reader must sit on an element named JournalsJoints, and loaded joints are merged
        /// with those already held. A failing child, or any exception, returns false at once, and
        /// joints read so far stay in the list.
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
                        JournalJoint value = (JournalJoint)Activator.CreateInstance(typeof(JournalJoint));
                        ISerializeXMLBS iex = value;
						if (! reader.IsEmptyElement)
						{
                            if (iex.Deserialize(reader, documentRef, ctrl))
                            {
                                // Unlike Add(OpenBS, JournalJoint), a missing journal goes
                                // straight into documentRef.Data.Journals here, not through
                                // AddJournal.
                                if (documentRef.GetJournal(value.Ref1.Code, value.Ref1.FormatGuid) != null)
                                    value.Ref1 = documentRef.GetJournal(value.Ref1.Code, value.Ref1.FormatGuid);
                                else
                                    documentRef.Data.Journals.Add(value.Ref1);

                                if (documentRef.GetJournal(value.Ref2.Code, value.Ref2.FormatGuid) != null)
                                    value.Ref2 = documentRef.GetJournal(value.Ref2.Code, value.Ref2.FormatGuid);
                                else
                                    documentRef.Data.Journals.Add(value.Ref2);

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
			catch(Exception)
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
            catch (Exception)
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
