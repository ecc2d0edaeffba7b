/*
 * Defines an attribute that marks any kind of target with an Xml type, an extended setting and a
 * name. Unset parts default to Ignore, None and an empty name.
 */
using System;

namespace BelvoTia.OpenBSBase.OBSPersistance
{

	/// <summary>
	/// BSAttribute is the attribute class for Xml persistence.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited=true)]
	public sealed class BSAttribute : Attribute
	{
		private BSXmlType type = BSXmlType.Ignore;
		private BSXmlExtended extended = BSXmlExtended.None;
		private string name = string.Empty;

		public BSXmlType Type
		{
			get { return type; }
			set { type = value; }
		}

		public BSXmlExtended Extended
		{
			get { return extended; }
			set { extended = value; }
		}

		public string Name
		{
			get { return name; }
			// Null is stored as an empty string, so Name never returns null.
			set { name = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// Being private, this constructor forces every use of the attribute to pass at least a
		/// BSXmlType.
		/// </summary>
		private BSAttribute() {}

		public BSAttribute(BSXmlType ty)
		{
			type = ty;
		}

		public BSAttribute(BSXmlType ty, BSXmlExtended ex)
		{
			type = ty;
			extended = ex;
		}

		public BSAttribute(BSXmlType ty, BSXmlExtended ex, string na)
		{
			type = ty;
			extended = ex;
			// Goes through the Name setter rather than the field, so a null na also becomes an
			// empty string.
			Name = na;
		}
	}

}
