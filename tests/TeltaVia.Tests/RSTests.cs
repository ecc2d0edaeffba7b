/*
 * Exchange holds helpers shared by the other test classes. They locate test data, make unique
 * temporary directories, build a host-to-partner folder, run a transfer and describe or check
 * errors. RSTests saves an exchange file and loads it back through RS, runs the transfer, and
 * saves the data and the folder. It then opens a new RS on the same directory to check that the
 * folder can be found again and its joints are restored.
 */
using System;
using System.IO;
using BelvoTia;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using Xunit;

namespace TeltaVia.Tests
{
    /// <summary>
    /// Helpers that drive RS as MainForm does: an exchange file, a folder, an import, an export.
    /// </summary>
    public static class Exchange
    {
        /// <summary>
        /// Every folder built by NewFolder uses this Guid as format 1, the host.
        /// </summary>
        public static readonly Guid Host = new Guid("FA15A820-2ABB-45d0-B411-31F110B1E2FE");

        public static string Data(string name)
        {
            // Resolved against the test assembly's base directory, so the Data files must sit next
            // to the built tests.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        public static string NewDirectory()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call makes a directory
            // of its own. The caller must delete it.
            string dir = Path.Combine(Path.GetTempPath(), "teltavia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A folder between the host format and the partner, as the host's exchange file and the
        /// new-exchange page make it.
        /// </summary>
        public static Folder NewFolder(RS rs, Guid partner, bool format1To2, string input, string output)
        {
            Folder folder = new Folder();
            folder.Name = "Essai";
            folder.Currency = "EUR";
            folder.Format1To2 = format1To2;
            folder.StartingDate = new DateTime(2024, 1, 1);
            folder.EndingDate = new DateTime(2024, 12, 31);
            folder.Identity.LastName = "DUPONT SA";
            folder.Identity.Siret = "12345678900011";
            folder.InputFile = input;
            folder.OutputFile = output;
            folder.FolderInfo.Format1Guid = Host;
            // Both formats' parameters are copied from the formats that RS loaded, so the folder
            // starts with their defaults.
            folder.Format1Params.CopyFrom(rs.LorvaLor[Host].ParamsFormat);
            folder.FolderInfo.Format2Guid = partner;
            folder.Format2Params.CopyFrom(rs.LorvaLor[partner].ParamsFormat);
            return folder;
        }

        /// <summary>
        /// Runs the transfer through RS and returns the errors reported; Fatal is 0 on success.
        /// </summary>
        public static BelvoTia.OpenBSBase.OBSError.Errors Transfer(RS rs, Folder folder)
        {
            Assert.True(rs.SetFolder(folder, true, null), Describe(rs.Errors));
            // The export runs only when the import had no fatal error, and its errors are added to
            // the same list.
            var errors = rs.Import(true, null);
            if (errors.Fatal == 0)
                errors.AddRange(rs.Export(true, null));
            return errors;
        }

        /// <summary>
        /// A refused file: a fatal error of the format's own code among the errors, and no exception.
        /// </summary>
        public static void AssertRefused(BelvoTia.OpenBSBase.OBSError.Errors errors, BelvoTia.OpenBSBase.OBSError.EnumErrors code)
        {
            Assert.True(errors.Fatal > 0);
            Assert.True(errors.Fatals.Exists(e => e.Code == code), Describe(errors));
            // A fatal EException would mean the file was refused by an exception rather than by
            // the format's own check.
            Assert.False(errors.Fatals.Exists(e => e.Code == BelvoTia.OpenBSBase.OBSError.EnumErrors.EException), Describe(errors));
        }

        public static string Describe(BelvoTia.OpenBSBase.OBSError.Errors errors)
        {
            string text = string.Empty;
            foreach (var e in errors.Fatals)
                text += e.Code + " " + e.Description + " " + e.Info + " (" + e.LineNumber + ")\n";
            return text;
        }
    }

    public class RSTests
    {
        [Fact]
        public void ExportRunsThroughRSAndTheJointsComeBackAfterAReload()
        {
            string dir = Exchange.NewDirectory();
            RS rs = new RS(dir, dir, dir, true, false);
            Guid ciel = new Guid("6E5C6791-9C7F-4705-A851-2FF32389C5DD");
            Folder exchange = Exchange.NewFolder(rs, ciel, true, Exchange.Data("ITool.txt"), Path.Combine(dir, "out.txt"));
            string exchangeFile = Path.Combine(dir, "exchange.xml");
            // The folder is saved as an exchange file and then loaded through RS.LoadFolder, so
            // the transfer uses a folder that went through the XML round trip.
            Assert.True(exchange.SaveAsXml(exchangeFile, null, null));

            Folder folder = rs.LoadFolder(true, exchangeFile, true, null);
            Assert.NotNull(folder);
            var errors = Exchange.Transfer(rs, folder);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.True(File.ReadAllLines(Path.Combine(dir, "out.txt")).Length >= 4);
            // Both saves write into dir, which is where the second RS reads from.
            Assert.True(rs.SaveData(null));
            Assert.True(rs.SaveFolder(null));

            // The new RS has no state from the first one except what was saved to dir.
            RS again = new RS(dir, dir, dir, true, false);
            // The filter matches on the identity name and the partner Guid, and exactly one saved
            // folder must match.
            Folder filter = new Folder();
            filter.Identity.LastName = "DUPONT SA";
            filter.FolderInfo.Format2Guid = ciel;
            Folders found = again.GetFolders(filter, null);
            Assert.Single(found);
            Assert.Equal(folder.FolderInfo.Guid, found[0].FolderInfo.Guid);
            Assert.True(again.SetFolder(found[0], true, null));
            Assert.Equal(2, again.OpenBS.Data.JournalsJoints.Count);
            Assert.Equal(3, again.OpenBS.Data.AccountsJoints.Count);
            // The restored VE joint keeps the code the import gave it.
            Assert.Equal("VE", again.OpenBS.Data.JournalsJoints.Find(again.OpenBS.GetJournal("VE", Exchange.Host), true).Code);
            // The directory is deleted only if every assertion above passed.
            Directory.Delete(dir, true);
        }
    }
}
