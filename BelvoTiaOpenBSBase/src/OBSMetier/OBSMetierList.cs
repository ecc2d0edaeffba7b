/*
 * Gives generic lists an XML form: the list writes one wrapping element and asks each item,
 * through ISerializeXMLBS, to write itself inside it. Loading walks the same structure back,
 * building one T per child element and letting that item read its own content. File-level save and
 * load open a writer or reader through HelperXMLBS, delegate to Serialize or Deserialize, and
 * always close the stream. When Progress is set, the same control object is handed to
 * HelperProgress and passed down to every item, so nested lists and items share one progress
 * display.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BelvoTia.OpenBSBase.OBSTools;
using System.Windows.Forms;
using System.Xml;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSResources;
using System.ComponentModel;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
    /// Abstract base, so only derived lists are instantiated. Unlike ListBS&lt;T&gt;, its Serialize
    /// has no try/catch, so writer or item exceptions reach the caller; SaveAsXml still turns them
    /// into false.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class JointList<T> : List<T>, ISerializeXMLBS
    {
        #region Attributs propriétés
        /// <summary>
        /// When true, Serialize and Deserialize report to HelperProgress through the ctrl argument;
        /// false by default.
        /// </summary>
        bool progress;
        #endregion
        #region Constructeur
        protected JointList() { }
        #endregion Constructeurs

        #region Méthodes
        /// <summary>
        /// Deserialize calls this hook for every successfully read item instead of Add, so a
        /// derived list can override it to act on each loaded item.
        /// </summary>
        public virtual void NewAdd(T var)
        {
            base.Add(var);
        }
        #endregion Méthodes

        #region ISerializeXMLBS Membres

        /// <summary>
        /// Calls Serialize with an empty name, so the root element takes the runtime type name and
        /// can be read back by LoadAsXml.
        /// </summary>
        public bool SaveAsXml(string filename, string name, Object ctrl)
        {
            XmlWriter writer = null;
            try
            {
                writer = HelperXMLBS.CreateWriter(filename);
                return Serialize(writer, "", ctrl);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }
        /// <summary>
        /// Items must implement ISerializeXMLBS; the cast gives null otherwise, and calling
        /// Serialize on it throws.
        /// </summary>
        public bool Serialize(System.Xml.XmlWriter writer, string name, Object ctrl)
        {
            bool ret = true;
            // Creation du bloc de balise de la liste de paramètres
            if (name != null && name.CompareTo(String.Empty) != 0)
                writer.WriteStartElement(name);
            else
                writer.WriteStartElement(this.GetType().Name);

            // The range is 0 to Count and the value is set before each item, so a 3-item list
            // reports 0, 1 and 2.
            if (progress)
                HelperProgress.Init(ctrl, Resource.SavingOfData, 0, Count);
            int i = 0;
            foreach (T currVar in this)
            {
                if (progress)
                    HelperProgress.SetValue(ctrl, i++);
                // Stops at the first item that reports failure; items after it are not written.
                if (!(ret = (currVar as ISerializeXMLBS).Serialize(writer, "", ctrl)))
                    break;
            }
            // Runs even after a failed item, so the wrapping element is still closed and the
            // result carries the failure.
            writer.WriteEndElement();
            return ret;
        }
        /// <summary>
        /// Expects the reader on the list's start element and reads child elements until the
        /// matching end tag. Any exception or item failure gives false, and items added before the
        /// failure stay in the list.
        /// </summary>
        public virtual bool Deserialize(System.Xml.XmlReader reader, OpenBS documentRef, Object ctrl)
        {
            if (documentRef == null)
                return false;

            try
            {
                // Only the runtime type name is accepted, which is what Serialize writes when name
                // is null or empty.
                if (reader.Name != this.GetType().Name)
                    return false;

                // A self-closing element means an empty list, which counts as success with nothing
                // added.
                if (reader.IsEmptyElement)
                    return true;

                // Moves onto the first child node, so the loop starts inside the list element.
                reader.Read();

                // The title is set only when that first child lies above depth 3, so lists nested
                // deeper leave the current title in place.
                if (progress)
                    if (reader.Depth < 3)
                        HelperProgress.SetTitle(ctrl, Resource.LoadingOfData);


                // Each item's Deserialize must advance the reader past its own element; otherwise
                // this loop would see the same node again.
                while (!reader.EOF)
                {
                    if (progress)
                        HelperProgress.CalcValue(ctrl);
                    // Recherche d'une balise fermante
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name.CompareTo(this.GetType().Name) == 0)
                        break;

                    // End tags of other elements, such as a child's closing tag left in place, are
                    // stepped over.
                    if (reader.NodeType == XmlNodeType.EndElement)
                        reader.Read();
                    else
                    {
                        // Création d'une nouvelle instance du type générique
                        T newVar = Activator.CreateInstance<T>();
                        // Activator.CreateInstance<T> needs a public parameterless constructor on
                        // T.
                        ISerializeXMLBS currItf = newVar as ISerializeXMLBS;

                        // An empty child element is read past; its new instance is discarded and
                        // not added.
                        if (!reader.IsEmptyElement)
                        {
                            if (currItf.Deserialize(reader, documentRef, ctrl))
                                NewAdd(newVar);
                            else
                                return false;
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
        /// <summary>
        /// Nodes before the first element, such as the XML declaration or comments, are skipped so
        /// Deserialize starts on the root element.
        /// </summary>
        public virtual bool LoadAsXml(string filename, OpenBS documentRef, Object ctrl)
        {
            XmlReader reader;

            // Création du lecteur associé au fichier xml
            reader = null;
            try
            {
                // Exceptions from opening or reading the file return false, and the reader is
                // still closed in finally.
                reader = HelperXMLBS.CreateReader(filename);

                // Recherche de la prochaine balise d'ouverture
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break; 
                }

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

        #endregion

        #region Attributs propriétés
        public bool Progress
        {
            get { return progress; }
            set { progress = value; }
        }
        #endregion
    }
    /// <summary>
    /// Concrete counterpart of JointList&lt;T&gt; with the same XML layout, so either kind can read
    /// what the other wrote if the element name matches the runtime type.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ListBS<T> : List<T>, ISerializeXMLBS
    {
        #region Attributs propriétés
        bool progress;
        #endregion Attributs propriétés

        #region Constructeurs
        public ListBS()
        { }
        #endregion Constructeurs

        #region Méthodes
        public virtual void NewAdd(T var)
        {
            base.Add(var);
        }

        #endregion Méthodes

        #region ISerializeXMLBS Membres
        public virtual bool SaveAsXml(string filename, string name, Object ctrl)
        {
            XmlWriter writer = null;
            try
            {
                writer = HelperXMLBS.CreateWriter(filename);
                return Serialize(writer, "", ctrl);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }
        public virtual bool Serialize(System.Xml.XmlWriter writer, string name, Object ctrl)
        {
            bool ret = true;
            // Any exception while writing, including an item that does not implement
            // ISerializeXMLBS, returns false instead of propagating.
            try
            {
                // Creation du bloc de balise de la Liste de Variables
                if (name != null && name.CompareTo(String.Empty) != 0)
                    writer.WriteStartElement(name);
                else
                    writer.WriteStartElement(this.GetType().Name);

                // A list of Count items reports values 0 to Count-1, one before each item is
                // written.
                if (progress)
                    HelperProgress.Init(ctrl, Resource.SavingOfData, 0, Count);
                int i = 0;
                foreach (T currVar in this)
                {
                    if (progress)
                        HelperProgress.SetValue(ctrl, i++);
                    if (!(ret = (currVar as ISerializeXMLBS).Serialize(writer, "", ctrl)))
                        break;
                }
                writer.WriteEndElement();
            }
            catch (Exception)
            {
                return false;
            }

            return ret;
        }
        /// <summary>
        /// Unlike the JointList&lt;T&gt; version, a null openBS is not rejected here; it is passed
        /// to each item as is.
        /// </summary>
        public virtual bool Deserialize(System.Xml.XmlReader reader, OpenBS openBS, Object ctrl)
        {
            try
            {
                // A list written under a custom name fails this check because only the runtime
                // type name is compared.
                if (reader.Name != this.GetType().Name)
                    return false;

                if (reader.IsEmptyElement)
                    return true;

                reader.Read();

                if (progress)
                    if (reader.Depth < 3)
                        HelperProgress.SetTitle(ctrl, Resource.LoadingOfData);


                // Ends at the list's own end tag or at the end of the document.
                while (!reader.EOF)
                {
                    if (progress)
                        HelperProgress.CalcValue(ctrl);
                    // Recherche d'une balise fermante
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name.CompareTo(this.GetType().Name) == 0)
                        break;

                    if (reader.NodeType == XmlNodeType.EndElement)
                        reader.Read();
                    else
                    {
                        // Création d'une nouvelle instance du type générique
                        T newVar = Activator.CreateInstance<T>();
                        ISerializeXMLBS currItf = newVar as ISerializeXMLBS;

                        // Only non-empty child elements become items; a failed item stops the load
                        // with false.
                        if (!reader.IsEmptyElement)
                        {
                            if (currItf.Deserialize(reader, openBS, ctrl))
                                NewAdd(newVar);
                            else
                                return false;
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
        /// <summary>
        /// Reads to the first element node and hands the reader to Deserialize, closing it whatever
        /// the outcome.
        /// </summary>
        public virtual bool LoadAsXml(string filename, OpenBS openBS, Object ctrl)
        {
            XmlReader reader;

            // Création du lecteur associé au fichier xml
            reader = null;
            try
            {
                reader = HelperXMLBS.CreateReader(filename);

                // Recherche de la prochaine balise d'ouverture
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        break;
                }

                // Runs with the reader on the root element, where Deserialize expects it.
                return Deserialize(reader, openBS, ctrl);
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

        #endregion

        #region Attributs propriétés
        /// <summary>
        /// Barre de progression
        /// </summary>
        public bool Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
            }
        }
        #endregion
    }
}
