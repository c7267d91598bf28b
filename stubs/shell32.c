/*
 * Stand-in for Windows' shell32.dll recycle-bin calls under Mono on Linux (mapped by the dllmap in
 * src/App.config; built into libshell32.so by src/TALREVIK.csproj). The recycle bin is the desktop
 * trash folder, $XDG_DATA_HOME/Trash, else ~/.local/share/Trash.
 */
#define _XOPEN_SOURCE 500
#include <ftw.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static int64_t nSize, nItems;

static void TrashPath(char *sPath, size_t nLength, const char *sSub)
{
	const char *sData = getenv("XDG_DATA_HOME");
	if (sData != NULL && *sData != '\0')
		snprintf(sPath, nLength, "%s/Trash/%s", sData, sSub);
	else
		snprintf(sPath, nLength, "%s/.local/share/Trash/%s", getenv("HOME") ? getenv("HOME") : "", sSub);
}

static int CountEntry(const char *sPath, const struct stat *oStat, int nType, struct FTW *oFtw)
{
	if (nType == FTW_F || nType == FTW_SL)
	{
		nItems++;
		nSize += oStat->st_size;
	}
	return 0;
}

static int RemoveEntry(const char *sPath, const struct stat *oStat, int nType, struct FTW *oFtw)
{
	if (oFtw->level > 0)
		remove(sPath);
	return 0;
}

/* The count and bytes of the trashed files. SHQUERYRBINFO is cbSize then two 64-bit numbers, at
 * offset 4 in its 20-byte packed form and at offset 8 in its 24-byte aligned form. */
int SHQueryRecycleBin(const void *pszRootPath, void *pSHQueryRBInfo)
{
	char sPath[4096];
	char *pNumbers = (char *)pSHQueryRBInfo + (*(int32_t *)pSHQueryRBInfo == 20 ? 4 : 8);
	nSize = nItems = 0;
	TrashPath(sPath, sizeof sPath, "files");
	nftw(sPath, CountEntry, 16, FTW_PHYS);
	memcpy(pNumbers, &nSize, sizeof nSize);
	memcpy(pNumbers + 8, &nItems, sizeof nItems);
	return 0;
}

/* Deletes everything in the trash: the trashed files and their info records. */
int SHEmptyRecycleBin(void *hwnd, const void *pszRootPath, int dwFlags)
{
	char sPath[4096];
	TrashPath(sPath, sizeof sPath, "files");
	nftw(sPath, RemoveEntry, 16, FTW_DEPTH | FTW_PHYS);
	TrashPath(sPath, sizeof sPath, "info");
	nftw(sPath, RemoveEntry, 16, FTW_DEPTH | FTW_PHYS);
	return 0;
}
