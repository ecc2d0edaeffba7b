using System;
using System.ComponentModel;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;
using System.Xml;

namespace BelvoTia.OpenBSBase.OBSMetier
{
	/// <summary>
	///  Une cloture de journal correspond à l'indication de la dernière date d'écriture pour un journal. 
	///  <para>Elles sont nécessaires pour calculer les soldes des comptes des journaux de TVA. Pourquoi me direz vous ?
	///  Tout simplement parce que lorsque l'on récupère des acomptes pour l'exécution de travaux (chantiers), 
	///  la TVA s'applique sur ces acomptes au moment de leur facturation. Or, tous les mois il faut encaisser la TVA
	///  collectée par l'entreprise même si celle (la TVA collectée) n'a pas encore été reversée par le client. C'est le principe
	///  de la TVA sur les encaissements.
	///  </para>
	///   <para> Il faudra calculer le solde de chaque compte du journal des ventes à une date donnée pour
	///          savoir de combien l'entreprise doit être débitée. Ce qui implique de borner la recherche.
	///          Le but de ma classe est de stocker les clotures de journal.</para>
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class EndedJournal :  ISerializeXMLBS
	{
		#region PROPERTIES


			private string code = "";
			[BS(BSXmlType.Value)]
			public  string Code 
			{
				get{ return code;}
				// Outside this assembly, a closure can only be changed by building a new instance.
				internal set 
				{
					// A null code is stored as an empty string, so Code never returns null and
					// callers can compare it without a null check.
					if (value == null)
						code = "" ;
					else
						code = value;
				}
			}

			private DateTime endingDate;
			[BS(BSXmlType.Value)]
			public  DateTime EndingDate 
			{
				get{ return endingDate;}
				internal set {endingDate = value;}
			}
		#endregion

		#region METHODS-CONSTRUCTOR

			public EndedJournal() 
			{
			}
		

			public EndedJournal(string code, DateTime endedDate)
			{
				// Assigning through the property applies the null-to-empty rule to the constructor
				// argument.
				Code = code;
				EndingDate = endedDate;
			}


		#endregion

		#region METHODS-SERIALIZATION - IMPORT-EXPORT

			public bool SaveAsXml(string filename, string name, Object ctrl)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public bool  LoadAsXml(string filename,OpenBS openBS, Object ctrl)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public bool Serialize(XmlWriter writer, string name, Object ctrl)
			{
				 return HelperXMLBS.Serialize(writer, this, name, ctrl);
			}


			public bool Deserialize(XmlReader reader, OpenBS openBS, Object ctrl)
			{
				return HelperXMLBS.Deserialize(reader, this, ctrl);
			}
		#endregion
	}


	/// <summary>
	///  Une échéance correspond à l'indication d'un montant dû à une date donnée.
	///  <para>Il y a des montants Hors taxes (i.e HT) libellés dans la monnaie de l'entreprise
	///  et d'autres libellés dans la monnaie du cours du jour (voucherAmount)</para>
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Due : ISerializeXMLBS
	{
		#region PROPERTIES

		private DateTime date;
		[BS(BSXmlType.Value)]
		public  DateTime Date 
		{
			get{ return date;}
			set {date = value;}
		}

		private Amount hostAmount;
 		/// <summary>
 		/// Both amounts are tagged as objects, while dates and codes are tagged as values.
 		/// </summary>
 		[BS(BSXmlType.Object)]
		public  Amount HostAmount 
		{
			get{ return hostAmount;}
			set {hostAmount = value;}
		}

		private Amount voucherAmount;
		[BS(BSXmlType.Object)]
		public  Amount VoucherAmount 
		{
			get{ return voucherAmount;}
			set {voucherAmount = value;}
		}
		#endregion
		#region METHODS

			public Due(DateTime dateIn, Amount voucherAmount)
			{
				date = dateIn;
				// HostAmount always starts as a new Amount, whichever constructor runs; only the
				// document-currency amount comes from the caller, and a null argument leaves
				// VoucherAmount null.
				hostAmount = new Amount();
				this.voucherAmount = voucherAmount; 
			}

			public Due(DateTime date): this(date, new Amount())
			{
			}


		
			/// <summary>
			/// Date defaults to DateTime.MinValue and both amounts get new instances, so neither
			/// amount is null after construction.
			/// </summary>
			public Due(): this(DateTime.MinValue, new Amount())
			{
			}
		#endregion
		#region METHODS-SAVE-LOAD

			public bool SaveAsXml(string filename, string name, Object ctrl)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public bool  LoadAsXml(string filename,OpenBS openBS, Object ctrl)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public bool Serialize(XmlWriter writer, string name, Object ctrl)
			{

			 return HelperXMLBS.Serialize(writer, this, name, ctrl);

			}


			public bool Deserialize(XmlReader reader, OpenBS openBS, Object ctrl)
			{
				return HelperXMLBS.Deserialize(reader, this, ctrl);
			}
			#endregion
	}
}
