/*
 * Identifies where a document is stored by one folder Guid and two format Guids, all written to
 * and read from XML as plain values through HelperXMLBS. It also holds shared relative paths, a
 * root with format and folder subdirectories beneath it, built once for all instances. Check
 * treats the folder information as usable only when the first format Guid is set.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.IO;

using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSPersistance;

namespace BelvoTia.OpenBSBase.OBS
{
  /// <summary>
  /// Definition of the name of the directory where a document is saved
  /// </summary>
  [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  public class FolderInfo : ISerializeXMLBS
  {
    #region Variables
    /// <summary>
    /// Unset Guid fields hold Guid.Empty, which Check tests for.
    /// </summary>
    Guid guid;
    Guid format1Guid;
    Guid format2Guid;

    static string pathRoot;
    static string pathFormats;
    static string pathFolders;
    #endregion

    #region Accesseurs
    [BS(BSXmlType.Value)]
    public Guid Guid
    {
      get { return guid; }
      set { guid = value; }
    }
    [BS(BSXmlType.Value)]
    public Guid Format1Guid
    {
      get { return format1Guid; }
      set { format1Guid = value; }
    }
    [BS(BSXmlType.Value)]
    public Guid Format2Guid
    {
      get { return format2Guid; }
      set { format2Guid = value; }
    }
    /// <summary>
    /// The setters discard the value, so the static constructor alone decides these paths.
    /// </summary>
    internal static string PathRoot { get { return pathRoot; } set { } }
    internal static string PathFormats { get { return pathFormats; } set { } }
    internal static string PathFolders { get { return pathFolders; } set { } }

    #endregion

    /// <summary>
    /// Runs once before first use; with a backslash separator pathFormats becomes RSdir\Formats and
    /// pathFolders RSdir\Dossier. The paths are relative, so they resolve against the process's
    /// current directory.
    /// </summary>
    static FolderInfo()
    {
      pathRoot = "RSdir";
      pathFormats = pathRoot + Path.DirectorySeparatorChar + "Formats";
      pathFolders = pathRoot + Path.DirectorySeparatorChar + "Dossier";
    }
    /// <summary>
    /// Only format1Guid is tested: an empty Guid or Format2Guid still returns true, while an empty
    /// Format1Guid returns false.
    /// </summary>
    public bool Check()
    {
      bool ret = true;
      if (format1Guid == Guid.Empty) return false;
      return ret;
    }
    #region Load/Save
    public bool SaveAsXml(string filename, string name, object ctrl)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public bool LoadAsXml(string filename, OpenBS openBS, object ctrl)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    #endregion

    #region OBSPersistance

    public bool Serialize(XmlWriter writer, string name, object ctrl)
    {
      return HelperXMLBS.Serialize(writer, this, name, ctrl);
    }

    public bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
    {
      return HelperXMLBS.Deserialize(reader, this, ctrl);
    }

    #endregion
  }
}
