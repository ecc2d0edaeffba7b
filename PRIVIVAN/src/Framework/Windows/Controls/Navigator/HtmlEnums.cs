/*
 * Declares value sets for blend style, horizontal alignment, markup tags and attributes, and shape
 * kind and direction; nothing here has behaviour.
 */
using System;
using System.Drawing;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator
{

	public enum BlendFactor
	{
		None,
		Aqua,
		XP
	}

	public enum HorizontalAlignment
	{
		Left,
		Center,
		Right
	}

	/// <summary>
	/// Most elements come as a Begin/End pair, while Text, Img and Br stand alone; the underlying
	/// integers follow declaration order, so inserting a member renumbers every later one.
	/// </summary>
	public enum Tag
	{
		Text,Img,
		PBegin,PEnd,
		SpanBegin,SpanEnd,
		DivBegin,DivEnd,
		CenterBegin,CenterEnd,
		FontBegin,FontEnd,
		BBegin,BEnd,
		IBegin,IEnd,
		UBegin,UEnd,
		Br,
		H1Begin,H1End,
		H2Begin,H2End,
		H3Begin,H3End,
		H4Begin,H4End,
		H5Begin,H5End,
		H6Begin,H6End,
		UlBegin,UlEnd,
		OlBegin,OlEnd,
		LiBegin,LiEnd,
		ABegin,AEnd,
		BodyBegin,BodyEnd,
		TableBegin,TableEnd,
		TdBegin,TdEnd,
		TrBegin,TrEnd,
		HeadBegin,HeadEnd
	}

	public enum Attribute
	{
		None,
		Align,
		Color,
		BgColor,
		Face,Size,
		Src,
		Width,
		Height,
		Index,
		Href
	}

	public enum ShapeKind
	{
		None,
		Arrow
	}

	public enum ShapeType
	{
		Horizontal,
		Vertical,
		DownRight,
		LeftDown,
		DownLeft,
		RightDown
	}

}
