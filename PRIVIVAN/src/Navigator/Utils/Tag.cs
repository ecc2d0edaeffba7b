/*
 * Numbers each HTML tag kind the parser supports. Paired tags get separate Begin and End values,
 * while Text, Img and Br each have a single value.
 */
namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Enumeration des tags Html ( ! => nécessaire )
	/// </summary>
	public enum Tag : int
	{
		/// <summary>
		/// Text is 0, so it is the default value of the enum.
		/// </summary>
		Text = 0,
		Img = 1,
		PBegin = 2,		//!
		PEnd = 3,		//!
		SpanBegin = 4,	//!
		SpanEnd = 5,	//!
		DivBegin =6,	//!
		DivEnd = 7,		//!
		CenterBegin = 8, //!
		CenterEnd = 9,	//!
		FontBegin = 10,	//!
		FontEnd = 11,	//!
		BBegin = 12,	//!
		BEnd = 13,		//!
		IBegin = 14,	//!
		IEnd = 15,		//!
		UBegin = 16,	//!
		UEnd = 17,		//!
		Br = 18,		//!
		/// <summary>
		/// For headings, lists, list items and links, only the End value carries the mark.
		/// </summary>
		H1Begin = 19,	
		H1End = 20,		//!
		H2Begin = 21,	
		H2End = 22,		//!
		H3Begin = 23,	
		H3End = 24,		//!
		H4Begin = 25,	
		H4End = 26,		//!
		H5Begin = 27,	
		H5End = 28,		//!
		H6Begin = 29,	
		H6End = 30,		//!
		UlBegin = 31,	
		UlEnd = 32,		//!
		OlBegin = 33,	
		OlEnd = 34,		//!
		LiBegin = 35,	
		LiEnd = 36,		//!
		ABegin = 37,	
		AEnd = 38,		//!
		/// <summary>
		/// Values from 39 onward carry no mark.
		/// </summary>
		BodyBegin = 39,
		BodyEnd = 40,
		TableBegin = 41,
		TableEnd = 42,
		TdBegin = 43,
		TdEnd = 44,
		TrBegin = 45,
		TrEnd = 46,
		HeadBegin = 47,
		HeadEnd = 48
	}
}
