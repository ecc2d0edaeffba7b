/*
 * Decimal separator choice plus a list of formats searchable by Guid as well as by index.
 */
using System;
using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSFormats
{
    /// <summary>
    /// No member equals 0, so a default-initialized value is unnamed; the FormatRSParams
    /// constructor sets Point explicitly.
    /// </summary>
    public enum EnumDecimalSeparators
    {
        Point = 1,
        Virgule = 2
    }

    public class Formats : List<FormatRS>
    {
        #region Properties
        /// <summary>
        /// Retourne le format corresondant ŕ l'index passé en paramčtre
        /// </summary>
        public FormatRS this[Guid index]
        {
            // Scans in list order; the first Guid match wins, and null comes back when none
            // matches.
            get
            {
                foreach (FormatRS format in this)
                {
                    if (format.Guid == index)
                        return format;
                }
                return null;
            }
        }
        #endregion
    }
}
