/*
 * Lets a GUI process allocate and free a Win32 console, optionally removing Close from the console
 * window's system menu, and can capture text written through Console.Out and raise it line by line
 * as an event. Turning RedirectStandardOutput on queues a thread-pool worker that points
 * Console.Out at an anonymous pipe, reads the other end and raises StandardOutputDataReceived for
 * each line until the flag is cleared; clearing it restores the previous writer and closes the
 * pipe, which ends the worker. The flag, a marker of a running worker and the two writers are the
 * only state the worker and callers share.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading;
using Jalrelio.Diagnostics.Contracts;
using Jalrelio.Linq.Expressions;
using Microsoft.Win32.SafeHandles;

namespace Jalrelio {

	/// <summary>
	/// 提供控制台操作的实用工具。
	/// </summary>
	public static class ConsoleUtilities {

		/// <summary>
		/// 当应用程序的标准输出流已重定向至一个异步事件处理程序时发生。
		/// </summary>
		public static event StandardOutputDataReceivedEventHandler StandardOutputDataReceived;

		private static bool s_redirectStandardOutput;

		private static int s_redirectWorkerActive;

		private static TextWriter s_redirectOldOut;

		private static TextWriter s_redirectWriter;

		/// <summary>
		/// 获取或设置一个值，该值指示应用程序的标准输出流是否已重定向到一个异步事件处理程序。
		/// 如果输出流已重定向到对 <see cref="Jalrelio.ConsoleUtilities.StandardOutputDataReceived"/>
		/// 事件的订阅，则为 true；否则为 false。
		/// </summary>
		/// <remarks>
		/// 默认为 <b>false</b>。
		/// </remarks>
		public static bool RedirectStandardOutput {
			get { return s_redirectStandardOutput; }
			set {
				// A worker is queued only when none is running, so setting true while a reader is
				// still active starts no second reader.
				s_redirectStandardOutput = value;
				if (value && Interlocked.CompareExchange(ref s_redirectWorkerActive, 1, 0) == 0) {
					System.Threading.ThreadPool.QueueUserWorkItem(state => RedirectStdOutCallBack(state));
				}
				// Clearing gives Console.Out back at once and closes the pipe, so a reader waiting
				// for a line sees the end of the stream and the worker finishes.
				TextWriter writer = value ? null : Interlocked.Exchange(ref s_redirectWriter, null);
				if (writer != null) {
					Console.SetOut(s_redirectOldOut);
					writer.Close();
				}
			}
		}

		/// <summary>
		/// 为当前应用程序分配控制台。
		/// </summary>
		/// <param name="noCloseButton">指定是否无关闭按钮。
		/// <b>true</b> 表示无关闭按钮，<b>false</b> 则相反。默认为
		/// <b>true</b>。
		/// </param>
		/// <returns>true 为成功，false 为失败。</returns>
		public static bool AllocConsole(bool noCloseButton = true) {

			if (!NativeMethods.AllocConsole()) {
				return false;
			}

			if (!noCloseButton) {
				return true;
			}

			// Reached only when the Close item must go; a missing window handle reports false
			// although the console has already been allocated.
			IntPtr hWnd = NativeMethods.GetConsoleWindow();
			if (hWnd == IntPtr.Zero) {
				return false;
			}

			IntPtr hMenu = NativeMethods.GetSystemMenu(hWnd, IntPtr.Zero);
			NativeMethods.RemoveMenu(hMenu, NativeMethods.SC_CLOSE, NativeMethods.MF_REMOVE);
			return true;
		}

		/// <summary>
		/// 从当前应用程序释放控制台。
		/// </summary>
		/// <returns>true 为成功，false 为失败。</returns>
		public static bool FreeConsole() {
			return NativeMethods.FreeConsole();
		}

		private static void RedirectStdOutCallBack(object state) {

			TextWriter oldOut = Console.Out;

			using (AnonymousPipeServerStream pipeServer = new AnonymousPipeServerStream()) {
				using (StreamWriter sw = new StreamWriter(pipeServer, Console.OutputEncoding)) {
					sw.AutoFlush = true;

					// From here until the restore below, Console.Out writes go into the pipe;
					// AutoFlush makes each write reach the reader at once rather than sitting in
					// the writer's buffer.
					Console.SetOut(sw);
					s_redirectOldOut = oldOut;
					TextWriter redirected = s_redirectWriter = Console.Out;

					RedirectStdOutCore(pipeServer.ClientSafePipeHandle);

					s_redirectWriter = null;
					Console.SetOut(oldOut);
					// Closed through the synchronized writer, as the setter closes it, so the two
					// closes never overlap on the pipe.
					redirected.Close();
				}
			}

			Interlocked.Exchange(ref s_redirectWorkerActive, 0);
			if (s_redirectStandardOutput && Interlocked.CompareExchange(ref s_redirectWorkerActive, 1, 0) == 0) {
				System.Threading.ThreadPool.QueueUserWorkItem(s => RedirectStdOutCallBack(s));
			}
		}

		private static void RedirectStdOutCore(SafePipeHandle clientSafePipeHandle) {

			using (AnonymousPipeClientStream pipeClient = new AnonymousPipeClientStream(PipeDirection.In, clientSafePipeHandle)) {
				using (StreamReader sr = new StreamReader(pipeClient, Console.OutputEncoding)) {
					while (RedirectStandardOutput) {
						// ReadLine blocks, so the flag is tested only after a line arrives; a line
						// that arrives while it is cleared is still raised. Clearing closes the
						// pipe, and ReadLine then returns null, which ends the loop.
						string line = sr.ReadLine();
						if (line == null) {
							break;
						}
						OnStandardOutputDataReceived(line);
					}
				}
			}
		}

		private static void OnStandardOutputDataReceived(string data) {
			// Copying the delegate first means a subscriber removed on another thread after the
			// null check cannot leave a null to invoke.
			var handler = StandardOutputDataReceived;
			if (handler != null) {
				handler(data);
			}
		}

		private static class NativeMethods {

			/// <summary>
			/// Flag and system command passed to RemoveMenu to delete the Close entry from the
			/// window menu.
			/// </summary>
			public const uint MF_REMOVE = 0x1000;
			public const uint SC_CLOSE = 0xF060;

			[DllImport("Kernel32.dll")]
			public static extern bool AllocConsole();

			[DllImport("Kernel32.dll")]
			public static extern bool AttachConsole(UInt32 dwProcessId);

			[DllImport("Kernel32.dll")]
			public static extern bool FreeConsole();

			[DllImport("Kernel32.dll")]
			public static extern IntPtr GetConsoleWindow();

			[DllImport("User32.dll")]
			public static extern IntPtr GetSystemMenu(IntPtr hWnd, IntPtr bRevert);

			[DllImport("User32.dll")]
			public static extern IntPtr RemoveMenu(IntPtr hMenu, UInt32 uPosition, UInt32 uFlags);
		}

		/// <summary>
		/// 表示在接收基本输出时将调用的方法。
		/// </summary>
		/// <param name="data">接收到的数据。</param>
		public delegate void StandardOutputDataReceivedEventHandler(string data);

	}
}
