/*
 * Binds the journal correspondences of the current exchange data to the grid that CtrlJoint builds
 * from the column table: each joint yields four cells, its target journal is checked by the target
 * format, and edits change that journal's code. Which side of a JournalJoint is the source follows
 * format1To2: Ref1 is the source when it is true and the target otherwise, so Source and Target
 * always pick opposite sides.
 */
using System;
using System.Collections;

using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;

namespace TeltaVia
{
	/// <summary>
	/// Journal correspondences: the source journal (code, name) and the target journal it is
	/// joined to. Only the target code can be edited.
	/// </summary>
	public class CtrlJointJournal : CtrlJoint
	{
		public CtrlJointJournal(MainForm main)
			: base(main, "HelpJointJournal.rtf", "Correspondance des journaux", "Chargement des journaux", new string[,]
			{
				{ "SourceCode", "Code source", "" },
				{ "SourceName", "Libellé source", "" },
				{ "TargetCode", "Code destination", "edit" },
				{ "TargetName", "Libellé destination", "" }
			})
		{
		}

		protected override IList Joints
		{
			get { return this.mainForm.CurrentOpenBS.Data.JournalsJoints; }
		}

		private Journal Source(object joint)
		{
			return this.format1To2 ? ((JournalJoint)joint).Ref1 : ((JournalJoint)joint).Ref2;
		}

		private Journal Target(object joint)
		{
			return this.format1To2 ? ((JournalJoint)joint).Ref2 : ((JournalJoint)joint).Ref1;
		}

		protected override object[] Cells(object joint)
		{
			return new object[] { Source(joint).Code, Source(joint).FullName, Target(joint).Code, Target(joint).FullName };
		}

		protected override Errors Check(object joint)
		{
			return this.targetFormat.CheckJournal(Target(joint), false, 0);
		}

		/// <summary>
		/// The column is not consulted because the code is the only editable value, so reading and
		/// writing both go to Target(joint).Code.
		/// </summary>
		protected override string Target(object joint, int column)
		{
			return Target(joint).Code;
		}

		protected override void SetTarget(object joint, int column, string value)
		{
			Target(joint).Code = value;
		}
	}
}
