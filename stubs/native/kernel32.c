/* Stands in for kernel32.dll (Windows): the file-mapping calls and GetCommandLine that
 * src/DllWrapper.cs imports. A mapping backed by the paging file (hFile = -1) is a named block
 * of zero-filled memory shared inside this process: the same name gives the same memory, as
 * Win32 named objects do, so the game and the lobby stand-in (stubs/Lobby) running in one process
 * see one block. File-backed mappings are not supported. */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct Mapping {
	struct Mapping *next;
	char *name;          /* NULL for an unnamed mapping */
	unsigned char *mem;
	size_t size;
	int handles;         /* open handles (CreateFileMapping calls not yet closed) */
	int views;           /* views not yet unmapped */
} Mapping;

static Mapping *s_mappings = NULL;
static pthread_mutex_t s_lock = PTHREAD_MUTEX_INITIALIZER;

static void releaseIfUnused(Mapping *m)
{
	Mapping **p;
	if (m->handles > 0 || m->views > 0)
		return;
	for (p = &s_mappings; *p != NULL; p = &(*p)->next) {
		if (*p == m) {
			*p = m->next;
			break;
		}
	}
	free(m->name);
	free(m->mem);
	free(m);
}

/* Returns the mapping object as the handle. An existing name opens that block (its size stays
 * as first created), as Win32 does. */
void *CreateFileMapping(void *hFile, void *lpAttribute, uint32_t flProtect,
	uint32_t dwMaxSizeHigh, uint32_t dwMaxSizeLow, const char *name)
{
	Mapping *m;
	uint64_t size = ((uint64_t)dwMaxSizeHigh << 32) | dwMaxSizeLow;
	(void)lpAttribute;
	(void)flProtect;
	if (hFile != (void *)(intptr_t)-1)
		return NULL;
	pthread_mutex_lock(&s_lock);
	if (name != NULL) {
		for (m = s_mappings; m != NULL; m = m->next) {
			if (m->name != NULL && strcmp(m->name, name) == 0) {
				m->handles++;
				pthread_mutex_unlock(&s_lock);
				return m;
			}
		}
	}
	m = NULL;
	if (size > 0 && size <= (uint64_t)SIZE_MAX) {
		m = (Mapping *)calloc(1, sizeof(Mapping));
		if (m != NULL)
			m->mem = (unsigned char *)calloc(1, (size_t)size);
		if (m != NULL && m->mem == NULL) {
			free(m);
			m = NULL;
		}
	}
	if (m != NULL) {
		m->name = name != NULL ? strdup(name) : NULL;
		m->size = (size_t)size;
		m->handles = 1;
		m->next = s_mappings;
		s_mappings = m;
	}
	pthread_mutex_unlock(&s_lock);
	return m;
}

static Mapping *findHandle(void *handle)
{
	Mapping *m;
	for (m = s_mappings; m != NULL; m = m->next)
		if (m == handle)
			return m;
	return NULL;
}

/* A byte count of 0 maps from the offset to the end of the block. */
void *MapViewOfFile(void *hFileMappingObject, uint32_t dwDesiredAccess,
	uint32_t dwFileOffsetHigh, uint32_t dwFileOffsetLow, int32_t dwNumberOfBytesToMap)
{
	void *view = NULL;
	uint64_t offset = ((uint64_t)dwFileOffsetHigh << 32) | dwFileOffsetLow;
	Mapping *m;
	(void)dwDesiredAccess;
	pthread_mutex_lock(&s_lock);
	m = findHandle(hFileMappingObject);
	if (m != NULL && dwNumberOfBytesToMap >= 0 && offset < m->size
		&& offset + (uint64_t)dwNumberOfBytesToMap <= m->size) {
		m->views++;
		view = m->mem + offset;
	}
	pthread_mutex_unlock(&s_lock);
	return view;
}

int UnmapViewOfFile(void *lpBaseAddress)
{
	Mapping *m;
	int ok = 0;
	unsigned char *p = (unsigned char *)lpBaseAddress;
	pthread_mutex_lock(&s_lock);
	for (m = s_mappings; m != NULL; m = m->next) {
		if (m->views > 0 && p >= m->mem && p < m->mem + m->size) {
			m->views--;
			releaseIfUnused(m);
			ok = 1;
			break;
		}
	}
	pthread_mutex_unlock(&s_lock);
	return ok;
}

/* Only mapping handles exist here. The block is freed once no handle and no view is left. */
int CloseHandle(void *handle)
{
	Mapping *m;
	int ok = 0;
	pthread_mutex_lock(&s_lock);
	m = findHandle(handle);
	if (m != NULL && m->handles > 0) {
		m->handles--;
		releaseIfUnused(m);
		ok = 1;
	}
	pthread_mutex_unlock(&s_lock);
	return ok;
}

/* The process command line from /proc/self/cmdline, arguments joined by spaces (quoted when they
 * hold a space). It is built once and stays owned here, as the process's buffer is on Windows: the
 * caller copies it and frees nothing. */
char *GetCommandLine(void)
{
	char buf[65536];
	size_t len = 0, i, outLen = 0;
	static char *out;
	FILE *f;
	if (out != NULL)
		return out;
	f = fopen("/proc/self/cmdline", "rb");
	if (f != NULL) {
		len = fread(buf, 1, sizeof(buf) - 1, f);
		fclose(f);
	}
	buf[len] = '\0';
	out = (char *)malloc(len * 3 + 1);
	if (out == NULL)
		return NULL;
	for (i = 0; i < len; i += strlen(buf + i) + 1) {
		const char *arg = buf + i;
		int quote = strchr(arg, ' ') != NULL || *arg == '\0';
		if (outLen > 0)
			out[outLen++] = ' ';
		if (quote)
			out[outLen++] = '"';
		memcpy(out + outLen, arg, strlen(arg));
		outLen += strlen(arg);
		if (quote)
			out[outLen++] = '"';
	}
	out[outLen] = '\0';
	return out;
}
