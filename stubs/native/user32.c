/* Stands in for user32.dll (Windows): the window calls that src/DllWrapper.cs imports. There is
 * one window, belonging to this process, with a fixed fake handle; its title is recorded, and
 * screen and client coordinates are the same. GetWindowText is extra (not imported by the game):
 * it lets a test read the title back. */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define THE_WINDOW ((void *)(intptr_t)0x00010010)

typedef struct { int32_t x; int32_t y; } Point;
typedef int (*WndEnumProc)(void *hwnd, uint32_t lParam);

static char *s_title = NULL;
static pthread_mutex_t s_lock = PTHREAD_MUTEX_INITIALIZER;

/* Reports the one window. As in Win32, the result is 0 when the callback stopped the enumeration
 * by returning 0. */
int EnumWindows(WndEnumProc lpEnumProc, uint32_t lparam)
{
	if (lpEnumProc == NULL)
		return 0;
	return lpEnumProc(THE_WINDOW, lparam) != 0;
}

/* The window belongs to this process; its thread id is the process id (the main thread's id). */
uint32_t GetWindowThreadProcessId(void *hwnd, uint32_t *lpdwProcessId)
{
	if (hwnd != THE_WINDOW) {
		if (lpdwProcessId != NULL)
			*lpdwProcessId = 0;
		return 0;
	}
	if (lpdwProcessId != NULL)
		*lpdwProcessId = (uint32_t)getpid();
	return (uint32_t)getpid();
}

int SetWindowText(void *hwnd, const char *lpString)
{
	char *copy;
	if (hwnd != THE_WINDOW)
		return 0;
	copy = strdup(lpString != NULL ? lpString : "");
	if (copy == NULL)
		return 0;
	pthread_mutex_lock(&s_lock);
	free(s_title);
	s_title = copy;
	pthread_mutex_unlock(&s_lock);
	return 1;
}

/* Copies the title (UTF-8 bytes, cut to nMaxCount - 1) and returns the bytes copied. */
int GetWindowText(void *hwnd, char *lpString, int nMaxCount)
{
	int len = 0;
	if (hwnd != THE_WINDOW || lpString == NULL || nMaxCount <= 0)
		return 0;
	pthread_mutex_lock(&s_lock);
	if (s_title != NULL) {
		len = (int)strlen(s_title);
		if (len > nMaxCount - 1)
			len = nMaxCount - 1;
		memcpy(lpString, s_title, (size_t)len);
	}
	pthread_mutex_unlock(&s_lock);
	lpString[len] = '\0';
	return len;
}

int ScreenToClient(void *hwnd, Point *point)
{
	return hwnd == THE_WINDOW && point != NULL;
}

int ClientToScreen(void *hwnd, Point *point)
{
	return hwnd == THE_WINDOW && point != NULL;
}
