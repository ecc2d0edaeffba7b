/*
 * Models a document built from general info, a folder reference and a transaction supplied by the
 * caller, plus journals, accounts, third parties and entries it creates itself. Its typed
 * properties are what HelperXMLBS reads and writes when the document is streamed to or from XML.
 * The BS attribute on each property tags how that helper treats it.
 */
using System;
using System.Xml;
using System.ComponentModel;

using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSPersistance;

using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;

namespace BelvoTia.OpenBSBase.OBS
{
  /// <summary>
  /// The expandable converter lets a property grid open the document and show each child object's
  /// own properties.
  /// </summary>
  [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  public class Document : ISerializeXMLBS
  {
    #region Variables

    /// <summary>
    /// Journals Error
    /// </summary>
    Errors errors;
    Info info;
    Transaction transaction;
    FolderInfo folderInfo;
    Journals journals;
    Accounts accounts;
    ThirdsParties thirdsParties;
    Entries entries;
    #endregion

    #region PropertyGrid
    /// <summary>
    /// Errors alone is tagged Ignore; every other property here is tagged Object.
    /// </summary>
    [BS(BSXmlType.Ignore)]
    public Errors Errors { get { return errors; } protected set { errors = value; } }
    [BS(BSXmlType.Object)]
    public Info Info { get { return info; } protected set { info = value; } }
    [BS(BSXmlType.Object)]
    public FolderInfo FolderInfo { get { return folderInfo; } protected set { folderInfo = value; } }
    [BS(BSXmlType.Object)]
    public Transaction Transaction { get { return transaction; } protected set { transaction = value; } }
    [BS(BSXmlType.Object)]
    public Journals Journals { get { return journals; } protected set { journals = value; } }
    [BS(BSXmlType.Object)]
    public Accounts Accounts { get { return accounts; } protected set { accounts = value; } }
    [BS(BSXmlType.Object)]
    public ThirdsParties ThirdsParties { get { return thirdsParties; } protected set { thirdsParties = value; } }
    [BS(BSXmlType.Object)]
    public Entries Entries { get { return entries; } protected set { entries = value; } }
    #endregion

    #region Constructeurs
    /// <summary>
    /// The three arguments are stored as given, with no null check; errors and the four collections
    /// always get new instances, so those properties are never null after construction.
    /// </summary>
    public Document(Info inf,FolderInfo folder,Transaction trans)
    {
      transaction = trans;
      errors = new Errors();
      info = inf;
      folderInfo = folder;
      journals = new Journals();
      accounts = new Accounts();
      thirdsParties = new ThirdsParties();
      entries = new Entries();
    }
    #endregion

    #region ISerializeXMLBS

    public bool SaveAsXml(string filename, string name, object ctrl)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public bool LoadAsXml(string filename, OpenBS openBS, object ctrl)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public bool Serialize(XmlWriter writer, string name, object ctrl)
    {
      // Passes the document itself, so the helper works from its BS-tagged properties under the
      // element name given.
      return HelperXMLBS.Serialize(writer, this, name, ctrl);
    }

    public bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
    {
      // Fills this existing instance from the reader rather than returning a new document.
      return HelperXMLBS.Deserialize(reader, this, ctrl);
    }
    #endregion
  }
}
