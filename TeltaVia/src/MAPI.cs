using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace TeltaVia
{
	/// <summary>
	/// Hands a message with attachments to the system's default mail client through Simple MAPI
	/// (MAPISendMail in MAPI32.DLL). The client shows the message so the user adds the recipients
	/// and sends it.
	/// </summary>
	public class MAPI
	{
		#region Simple MAPI
		const int MAPI_LOGON_UI = 0x00000001;
		const int MAPI_DIALOG = 0x00000008;

		const int MAPI_E_FAILURE = 2;

		[DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
		static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		class MapiMessage
		{
			public int reserved;
			public string subject;
			public string noteText;
			public string messageType;
			public string dateReceived;
			public string conversationID;
			public int flags;
			public IntPtr originator;
			public int recipCount;
			public IntPtr recips;
			public int fileCount;
			public IntPtr files;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		class MapiFileDesc
		{
			public int reserved;
			public int flags;
			public int position;
			public string path;
			public string name;
			public IntPtr type;
		}
		#endregion

		/// <summary>Full paths of the files to attach.</summary>
		List<string> attachments = new List<string>();

		/// <summary>Ajoute un fichier joint au message</summary>
		/// <param name="path">Chemin complet du fichier</param>
		public bool AddAttachment(string path)
		{
			attachments.Add(path);
			return true;
		}

		/// <summary>Ouvre le message dans le client de messagerie, qui l'envoie à la demande de l'utilisateur</summary>
		/// <returns>Code retour de MAPISendMail, 0 en cas de succès</returns>
		public int SendMailPopup(string subject, string body)
		{
			return SendMail(subject, body, MAPI_LOGON_UI | MAPI_DIALOG);
		}

		int SendMail(string subject, string body, int how)
		{
			MapiMessage message = new MapiMessage();
			message.subject = subject;
			message.noteText = body;
			message.files = GetAttachments(out message.fileCount);

			int result;
			try
			{
				result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, how, 0);
			}
			catch (DllNotFoundException)
			{
				// No Simple MAPI on this system: reported like a client failure.
				result = MAPI_E_FAILURE;
			}
			catch (EntryPointNotFoundException)
			{
				result = MAPI_E_FAILURE;
			}
			finally
			{
				FreeAttachments(message);
			}

			return result;
		}

		/// <summary>
		/// Copies the attachments into one unmanaged block of MapiFileDesc, or returns
		/// IntPtr.Zero when there are none.
		/// </summary>
		IntPtr GetAttachments(out int fileCount)
		{
			fileCount = attachments.Count;
			if (fileCount == 0)
				return IntPtr.Zero;

			int size = Marshal.SizeOf(typeof(MapiFileDesc));
			IntPtr block = Marshal.AllocHGlobal(fileCount * size);

			for (int i = 0; i < fileCount; i++)
			{
				MapiFileDesc file = new MapiFileDesc();
				// -1: the client places the attachment itself.
				file.position = -1;
				file.path = attachments[i];
				file.name = Path.GetFileName(attachments[i]);
				Marshal.StructureToPtr(file, new IntPtr(block.ToInt64() + i * size), false);
			}

			return block;
		}

		void FreeAttachments(MapiMessage message)
		{
			if (message.files == IntPtr.Zero)
				return;

			int size = Marshal.SizeOf(typeof(MapiFileDesc));
			for (int i = 0; i < message.fileCount; i++)
				Marshal.DestroyStructure(new IntPtr(message.files.ToInt64() + i * size), typeof(MapiFileDesc));

			Marshal.FreeHGlobal(message.files);
			message.files = IntPtr.Zero;
			message.fileCount = 0;
		}
	}
}
