/*
 * Account format that inherits from FormatEBPIToolV2, narrows its account, auxiliary and
 * journal-code limits, and adds stricter account checks. CheckAccount first runs the base check.
 * If that check reports no fatal error, it requires the class prefix of the general number to be
 * numeric and its first digit to be from 1 to 7. CheckFormatParams only accepts general lengths
 * listed in AllowedAccountSize. The Internal subclass changes only the prefix length and the GUID,
 * so the whole general number must parse.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSResources;

namespace BelvoTia.OpenBSFormats
{
    /// <summary>
    /// The constructor assigns this same GUID string to the Guid property, so the two values must
    /// be changed together.
    /// </summary>
    [Guid("2236A7FE-2F14-42AE-81D8-83B638819C31")]
    public class FormatEBPIToolV3 : FormatEBPIToolV2
    {
        /// <summary>
        /// General account lengths that CheckFormatParams accepts when the general length is not
        /// fixed; the list is public and mutable, so any change after construction changes that
        /// check.
        /// </summary>
        public List<int> AllowedAccountSize;

        public FormatEBPIToolV3()
        {
            Guid = new Guid("2236A7FE-2F14-42AE-81D8-83B638819C31");
            FormatVersion = "2.0.0";
            FormatName = "PRIVIVAN - ITool V2";
            FormatShortName = "EBPIToolV2";
            FormatHelpName = "EBPITool";
            Logiciel = "PRIVIVAN";
            LogicielVersion = "V2.0.0";
            Active = false;

            AccountSizeMin = 3;
            AccountSizeMax = 13;

            AuxiliarySizeMin = 1;
            AuxiliarySizeMax = 8;

            JournalCodeSizeMin = 1;
            JournalCodeSizeMax = 10;

            // 13 is the largest entry in AllowedAccountSize, so the default parameters pass the
            // length check in CheckFormatParams.
            ParamsFormat.GeneralLength = 13;
            ParamsFormat.Auxiliary = true;
            ParamsFormat.AuxiliaryLength = 8;
            ParamsFormat.JournalCodeLength = 10;

            AllowedAccountSize = new List<int> {6, 8, 11, 13};
        }

        /// <summary>
        /// Virtual hook that gives how many leading characters of the general number CheckAccount
        /// treats as the class prefix; the Internal subclass overrides it.
        /// </summary>
        public virtual int RootAccountGeneralLength(Account account)
        {
            return 3;
        }

        /// <summary>
        /// Builds a new instance with constructor defaults, so settings changed on this object are
        /// not carried over.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatEBPIToolV3();
        }

        public override Errors CheckAccount(Account account, bool fullName, int lineNumber)
        {
            var error = base.CheckAccount(account, fullName, lineNumber);
            // The extra checks run only after a base check with no fatal error; each one adds a
            // single fatal error and returns, so a call adds at most one of them.
            if (error.Fatal == 0)
            {
                long classAccount;
                // The first RootAccountGeneralLength characters must parse as a number; with the
                // default of 3, "401000" checks "401". A general number shorter than that length
                // makes Substring throw rather than add an error.
                if (!long.TryParse(account.General.Substring(0, RootAccountGeneralLength(account)), out classAccount))
                {
                    error.Add(new Error(true, EnumErrors.EAccount, Resource.AccountInvalid,
                        Resource.AccountGeneral + " : " + account.General, lineNumber, ""));
                    return error;
                }

                // Only reached once the prefix parsed, so the first character is a digit, unless
                // the prefix had a leading sign that long.TryParse also accepts.
                var classFirstDigit = short.Parse(account.General[0].ToString());
                // Example: "801000" passes the prefix parse as 801, but its first digit 8 is above
                // 7, so the account is rejected; "012000" fails on 0.
                if (classFirstDigit < 1 || classFirstDigit > 7)
                {
                    error.Add(new Error(true, EnumErrors.EAccount, Resource.ItoolV2AccountNotBetween1and7,
                        Resource.AccountGeneral + " : " + account.General, lineNumber, ""));
                    return error;
                }
            }

            return error;
        }

        public override bool CheckFormatParams(Errors errors)
        {
            if (!base.CheckFormatParams(errors))
                return false;
            if (!ParamsFormat.FixedGeneral && !AllowedAccountSize.Contains(ParamsFormat.GeneralLength))
            {
                errors.Add(new Error(true, EnumErrors.EFormatParam,Resource.IToolV2Format2ParamsAccountLenghtInvalid,"",0,""));
                return false;
            }
            return true;
        }

    }

    [Guid("6B5A0CC2-7CF7-4D4A-8618-2B3015C9049F")]
    public class FormatEBPIToolV3Internal : FormatEBPIToolV3
    {
        public FormatEBPIToolV3Internal()
        {
            Guid = new Guid("6B5A0CC2-7CF7-4D4A-8618-2B3015C9049F");

            // Only Guid and Active are set here; every other value comes from the FormatEBPIToolV3
            // constructor, which runs first.
            Active = false;
        }

        /// <summary>
        /// Treats the whole general number as the class prefix, so the whole number must parse for
        /// the account to pass.
        /// </summary>
        public override int RootAccountGeneralLength(Account account)
        {
            return account.General.Length;
        }

        /// <summary>
        /// Overridden so that instances created from this format keep the Internal type and its
        /// whole-number prefix rule.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatEBPIToolV3Internal();
        }
    }
}
