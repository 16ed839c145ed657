/*
 * Stand-in for Windows CE's coredll.dll, the device's system library. It is not the real
 * library: it holds only the seven functions that WinceApi (LineViewLib/src/Windows.cs)
 * calls, enough for LineViewCtl's mouse handlers to run under Mono. It draws nothing.
 * The build compiles it to libcoredll.so beside the program and the tests.
 */
#include <stdint.h>
#include <stdlib.h>

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { void *hwnd; } DC;

static void *focus_window = NULL;
static void *current_cursor = NULL;

void *GetFocus(void)
{
	return focus_window;
}

/* Gives the focus to hwnd and returns the window that had it. */
void *SetFocus(void *hwnd)
{
	void *previous = focus_window;
	focus_window = hwnd;
	return previous;
}

/* Hands out a context for the window; ReleaseDC takes it back. */
void *GetDC(void *hwnd)
{
	DC *dc = malloc(sizeof(DC));
	if (dc != NULL)
		dc->hwnd = hwnd;
	return dc;
}

int ReleaseDC(void *hwnd, void *hdc)
{
	DC *dc = hdc;
	if (dc == NULL || dc->hwnd != hwnd)
		return 0;
	free(dc);
	return 1;
}

int DrawFocusRect(void *hdc, RECT *rect)
{
	return hdc != NULL && rect != NULL;
}

/* A cursor handle is the resource id itself. */
void *LoadCursor(void *instance, int id)
{
	return (void *)(intptr_t)id;
}

void *SetCursor(void *cursor)
{
	void *previous = current_cursor;
	current_cursor = cursor;
	return previous;
}
