/*
 * Keeps pairings between profit center axes, with two dictionaries that index each pairing by the
 * ToString key of its first and its second axis, so lookups work in either direction. NewAdd keeps
 * both dictionaries in step with the list and refuses a pairing when either side is already
 * paired. Deserialize reads pairings from XML, replaces each side with the axis the document
 * returns for its full name and format, or registers it through AddProfitCenterAxis, and then adds
 * the pairing. LoadAsXml opens a file and hands its root element to Deserialize.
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
    public class ProfitCentersAxisJoints : JointList<ProfitCenterAxisJoint>
    {
        /// <summary>
        /// dico1 is keyed by Ref1.ToString() and dico2 by Ref2.ToString(); both must hold exactly
        /// the joints in the list.
        /// </summary>
        Dictionary<string, ProfitCenterAxisJoint> dico1;
        Dictionary<string, ProfitCenterAxisJoint> dico2;

        public ProfitCentersAxisJoints()
        {
            dico1 = new Dictionary<string, ProfitCenterAxisJoint>();
            dico2 = new Dictionary<string, ProfitCenterAxisJoint>();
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
            foreach (ProfitCenterAxisJoint joint in this)
            {
                dico1.Add(joint.Ref1.ToString(), joint);
                dico2.Add(joint.Ref2.ToString(), joint);
            }
        }

        /// <summary>
        /// A joint is stored only when neither side's key is already present, so each axis is
        /// paired at most once per side. A refused joint is dropped with no signal.
        /// </summary>
        public override void NewAdd(ProfitCenterAxisJoint joint)
        {
            ProfitCenterAxisJoint t0;
            ProfitCenterAxisJoint t1;
            if (! dico1.TryGetValue(joint.Ref1.ToString(), out t0)
                && ! dico2.TryGetValue(joint.Ref2.ToString(), out t1))
            {
                base.Add(joint);
                dico1.Add(joint.Ref1.ToString(), joint);
                dico2.Add(joint.Ref2.ToString(), joint);
            }
        }

        public void Add(ProfitCenterAxisJoint joint)
        {
            NewAdd(joint);
        }

        /// <summary>
        /// profit must be non-null because its ToString is called directly. When sens is true, the
        /// axis is looked up among first sides and Ref2 is returned; when false, among second sides
        /// and Ref1 is returned. An unknown key gives null.
        /// </summary>
        public ProfitCenterAxis Find(ProfitCenterAxis profit, bool sens)
        {
            ProfitCenterAxisJoint joint = null;

            if (sens)
                dico1.TryGetValue(profit.ToString(), out joint);
            else
                dico2.TryGetValue(profit.ToString(), out joint);

            if (joint != null && !sens)
                return joint.Ref1;
            else if (joint != null && sens)
                return joint.Ref2;
            else
                return null;
        }

        /// <summary>
        /// The reader must sit on an element named ProfitCentersAxisJoints, and loaded joints are
        /// merged with those already held. A failing child, or any exception, returns false at
        /// once, and joints read so far stay in the list.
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
                        ProfitCenterAxisJoint value = (ProfitCenterAxisJoint)Activator.CreateInstance(typeof(ProfitCenterAxisJoint));
                        ISerializeXMLBS iex = value;
                        if (!reader.IsEmptyElement)
                        {
                            if (iex.Deserialize(reader, documentRef, ctrl))
                            {
                                // Matches axes on full name and format GUID, not on a code.
                                if (documentRef.GetProfitCenterAxis(value.Ref1.FullName, value.Ref1.FormatGuid) != null)
                                    value.Ref1 = documentRef.GetProfitCenterAxis(value.Ref1.FullName, value.Ref1.FormatGuid);
                                else
                                    documentRef.AddProfitCenterAxis(value.Ref1);

                                if (documentRef.GetProfitCenterAxis(value.Ref2.FullName, value.Ref2.FormatGuid) != null)
                                    value.Ref2 = documentRef.GetProfitCenterAxis(value.Ref2.FullName, value.Ref2.FormatGuid);
                                else
                                    documentRef.AddProfitCenterAxis(value.Ref2);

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
            catch (Exception)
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
                // The reader is closed whether deserializing succeeds, fails or throws.
                if (reader != null)
                    reader.Close();
            }
        }
    }
}
