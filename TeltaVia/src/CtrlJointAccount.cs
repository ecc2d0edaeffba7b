using System;
using System.Collections;

using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;

namespace TeltaVia
{
	/// <summary>
	/// Account correspondences: the source account (general, auxiliary, name) and the target account
	/// it is joined to. Only the target general and auxiliary numbers can be edited.
	/// </summary>
	public class CtrlJointAccount : CtrlJoint
	{
		/// <summary>Column of the target general number; the auxiliary follows it.</summary>
		const int TargetGeneralColumn = 4;

		public CtrlJointAccount(MainForm main)
			: base(main, "HelpJointAccount.rtf", "Correspondance des comptes", "Chargement des comptes", new string[,]
			{
				{ "SourceGeneral", "Général source", "" },
				{ "SourceAuxiliary", "Auxiliaire source", "" },
				{ "SourceName", "Libellé source", "" },
				{ "TargetGeneral", "Général destination", "edit" },
				{ "TargetAuxiliary", "Auxiliaire destination", "edit" },
				{ "TargetName", "Libellé destination", "" }
			})
		{
		}

		protected override IList Joints
		{
			get { return this.mainForm.CurrentOpenBS.Data.AccountsJoints; }
		}

		private Account Source(object joint)
		{
			return this.format1To2 ? ((AccountJoint)joint).Ref1 : ((AccountJoint)joint).Ref2;
		}

		private Account Target(object joint)
		{
			return this.format1To2 ? ((AccountJoint)joint).Ref2 : ((AccountJoint)joint).Ref1;
		}

		protected override object[] Cells(object joint)
		{
			return new object[] { Source(joint).General, Source(joint).Auxiliary, Source(joint).FullName, Target(joint).General, Target(joint).Auxiliary, Target(joint).FullName };
		}

		protected override Errors Check(object joint)
		{
			return this.targetFormat.CheckAccount(Target(joint), false, 0);
		}

		protected override string Target(object joint, int column)
		{
			return column == TargetGeneralColumn ? Target(joint).General : Target(joint).Auxiliary;
		}

		protected override void SetTarget(object joint, int column, string value)
		{
			if (column == TargetGeneralColumn)
				Target(joint).General = value;
			else
				Target(joint).Auxiliary = value;
		}
	}
}
