/*
 * Stand-in for MAPI32.DLL, the Simple MAPI library of a Windows mail client: this machine has no
 * mail client. TeltaVia's MAPI class (TeltaVia/src/MAPI.cs) calls MAPISendMail to hand a
 * message to the user's mail client; Mono loads this library in its place through the dllmap in
 * TeltaVia.exe.config. Nothing is sent: each message is written as a text file into the folder
 * named by the environment variable TELTAVIA_MAPI_OUTBOX (subject, recipients, each attachment's
 * path, then the text), so a run can read what was sent. With the variable unset, nothing is
 * written and the call fails with MAPI_E_FAILURE, as it does with no mail client.
 *
 * Built by TeltaVia/TeltaVia.csproj: cc -shared -fPIC -o libmapi32.so mapi32.c
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2

/* The Simple MAPI structures; ULONG is 32 bits as on Windows, pointers are native. */
typedef struct
{
	uint32_t ulReserved;
	uint32_t ulRecipClass;
	char *lpszName;
	char *lpszAddress;
	uint32_t ulEIDSize;
	void *lpEntryID;
} MapiRecipDesc;

typedef struct
{
	uint32_t ulReserved;
	uint32_t flFlags;
	uint32_t nPosition;
	char *lpszPathName;
	char *lpszFileName;
	void *lpFileType;
} MapiFileDesc;

typedef struct
{
	uint32_t ulReserved;
	char *lpszSubject;
	char *lpszNoteText;
	char *lpszMessageType;
	char *lpszDateReceived;
	char *lpszConversationID;
	uint32_t flFlags;
	MapiRecipDesc *lpOriginator;
	uint32_t nRecipCount;
	MapiRecipDesc *lpRecips;
	uint32_t nFileCount;
	MapiFileDesc *lpFiles;
} MapiMessage;

static const char *text(const char *s)
{
	return s ? s : "";
}

uint32_t MAPISendMail(uintptr_t session, uintptr_t uiParam, MapiMessage *message, uint32_t flags, uint32_t reserved)
{
	const char *outbox = getenv("TELTAVIA_MAPI_OUTBOX");
	char path[4096];
	static unsigned counter;
	FILE *f;
	uint32_t i;

	if (outbox == NULL || *outbox == '\0' || message == NULL)
		return MAPI_E_FAILURE;

	/* One file a message, named so that several runs and messages do not overwrite each other. */
	snprintf(path, sizeof path, "%s/message-%ld-%d-%u.txt", outbox, (long)time(NULL), (int)getpid(), counter++);
	f = fopen(path, "w");
	if (f == NULL)
		return MAPI_E_FAILURE;

	fprintf(f, "Subject: %s\n", text(message->lpszSubject));
	for (i = 0; i < message->nRecipCount && message->lpRecips != NULL; i++)
		fprintf(f, "To: %s <%s>\n", text(message->lpRecips[i].lpszName), text(message->lpRecips[i].lpszAddress));
	for (i = 0; i < message->nFileCount && message->lpFiles != NULL; i++)
		fprintf(f, "Attachment: %s\n", text(message->lpFiles[i].lpszPathName));
	fprintf(f, "\n%s\n", text(message->lpszNoteText));

	return fclose(f) == 0 ? SUCCESS_SUCCESS : MAPI_E_FAILURE;
}
