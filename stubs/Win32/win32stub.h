/*
 * Stand-in for the Windows API (kernel32, user32, ole32) for running the project under Mono on
 * Linux. Shared declarations of the stand-in library libwin32stub.so: the thread's last error
 * code, read by GetLastError, and the Win32 error codes the functions set.
 *
 * Strings: parameters the project declares with the default or Auto CharSet arrive from Mono as
 * UTF-8 (char *); those marshalled as LPWStr arrive as UTF-16 (uint16_t *). C# bool travels as a
 * 4-byte BOOL.
 */
#ifndef WIN32STUB_H
#define WIN32STUB_H

#include <stdint.h>

typedef int32_t BOOL;

#define ERROR_SUCCESS               0
#define ERROR_FILE_NOT_FOUND        2
#define ERROR_ACCESS_DENIED         5
#define ERROR_INVALID_HANDLE        6
#define ERROR_INVALID_PARAMETER     87
#define ERROR_MOD_NOT_FOUND         126
#define ERROR_ALREADY_EXISTS        183
#define ERROR_NOT_OWNER             288
#define ERROR_INVALID_WINDOW_HANDLE 1400
#define ERROR_INVALID_HOOK_HANDLE   1404

/* Only the project's UnhookWindowsHookEx is declared StdCall; that matters on 32-bit x86 alone. */
#if defined(__i386__)
#define STDCALL __attribute__((stdcall))
#else
#define STDCALL
#endif

extern __thread uint32_t win32_last_error;

#endif
