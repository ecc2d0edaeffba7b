using System.Collections.Generic;
using System.Runtime.InteropServices;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;
using BelvoTia.LorvaLor;
using System;

namespace BelvoTia.OpenBSFormats
{
    [Guid("3B7528F7-BD2A-42FC-85A8-9B30336244AA")]
    public class FormatIsagriV2 : FormatIsagri
    {
        private StringSplitter getFields = new StringSplitter();

        /// <summary>
        /// Fixed field widths in enEntry order: 3,3,2,8,8,30,65,1, for 120 characters per entry
        /// record.
        /// </summary>
        private int[] entryFieldsLength = { 3, 3, 2, 8, 8, 30, 65, 1 };
        public override int[] EntryFieldsLength { get { return entryFieldsLength; } }

        private enum enEntry
        {
            Constante,
            Spaces,
            JournalCode,
            Date,
            VoucherNumber,
            Purpose,
            Split,
            FlagDelECR
        }

        public FormatIsagriV2()
        {
            // Identification du format.
            this.Guid = typeof(FormatIsagriV2).GUID;	// Pour COM.
            this.FormatVersion = "1.0.2";							    // Version du format.
            this.FormatName = "ISAGRI - ISACOMPTA Version 13.0";        // Nom du format.
            this.FormatShortName = "ISAGRI";							// Nom court du format.
            this.FormatHelpName = "Isagri";							    // Nom du format utilisé dans l'aide.

            this.Logiciel = "ISAGRI - ISACOMPTA Version 13.0";          // Nom du logiciel.
            this.LogicielVersion = "13.0";								// Version du logiciel comptable.

            // Isagri records are cut by position using EntryFieldsLength, not by a separator
            // character.
            this.getFields.FixedLength = true;

            // Le format n'est pas encore exportable.
            this.Exportable = false;
        }

        // retourne une nouvelle instance de cette classe.
        public override FormatRS Create()
        {
            return new FormatIsagriV2();
        }

        /// <summary>
        /// Only records whose last one-character flag is "1" are treated as entry records by the
        /// base import.
        /// </summary>
        protected override bool CheckECRLine(List<string> Line)
        {
            return Line[(int)enEntry.FlagDelECR] == "1";
        }
    }
}
