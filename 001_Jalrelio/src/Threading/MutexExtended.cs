/*
 * Holds a named Win32 mutex that other processes can open by the same name. The constructor loops
 * until the calling thread owns the mutex, either by creating it as initial owner or by opening
 * and waiting on an existing one. Disposing releases ownership and closes the handle. Wait is a
 * static check that tries briefly to take the named mutex and releases it at once.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

using Microsoft.Win32.SafeHandles;

namespace Jalrelio.Threading {
	public sealed class MutexExtended: IDisposable {
		/// <summary>
		/// The handle is owned from construction until Dispose, and Dispose must run on the thread
		/// that built the object, since Win32 mutex ownership belongs to the thread that acquired
		/// it.
		/// </summary>
		private readonly IntPtr hMutex;

		public MutexExtended(string mutexName) {
			while (true) {
				this.hMutex = NativeMethods.OpenMutex(NativeMethods.SYNCHRONIZE | NativeMethods.MUTEX_MODIFY_STATE, false, mutexName);
				if (this.hMutex == IntPtr.Zero) {
					this.hMutex = NativeMethods.CreateMutex(IntPtr.Zero, true, mutexName);
					// A last error of zero means this call created the mutex and owns it; any
					// other value, such as another process having created it in between, sends the
					// loop back to open and wait on it.
					if (NativeMethods.GetLastError() == NativeMethods.S_OK) {
						return;
					}
					if (this.hMutex != IntPtr.Zero) {
						NativeMethods.CloseHandle(this.hMutex);
					}
				} else {
					var result = NativeMethods.WaitForSingleObject(this.hMutex, NativeMethods.INFINITE);
					switch (result) {
						// An abandoned mutex, whose owner exited without releasing it, still
						// passes ownership to this thread, so it counts as acquired.
						case NativeMethods.WAIT_ABANDONED_0:
						case NativeMethods.WAIT_OBJECT_0:
							return;
						case NativeMethods.WAIT_TIMEOUT:
						case NativeMethods.WAIT_FAILED:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Returns true when no mutex of that name exists, or when it could be taken and released
		/// at once; returns false when it is held or the open or wait fails.
		/// </summary>
		public static bool Wait(string mutexName) {
			var hMutex = NativeMethods.OpenMutex(NativeMethods.SYNCHRONIZE | NativeMethods.MUTEX_MODIFY_STATE, false, mutexName);
			if (hMutex == IntPtr.Zero) {
				return NativeMethods.GetLastError() == NativeMethods.ERROR_FILE_NOT_FOUND;
			}
			var result = NativeMethods.WaitForSingleObject(hMutex, NativeMethods.WAIT_TIMEOUT);
			switch (result) {
				case NativeMethods.WAIT_ABANDONED_0:
				case NativeMethods.WAIT_OBJECT_0:
					NativeMethods.ReleaseMutex(hMutex);
					NativeMethods.CloseHandle(hMutex);
					return true;
				case NativeMethods.WAIT_TIMEOUT:
				case NativeMethods.WAIT_FAILED:
					break;
			}
			NativeMethods.CloseHandle(hMutex);
			return false;
		}

		/// <summary>
		/// This is an explicit implementation, so the object must be disposed through IDisposable,
		/// typically with a using statement.
		/// </summary>
		void IDisposable.Dispose() {
			NativeMethods.ReleaseMutex(this.hMutex);
			NativeMethods.CloseHandle(this.hMutex);
		}

		private static class NativeMethods {
			internal const uint S_OK = uint.MinValue;
			internal const uint ERROR_FILE_NOT_FOUND = 2;

			internal const int SYNCHRONIZE = 0x00100000;

			internal const int MUTANT_QUERY_STATE = 0x00000001;

			internal const int MUTEX_MODIFY_STATE = 0x00000001;
			internal const uint INFINITE = uint.MaxValue;

			internal const uint WAIT_ABANDONED_0 = 0x00000080;
			internal const uint WAIT_OBJECT_0 = 0x00000000;
			internal const uint WAIT_TIMEOUT = 258;
			internal const uint WAIT_FAILED = 0xFFFFFFFF;

			[DllImport("Kernel32.dll", EntryPoint = "OpenMutex", SetLastError = true,
				CharSet = CharSet.Auto), ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
			//http://msdn.microsoft.com/en-us/library/ms684316(v=vs.85).aspx
			internal static extern IntPtr OpenMutex(int dwDesiredAccess, bool bInheritHandle, string lpName);

			[DllImport("Kernel32.dll", EntryPoint = "CreateMutex", SetLastError = true,
				CharSet = CharSet.Auto), ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
			//http://msdn.microsoft.com/en-us/library/ms682411(VS.85).aspx
			internal static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

			[DllImport("Kernel32.dll", EntryPoint = "ReleaseMutex", SetLastError = true),
				ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
			//http://msdn.microsoft.com/en-us/library/ms685066(VS.85).aspx
			internal static extern bool ReleaseMutex(IntPtr hMutex);

			[DllImport("Kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
			//http://msdn.microsoft.com/en-us/library/ms724211(VS.85).aspx
			internal static extern bool CloseHandle(IntPtr hObject);

			[DllImport("Kernel32.dll", EntryPoint = "WaitForSingleObject", SetLastError = true),
				SuppressUnmanagedCodeSecurity, SecurityCritical]
			//http://msdn.microsoft.com/en-us/library/ms687032(VS.85).aspx
			internal static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

			[DllImport("Kernel32.dll", EntryPoint = "GetLastError")]
			//http://msdn.microsoft.com/en-us/library/ms679360(VS.85).aspx
			internal static extern uint GetLastError();
		}
	}
}
