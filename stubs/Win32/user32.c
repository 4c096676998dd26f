/*
 * Stand-in for the Windows API (user32) for running the project under Mono on Linux: only the
 * functions the project imports, with the signatures it declares.
 *
 * Mono's Windows Forms windows are not Win32 windows, so this answers as an idle Windows desktop
 * with no other window: no window is found or enumerated, a window handle given is not one
 * (ERROR_INVALID_WINDOW_HANDLE), a message goes to nobody, a hook is installed and never fires.
 * Nothing here moves the pointer, presses a key or touches the real desktop.
 */
#include <stddef.h>

#include "win32stub.h"

/* Declared returning int and IntPtr. */
intptr_t FindWindow(const char *class_name, const char *window_name)
{
	win32_last_error = ERROR_SUCCESS;
	return 0;
}

/* Returns TRUE having called the callback for no window. */
int32_t EnumWindows(void *callback, int32_t lparam)
{
	return 1;
}

/* Declared as (IntPtr, int, int, int) and as (int, int, int, ref COPYDATASTRUCT). */
int32_t SendMessage(intptr_t hwnd, int32_t msg, int32_t wparam, intptr_t lparam)
{
	win32_last_error = ERROR_INVALID_WINDOW_HANDLE;
	return 0;
}

int32_t PostMessage(void *hwnd, int32_t msg, int32_t wparam, int32_t lparam)
{
	win32_last_error = ERROR_INVALID_WINDOW_HANDLE;
	return 0;
}

/* Declared with IntPtr and with Int32. */
BOOL SetForegroundWindow(intptr_t hwnd)
{
	return 0;
}

void *SetActiveWindow(void *hwnd)
{
	win32_last_error = ERROR_INVALID_WINDOW_HANDLE;
	return NULL;
}

void *GetForegroundWindow(void)
{
	return NULL;
}

BOOL ShowWindow(void *hwnd, int32_t cmd_show)
{
	win32_last_error = ERROR_INVALID_WINDOW_HANDLE;
	return 0;
}

BOOL SetWindowPos(void *hwnd, void *insert_after, int32_t x, int32_t y, int32_t cx, int32_t cy, uint32_t flags)
{
	win32_last_error = ERROR_INVALID_WINDOW_HANDLE;
	return 0;
}

int32_t GetWindowTextW(void *hwnd, uint16_t *text, int32_t max_count)
{
	if (text && max_count > 0)
		text[0] = 0;
	win32_last_error = ERROR_INVALID_WINDOW_HANDLE;
	return 0;
}

int32_t GetClassNameW(void *hwnd, uint16_t *name, int32_t max_count)
{
	if (name && max_count > 0)
		name[0] = 0;
	win32_last_error = ERROR_INVALID_WINDOW_HANDLE;
	return 0;
}

/* Declared with bRevert as IntPtr and as bool. */
void *GetSystemMenu(void *hwnd, intptr_t revert)
{
	win32_last_error = ERROR_INVALID_WINDOW_HANDLE;
	return NULL;
}

/* -1: the menu item does not exist. */
BOOL EnableMenuItem(void *menu, uint32_t item, uint32_t enable)
{
	return -1;
}

/* Declared returning IntPtr. */
intptr_t RemoveMenu(void *menu, uint32_t position, uint32_t flags)
{
	win32_last_error = 1401; /* ERROR_INVALID_MENU_HANDLE */
	return 0;
}

static int32_t last_hook = 0x10000;

int32_t SetWindowsHookEx(int32_t id_hook, void *proc, void *instance, int32_t thread_id)
{
	return __atomic_add_fetch(&last_hook, 4, __ATOMIC_RELAXED);
}

STDCALL BOOL UnhookWindowsHookEx(int32_t hook)
{
	if (!hook)
		win32_last_error = ERROR_INVALID_HOOK_HANDLE;
	return hook != 0;
}

int32_t CallNextHookEx(int32_t hook, int32_t code, int32_t wparam, void *lparam)
{
	return 0;
}

/* The pointer stays where it is, as on a desktop that does not take input from this program. */
BOOL SetCursorPos(int32_t x, int32_t y)
{
	win32_last_error = ERROR_ACCESS_DENIED;
	return 0;
}

void mouse_event(int32_t flags, int32_t dx, int32_t dy, int32_t data, int32_t extra_info)
{
}

/* Refused, as for a program without the shut-down privilege: the session is never ended. */
BOOL ExitWindowsEx(uint32_t flags, uint32_t reason)
{
	win32_last_error = 1314; /* ERROR_PRIVILEGE_NOT_HELD */
	return 0;
}

void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, uint32_t extra_info)
{
}
