/*
 * Stand-in for AutoCAD: acedCmd of accore.dll, written from the project's caller
 * (004 CADLocation.cs: acedCmd(ResultBuffer.UnmanagedObject), RTNORM = 5100 on success).
 * The command processor lives in the managed stand-in (AutoCAD.Stub, AcadStub.NativeCommands):
 * it hands this library a callback at start-up, and acedCmd passes the argument chain
 * (the command name, then its input) to it and returns what it answers.
 * The callback is kept in the process environment, so that every copy of this library that
 * the program loads (one beside each assembly) reaches the same one.
 * Built by gcc into libaccore.so: gcc -shared -fPIC -o libaccore.so accore.c
 */
#include <stdio.h>
#include <stdlib.h>

#define RTERROR (-5001)
#define HANDLER_VARIABLE "ACADSTUB_CMD_HANDLER"

typedef int (*acadstub_cmd_handler)(void *rb);

void acadstub_set_cmd_handler(acadstub_cmd_handler h)
{
    char text[32];
    snprintf(text, sizeof text, "%p", (void *)h);
    setenv(HANDLER_VARIABLE, text, 1);
}

int acedCmd(void *rbp)
{
    const char *text = getenv(HANDLER_VARIABLE);
    void *h = NULL;
    if (text == NULL || sscanf(text, "%p", &h) != 1 || h == NULL)
        return RTERROR;
    return ((acadstub_cmd_handler)h)(rbp);
}
