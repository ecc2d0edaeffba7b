using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.IO;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;

using BelvoTia.OpenBSResources;
using BelvoTia.LorvaLor;

namespace BelvoTia.OpenBSFormats
{
    [Guid("4670E797-3E56-45ee-9DAF-11E220113BFB")]
    public class FormatCador6 : FormatCadorDorac
    {
        /// <summary>
        /// This runs after the FormatCadorDorac constructor, so these identity values replace any
        /// set there.
        /// </summary>
        public FormatCador6()
        {
            // Identification du format.
            Guid = typeof(FormatCador6).GUID;					// Pour COM.
            FormatVersion = "1.0.5";								// Version du format.
            FormatName = "CADOR - DORAC Version 6.1.0.16";          // Nom du format.
            FormatShortName = "CADOR";								// Nom court du format.
            FormatHelpName = "CadorDorac6";							// Nom du format utilisé dans l'aide.
            Logiciel = "CADOR - DORAC Version 6.1.0.16";            // Nom du logiciel.
            LogicielVersion = "6.1.0.16";			                // Version du logiciel comptable.
        }

        // retourne une nouvelle instance de cette classe.
        public override FormatRS Create()
        {
            return new FormatCador6();
        }

        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
		{
			Errors errors = new();

			// The progress range is the stream length in bytes, matching the stream position
			// reported at each line.
			HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

			// Lire une première ligne.
			string line = string.Empty;

			int cptr = 0;
            while ((line = streamReader.ReadLine()) != null)
            {
                // cptr counts every line read, skipped ones included, so the error line number
                // matches the physical line in the file.
                cptr++;

				errors.LineNumber = cptr;
				errors.LineContent = line;

				HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                // Only type 2 lines are checked; type 1, type 3, empty lines and lines starting
                // with any other character pass without errors.
                if (!string.IsNullOrEmpty(line) && line[0] is '1')
                {
                    continue;
                }

                // A type-2 record starting with 200000000 is skipped in both the check and the
                // import.
                if (!string.IsNullOrEmpty(line) && line[0] is '2' && line.StartsWith("200000000"))
                {
                    continue;
                }
                else if (!string.IsNullOrEmpty(line) && line[0] is '2')
                {
                    errors.AddRange(CheckEntryLine(true, line, cptr, obs));
                }
                else if (!string.IsNullOrEmpty(line) && line[0] is '3')
                {
                    continue;
                }
            }
			
			return errors;
		}

		protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
		{
			Errors errors = new();

			HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

			// Lire une première ligne.
			string line = string.Empty;

			int cptr = 0;

			Entry entry = null;
            
            while ((line = streamReader.ReadLine()) != null)
            {
                cptr++;

                errors.LineNumber = cptr;
				errors.LineContent = line;

				HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                // A blank line is skipped without closing the current entry, so type 2 lines on
                // either side of it stay in the same Entry.
                if (string.IsNullOrEmpty(line) || line.Length == 0)
                {
                    continue;
                }

                if (line[0] is '1')
                {
                    // Resetting entry makes the next type 2 line open a new Entry.
                    entry = null;
                    continue;
                }

                if (line[0] == '2' && line.StartsWith("200000000"))
                {
                    continue;
                }
                else if (line[0] == '2')
                {
                    // The Entry is created on the first type 2 line after a boundary; for
                    // instance, records 1, 2, 2, 3, 2 produce two entries, holding two lines and
                    // one line.
                    if (entry == null)
                    {
                        entry = new();

                        obs.AddEntry(entry);
                        obs.InNbEntries++;
                    }

                    errors.AddRange(this.ImportEntryLine(entry, line, cptr, obs));
                }
                else if (line[0] == '3')
                {
                    // A type 3 line also ends the current group.
                    entry = null;
                    continue;
                }
            }
			return errors;
		}
    }
}
