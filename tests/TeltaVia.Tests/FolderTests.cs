/*
 * Checks two pieces of the business model without the form. A Folder written by SaveAsXml and read
 * back by a separate OpenBS through LoadFolder keeps its names, period, identifiers, identity,
 * transaction, ended journals and format parameters. Entry.Year keeps a four-digit year and widens
 * a two-digit one.
 */
using System;
using System.IO;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using Xunit;

namespace TeltaVia.Tests
{
    public class FolderTests
    {
        [Fact]
        public void FolderSavedAsXmlReadsBackThroughLoadFolder()
        {
            Folder folder = new Folder();
            folder.Name = "Échange test";
            folder.Currency = "EUR";
            folder.Format1To2 = true;
            folder.StartingDate = new DateTime(2024, 1, 1);
            folder.EndingDate = new DateTime(2024, 12, 31);
            folder.InputFile = "/tmp/in.txt";
            folder.FolderInfo.Guid = Guid.NewGuid();
            folder.FolderInfo.Format1Guid = Guid.NewGuid();
            folder.Identity.LastName = "DUPONT SA";
            folder.Identity.Siret = "12345678900011";
            folder.Identity.Phone.Add("0102030405");
            // The transaction is begun before saving so that its Date, compared after reading
            // back, is part of what is written.
            folder.Transaction.BeginTransaction();
            folder.EndedJournals.Add(new EndedJournal("VE", new DateTime(2024, 3, 31)));
            FormatRSParams p = folder.Format2Params;
            p.GeneralLength = 8;
            p.DecimalSeparatorImport = EnumDecimalSeparators.Virgule;
            p.Centralizators.Add(new Centralizator("C", "411"));
            p.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            p.AccountsParams.Add(new AccountParams("41", EnumAccountTypes.Clients));

            // A unique name under the temporary directory keeps runs apart; the file is deleted as
            // soon as it has been read, before the comparisons.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            Assert.True(folder.SaveAsXml(file, null, null));
            // A second OpenBS loads the file, so every value compared comes from the XML and not
            // from the object that was saved.
            OpenBS obs = new OpenBS(new Formats(), true, false);
            Assert.True(obs.LoadFolder(file, null));
            Folder back = obs.Folder;
            File.Delete(file);

            Assert.Equal(folder.Name, back.Name);
            Assert.True(back.Format1To2);
            Assert.Equal(folder.EndingDate, back.EndingDate);
            Assert.Equal(folder.FolderInfo.Guid, back.FolderInfo.Guid);
            Assert.Equal(folder.FolderInfo.Format1Guid, back.FolderInfo.Format1Guid);
            Assert.Equal("DUPONT SA", back.Identity.LastName);
            Assert.Equal("0102030405", back.Identity.Phone[0]);
            Assert.Equal(folder.Transaction.Date, back.Transaction.Date);
            Assert.Equal(new DateTime(2024, 3, 31), back.EndedJournals.DEndedJournal("VE"));
            Assert.Equal(8, back.Format2Params.GeneralLength);
            Assert.Equal(EnumDecimalSeparators.Virgule, back.Format2Params.DecimalSeparatorImport);
            // The Centralizator was built with "C" then "411": the first argument comes back as
            // Format and the second as OpenBS.
            Assert.Equal("411", back.Format2Params.Centralizators[0].OpenBS);
            Assert.Equal("C", back.Format2Params.Centralizators[0].Format);
            Assert.Equal(EnumJournalTypes.AC, back.Format2Params.JournalsParams[0].Value);
            Assert.Equal(EnumAccountTypes.Clients, back.Format2Params.AccountsParams[0].Value);
        }

        [Fact]
        public void EntryYearKeepsFourDigitYearsAndWidensTwoDigitOnes()
        {
            Entry entry = new Entry();
            entry.Year = 1998;
            Assert.Equal(1998, entry.Year);
            // Setting 24 reads back 2024, while 1998 above is kept as set.
            entry.Year = 24;
            Assert.Equal(2024, entry.Year);
        }
    }
}
