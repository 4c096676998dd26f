/*
 * Stand-in for the Windows API (ole32) for running the project under Mono on Linux: only
 * CoRegisterMessageFilter, as the project declares it.
 *
 * No COM server calls into this process here, so the registration succeeds and the filter is
 * never called; no filter was registered before, so the previous one comes back as null.
 */
#include <stddef.h>
#include <stdint.h>

int32_t CoRegisterMessageFilter(void *filter, void **previous)
{
	if (previous)
		*previous = NULL;
	return 0; /* S_OK */
}
