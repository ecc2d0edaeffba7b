/*
 * Holds one accounting folder's data: folder and general info, journals, accounts, profit-center
 * axes, the joint tables for each, and an error list. It is written to and read from XML through
 * the ISerializeXMLBS contract and HelperXMLBS. On load, LoadAsXml moves the reader to the element
 * named after the runtime type and hands it to Deserialize. Deserialize matches each child element
 * to a public property by reflection and lets that property's object read its own subtree. Each
 * collection can also be saved to, loaded from or cleared in its own file through small wrapper
 * methods.
 */
using System;
using System.Xml;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSPersistance;
using System.Reflection;
using System.IO;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;
using System.ComponentModel;
using BelvoTia.OpenBSBase;

namespace BelvoTia.OpenBSBase.OBS
{
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Data : ISerializeXMLBS
    {
        /// <summary>
        /// The nine fields are set by the constructors and are otherwise only changed through the
        /// protected setters, so a subclass can replace a part but outside code cannot.
        /// </summary>
        private Info info;
        private Errors errors;
        private FolderInfo folderInfo;
        private Journals journals;
        private Accounts accounts;
        private ProfitCentersAxis profitCentersAxis;
        private JournalsJoints journalsJoints;
        private AccountsJoints accountsJoints;
        private ProfitCentersAxisJoints profitCentersAxisJoints;

        [BS(BSXmlType.Object)]
        public Info Info
        {
            protected set
            {
                this.info = value;
            }
            get
            {
                return info;
            }
        }

        [BS(BSXmlType.Object)]
        public FolderInfo FolderInfo
        {
            protected set
            {
                this.folderInfo = value;
            }
            get
            {
                return folderInfo;
            }
        }

        /// <summary>
        /// Errors is marked Ignore, unlike Info and FolderInfo, which are marked Object.
        /// </summary>
        [BS(BSXmlType.Ignore)]
        public Errors Errors
        {
            protected set
            {
                this.errors = value;
            }
            get
            {
                return errors;
            }
        }

        [BS(BSXmlType.Ignore)]
        public Journals Journals
        {
            protected set
            {
                this.journals = value;
            }
            get
            {
                return journals;
            }
        }

        [BS(BSXmlType.Ignore)]
        public Accounts Accounts
        { 
            protected set
            {
                this.accounts = value;
            }
            get
            {
                return accounts;
            }
        }

        [BS(BSXmlType.Ignore)]
        public ProfitCentersAxis ProfitCentersAxis
        {
            protected set
            {
                this.profitCentersAxis = value;
            }
            get
            {
                return profitCentersAxis;
            }
        }

        [BS(BSXmlType.Object)]
        public JournalsJoints JournalsJoints
        {
            protected set
            {
                this.journalsJoints = value;
            }
            get
            {
                return journalsJoints;
            }
        }

        [BS(BSXmlType.Object)]
        public AccountsJoints AccountsJoints
        {
            protected set
            {
                this.accountsJoints = value;
            }
            get
            {
                return accountsJoints;
            }
        }

        [BS(BSXmlType.Ignore)]
        public ProfitCentersAxisJoints ProfitCentersAxisJoints
        {
            protected set
            {
                this.profitCentersAxisJoints = value;
            }
            get
            {
                return profitCentersAxisJoints;
            }
        }

        /// <summary>
        /// Builds a complete empty instance, error list included, for use by subclasses. Accounts
        /// goes through its setter, which only stores the value, so the result matches direct field
        /// assignment.
        /// </summary>
        protected Data()
        {
            errors = new Errors();
            info = new Info();
            folderInfo = new FolderInfo();
            journals = new Journals();
            Accounts = new Accounts();
            profitCentersAxis = new ProfitCentersAxis();
            journalsJoints = new JournalsJoints();
            accountsJoints = new AccountsJoints();
            profitCentersAxisJoints = new ProfitCentersAxisJoints();
        }

        /// <summary>
        /// Stores the given info objects as passed, with no null check, and creates empty
        /// collections. The error list is not created here and stays null, which ClearData allows
        /// for.
        /// </summary>
        public Data(Info inf, FolderInfo folderInfo)
        {
            this.info = inf;
            this.folderInfo = folderInfo;
            journals = new Journals();
            accounts = new Accounts();
            profitCentersAxis = new ProfitCentersAxis();
            journalsJoints = new JournalsJoints();
            accountsJoints = new AccountsJoints();
            profitCentersAxisJoints = new ProfitCentersAxisJoints();
        }

        /// <summary>
        /// Always writes with the element name "OpenBS" and hands the file, this object and ctrl to
        /// the helper. The result is the helper's success flag.
        /// </summary>
        public bool SaveAsXml(String filename, String name, object ctrl)
        {
            return HelperXMLBS.SaveAsXml(filename, "OpenBS", this, ctrl);
        }

        public bool  Serialize(XmlWriter writer, string name, object ctrl)
        {
            return HelperXMLBS.Serialize(writer, this, name, ctrl);
        }

        /// <summary>
        /// Returns the index of the first property whose name or type name, lowercased, equals the
        /// given name, or -1 if none matches. The caller must already pass a lowercase name. For
        /// example, the element "FolderInfo" becomes "folderinfo" and matches the FolderInfo
        /// property by name.
        /// </summary>
        private int GetFieldFromTab(string name, PropertyInfo[] tab)
        {
            for (int i = 0; i < tab.Length; i++)
            {
                if ((tab[i].Name.ToLower().CompareTo(name) == 0) || (tab[i].PropertyType.Name.ToLower().CompareTo(name) == 0))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads forward until it reaches an element whose name equals this object's runtime type
        /// name, such as "Data". The reader is then positioned on that element for Deserialize.
        /// </summary>
        public bool LoadAsXml(String filename, OpenBS documentRef, object ctrl)
        {
            XmlReader reader = null;
            try
            {
                reader = HelperXMLBS.CreateReader(filename);
                while(reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.CompareTo(this.GetType().Name) == 0)
                        {
                            break;
                        }
                    }
                }
                // If no such element exists, the reader ends at the end of the input.
                // Deserialize's name check then rejects it and the method returns false.
                return Deserialize(reader, documentRef, ctrl);
            } catch (Exception)
            {
                return false;
            }
            finally
            {
                // The reader is closed on every path, including early returns and caught
                // exceptions.
                if (reader != null) reader.Close();
            }
        }

        /// <summary>
        /// The reader must be positioned on the element named after this object's type, otherwise
        /// the method returns false straight away. Only that element's subtree is read, so the
        /// outer reader is not run past it.
        /// </summary>
        public bool Deserialize(XmlReader reader, OpenBS documentRef, object ctrl)
        {
            int id = 0;
            bool reading = true;
            // Public instance properties are looked up once and indexed by GetFieldFromTab for
            // every child element.
            PropertyInfo[] tabInfo = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            if (reader.Name != this.GetType().Name) return false;
            XmlReader subTree = reader.ReadSubtree();
            while (subTree.Read())
            {
                switch (subTree.NodeType)
                {
                    case XmlNodeType.Element:
                        // Each new element turns off plain-text reading until it is known that the
                        // matched property has no BSAttribute.
                        reading = false;
                        id = GetFieldFromTab(subTree.Name.ToLower(), tabInfo);
                        if (id != -1)
                        {
                            // A property carrying a BSAttribute must hold an object that
                            // implements ISerializeXMLBS. Its own Deserialize consumes the
                            // element, and any failure, or a value of another kind, aborts the
                            // whole load with false.
                            if (tabInfo[id].GetCustomAttributes(typeof(BSAttribute), false).Length > 0)
                            {
                                object o = tabInfo[id].GetValue(this, null);
                                if (o.GetType().GetInterface("ISerializeXMLBS") != null)
                                {
                                    ISerializeXMLBS v = o as ISerializeXMLBS;
                                    if (v != null)
                                    {
                                        if (!v.Deserialize(subTree, documentRef, ctrl))
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                // A matched property without a BSAttribute takes the element's
                                // text value directly in the Text case below.
                                reading = true;
                            }
                        }
                        break;
                    case XmlNodeType.Text:
                        if (reading == true)
                        {
                            // The text is converted to the property's type through
                            // Convert.ChangeType. For example, the text "12" for an int property
                            // becomes 12. The index then moves on to the next property in the
                            // array.
                            tabInfo[id].SetValue(this, Convert.ChangeType(subTree.Value, tabInfo[id].PropertyType), null);
                            id++;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Reaching the end of the subtree without a failed part counts as success, even if
            // some elements matched no property.
            return true;
        }

        /// <summary>
        /// Empties every collection in place without replacing the objects. Errors is checked for
        /// null because the public constructor never creates it. The other parts are cleared
        /// without a check and are expected to exist.
        /// </summary>
        public bool ClearData()
        {
            accounts.Clear();
            accountsJoints.Clear();
            if (errors != null)
            {
                Errors.Clear();
            }
            journals.Clear();
            journalsJoints.Clear();
            profitCentersAxis.Clear();
            profitCentersAxisJoints.Clear();
            return true;
        }

        /// <summary>
        /// Each Save method passes a null name and leaves the element naming to the collection's
        /// own SaveAsXml.
        /// </summary>
        public bool SaveAccounts(String filename, object ctrl)
        {
            return this.accounts.SaveAsXml(filename, null, ctrl);
        }

        public bool SaveJournals(String filename, object ctrl)
        {
            return this.journals.SaveAsXml(filename, null, ctrl);
        }
        public bool SaveProfitCentersAxis(String filename, object ctrl)
        {
            return this.profitCentersAxis.SaveAsXml(filename, null, ctrl);
        }

        /// <summary>
        /// A missing file gives false before any reading starts. Otherwise the collection loads
        /// itself with no document reference.
        /// </summary>
        public bool LoadAccounts(String filename, object ctrl)
        {
            if (!File.Exists(filename))
            {
                return false;
            }
            return this.accounts.LoadAsXml(filename, null, ctrl);
        }

        public bool LoadJournals(String filename, object ctrl)
        {
            if (!File.Exists(filename))
            {
                return false;
            }
            return this.journals.LoadAsXml(filename, null, ctrl);
        }
        /// <summary>
        /// The same existence check and null document reference apply to profit-center axes as to
        /// accounts and journals.
        /// </summary>
        public bool LoadProfitCentersAxis(String filename, object ctrl)
        {
            if (!File.Exists(filename))
            {
                return false;
            }
            return this.profitCentersAxis.LoadAsXml(filename, null, ctrl);
        }

        /// <summary>
        /// The joint tables are saved the same way as the main collections, each to its own file.
        /// </summary>
        public bool SaveAccountsJoints(String filename, object ctrl)
        {
            return this.accountsJoints.SaveAsXml(filename, null, ctrl);
        }

        public bool SaveJournalsJoints(String filename, object ctrl)
        {
            return this.journalsJoints.SaveAsXml(filename, null, ctrl);
        }

        public bool SaveProfitCentersAxisJoints(String filename, object ctrl)
        {
            return this.profitCentersAxisJoints.SaveAsXml(filename, null, ctrl);
        }

        /// <summary>
        /// Loading a joint table also checks that the file exists first, so a missing file gives
        /// false instead of reaching the collection's loader.
        /// </summary>
        public bool LoadAccountsJoints(String filename, object ctrl)
        {
            if (!File.Exists(filename))
            {
                return false;
            }
            return this.accountsJoints.LoadAsXml(filename, null, ctrl);
        }

        public bool LoadJournalsJoints(String filename, object ctrl)
        {
            if (!File.Exists(filename))
            {
                return false;
            }
            return this.journalsJoints.LoadAsXml(filename, null, ctrl);
        }

        /// <summary>
        /// Profit-center axis joints follow the same pattern, with a null document reference passed
        /// to their loader.
        /// </summary>
        public bool LoadProfitCentersAxisJoints(String filename, object ctrl)
        {
            if (!File.Exists(filename))
            {
                return false;
            }
            return this.profitCentersAxisJoints.LoadAsXml(filename, null, ctrl);
        }
    }
}
