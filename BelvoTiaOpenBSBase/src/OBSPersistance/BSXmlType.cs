using System;

namespace BelvoTia.OpenBSBase.OBSPersistance
{
    /// <summary>
    /// Type de champs Xml pour le serializing d'objets persistants
    /// </summary>
    public enum BSXmlType
    {
        /// <summary>
        /// Value writes the property as a simple field, Object writes it as a nested object, and
        /// Ignore leaves it out.
        /// </summary>
        Value,
        Object,
        Ignore
    }
}
