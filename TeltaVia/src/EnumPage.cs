namespace TeltaVia
{
	/// <summary>
	/// Pages de l'assistant. MainForm.Display() associe à chacune son contrôle ; Init n'en a pas et
	/// ne sert qu'avant le premier affichage.
	/// </summary>
	public enum EnumPage
	{
		Init,
		FoldersList,
		FoldersNew,
		FolderDetails,
		FormatParams,
		JointsJournals,
		JointsAccounts,
		EntriesDetail,
		Go
	}
}
