/*
 * Numbers result codes from 1 to 29, with OK as the only success value and every other member
 * naming a kind of failure.
 */
namespace BelvoTia.OpenBSBase.OBSError
{
	public enum EnumErrors
	{
		/// <summary>
		/// OK is 1, not 0, so an unset EnumErrors field holds 0, which matches no member.
		/// </summary>
		OK					= 1,
		EException			= 2,
		ELine				= 3,
		EFormat				= 4,
		EFormatParam		= 5,
		EFolder				= 6,
		EDocument			= 7,
		EInfo				= 8,
		EIdentity			= 9,
		EFile				= 10,
		EXml				= 11,
		// analytic error
		EAnalytic			= 12,
		EAccount			= 13,
		EJournal			= 14,
		ECurrency			= 15,
		EVoucher			= 16,
		ELineNumber			= 17,
		EPurpose			= 18,
		EEntry				= 19,
		EDate				= 20,
		EAmount				= 21,
		EMemo				= 22,
		ESens				= 23,
		EType				= 24,
		EApplyingCode		= 25,
		EPointingNumber		= 26,
		EFolderID			= 27,
		EBillCode			= 28,
		EDue				= 29,
	}

}
