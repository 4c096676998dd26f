/*
 * The OLE message filter (IOleMessageFilter) that the calculation windows implement and register
 * with CoRegisterMessageFilter, so calls into AutoCAD's COM server that are rejected while it is
 * busy are retried instead of failing.
 */
using System;
using System.Runtime.InteropServices;

namespace ALRELIN._0._1
{
    [ComImport, Guid("00000016-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMessageFilter
    {
        [PreserveSig]
        int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo);

        [PreserveSig]
        int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType);

        [PreserveSig]
        int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
    }
}
