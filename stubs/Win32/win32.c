/*
 * Stand-in for the Windows kernel32 global atom table and the user32 calls the program makes
 * (built into libActWin32.so, mapped by <dllmap> in Act.exe.config and Act.Framework.dll.config).
 *
 * Global atoms are machine-wide on Windows, so the table lives in a file that every process
 * sees: $TMPDIR/ActGlobalAtoms (one line per atom: number, reference count, name), locked with
 * flock while it is read and written. Atom numbers start at 0xC000 as string atoms do.
 * There is no window system behind the user32 calls: messages posted or sent to a window are
 * not delivered (the calls report failure), GetMessage reports WM_QUIT at once.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/file.h>

#define MAX_ATOMS 4096
#define MAX_NAME 256

typedef struct { unsigned atom; unsigned refs; char name[MAX_NAME * 3]; } entry;

static entry table[MAX_ATOMS];
static int count;

/* UTF-16 (as Mono marshals CharSet.Unicode) to UTF-8, case folded: atom names ignore case. */
static void to_utf8(const uint16_t *s, char *out, size_t size)
{
	size_t n = 0;
	for (; s && *s && n + 4 < size; s++) {
		unsigned c = *s;
		if (c < 0x80) out[n++] = (c >= 'a' && c <= 'z') ? c - 32 : c;
		else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
		else { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
	}
	out[n] = 0;
}

static int open_table(void)
{
	char path[512];
	const char *dir = getenv("TMPDIR");
	snprintf(path, sizeof path, "%s/ActGlobalAtoms", dir && *dir ? dir : "/tmp");
	int fd = open(path, O_RDWR | O_CREAT, 0666);
	if (fd < 0) return -1;
	flock(fd, LOCK_EX);
	FILE *f = fdopen(dup(fd), "r");
	count = 0;
	if (f) {
		while (count < MAX_ATOMS && fscanf(f, "%x %u %767[^\n]\n", &table[count].atom, &table[count].refs, table[count].name) == 3)
			count++;
		fclose(f);
	}
	return fd;
}

static void close_table(int fd, int changed)
{
	if (changed) {
		FILE *f = fdopen(dup(fd), "w");
		if (f) {
			ftruncate(fd, 0);
			lseek(fd, 0, SEEK_SET);
			for (int i = 0; i < count; i++)
				if (table[i].refs > 0)
					fprintf(f, "%04X %u %s\n", table[i].atom, table[i].refs, table[i].name);
			fclose(f);
		}
	}
	flock(fd, LOCK_UN);
	close(fd);
}

static int find(const char *name)
{
	for (int i = 0; i < count; i++)
		if (table[i].refs > 0 && strcmp(table[i].name, name) == 0) return i;
	return -1;
}

unsigned GlobalFindAtomW(const uint16_t *s)
{
	char name[MAX_NAME * 3];
	to_utf8(s, name, sizeof name);
	int fd = open_table();
	if (fd < 0) return 0;
	int i = find(name);
	unsigned atom = i < 0 ? 0 : table[i].atom;
	close_table(fd, 0);
	return atom;
}

unsigned GlobalAddAtomW(const uint16_t *s)
{
	char name[MAX_NAME * 3];
	to_utf8(s, name, sizeof name);
	if (!*name) return 0;
	int fd = open_table();
	if (fd < 0) return 0;
	int i = find(name);
	if (i >= 0) table[i].refs++;
	else if (count < MAX_ATOMS) {
		unsigned atom = 0xC000;
		for (int j = 0; j < count; j++)
			if (table[j].atom >= atom) atom = table[j].atom + 1;
		i = count++;
		table[i].atom = atom;
		table[i].refs = 1;
		strcpy(table[i].name, name);
	}
	unsigned atom = i < 0 ? 0 : table[i].atom;
	close_table(fd, 1);
	return atom;
}

/* Lowers the reference count; the name is gone when it reaches zero. Returns 0 on success. */
unsigned GlobalDeleteAtom(unsigned atom)
{
	int fd = open_table();
	if (fd < 0) return atom;
	unsigned result = atom;
	for (int i = 0; i < count; i++)
		if (table[i].atom == atom && table[i].refs > 0) { table[i].refs--; result = 0; }
	close_table(fd, 1);
	return result;
}

/* user32 */
int SystemParametersInfo(unsigned action, unsigned param, void *pv, unsigned winIni) { return 1; }
int PostMessage(void *hWnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t SendMessage(void *hWnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return 0; }
int ShowWindow(void *hWnd, int cmd) { return 0; }
int GetMessage(void *msg, void *hWnd, unsigned min, unsigned max) { return 0; }
int TranslateMessage(void *msg) { return 0; }
intptr_t DispatchMessage(void *msg) { return 0; }
void *BeginPaint(void *hWnd, void *ps) { return 0; }
int EndPaint(void *hWnd, void *ps) { return 1; }
