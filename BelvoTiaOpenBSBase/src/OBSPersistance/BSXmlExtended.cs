namespace BelvoTia.OpenBSBase.OBSPersistance
{
    /// <summary>
    /// Extension pour la saisie des champs Xml dans les objets persants
    /// </summary>
    public enum BSXmlExtended
    {
        /// <summary>
        /// Enum values follow declaration order from zero, so reordering members changes any stored
        /// number.
        /// </summary>
        FullDate,
        BoolTo0or1,
        None
    }
}
