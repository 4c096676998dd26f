/*
 * Lets an application replace its start-up splash image with a chosen picture and show that
 * picture at launch. Generate checks that the image opens and is at least 600 x 400, writes it
 * into a .resources file in a new temporary folder, and compiles an assembly with no source code
 * that embeds only that file, by default as SplashScreen.ssa beside the executable. Show loads
 * that assembly when the file exists, otherwise the entry assembly, and passes it to WPF's
 * SplashScreen with the same resource name. Results are reported in message boxes, errors go to
 * the event log, and fatal errors end the process at once through Exit.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Resources;
using Microsoft.CSharp;
using Drawing = System.Drawing;

namespace Jalrelio.Windows {
    /// <summary>
    /// 提供用于处理启动屏幕图像和程序集的实用工具。
    /// </summary>
    public static class SplashScreenUtility {
        /// <summary>
        /// Output file name; its name without the extension, SplashScreen, also names the embedded
        /// .g.resources stream.
        /// </summary>
        public const string ResourceAssemblyName = "SplashScreen.ssa";
        /// <summary>
        /// Key written by Generate and read by Show; both default overloads use it, so the two
        /// always match.
        /// </summary>
        public const string ResourceName = "Resources/SplashScreen.png";
        private const string EM_INVALID_IMAGE_SIZE = "编译失败，指定的图像文件的尺寸过小，不符合“启动屏幕”图像的最低要求（600 x 400）。";
        private const string EM_INVALID_IMAGE_FORMAT = "编译失败，指定的“启动屏幕”图像文件“{0}”已损坏或该文件没有有效的图像格式。";
        private const string EM_IMAGE_FILE_NOTFOUND = "编译失败，未找到指定的“启动屏幕”图像文件“{0}”或该文件已被删除。";
        private const string EM_COMPILE_FAILED = "编译失败，生成自定义“启动屏幕”文件时发生不可预知的错误，请重试...\r\n{0}";
        private const string EM_COMPILE_SUCCESSFUL = "编译成功，若要恢复默认的“启动屏幕”图像，请删除当前程序根目录下的“{0}”文件即可。";
        private const string EM_INVALID_RESOURCE_ASSEMBLY = "启动失败，位于当前程序根目录下的自定义“启动屏幕”文件“{0}”已被损坏，请手动删除该文件后重试。";
        private static readonly string resourceAssemblyFullPath;

        static SplashScreenUtility() {
            // Resolved against the application base folder, so the file sits beside the program
            // whatever the working directory is.
            resourceAssemblyFullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ResourceAssemblyName);
        } // static SplashScreenUtility() {...}

        /// <summary>
        /// 加载启动屏幕图像文件，验证后用以自定义启动屏幕的图像并编译成“启动屏幕”资源程序集。
        /// </summary>
        /// <param name="imageFile">启动屏幕图像文件完全限定名。</param>
        public static void Generate(string imageFile) {
            Generate(resourceAssemblyFullPath, imageFile, ResourceName);
        } // public static void Generate(string imageFile) {...}

        /// <summary>
        /// 使用指定的参数加载启动屏幕图像文件，验证后用以自定义启动屏幕的图像并编译成“启动屏幕”资源程序集。
        /// </summary>
        /// <param name="outputAssembly">用于定义资源程序集的文件限定名。</param>
        /// <param name="imageFile">启动屏幕图像文件完全限定名。若指定了资源程序集名（用以引用 SplashScreen.g.resources 的-r命令选项值），则验证文件名合法性。</param>
        /// <param name="resourceName">资源名（用以引用某个映像 Resource1.resources 的-r命令选项值），留空则使用 <paramref name="imageFile"/> 定义的文件名和扩展名。</param>
        public static void Generate(string outputAssembly, string imageFile, string resourceName) {
            // A rejected image has already shown its message in VerifyImage; Exit then kills the
            // process, so this method never returns after a failure.
            if(!VerifyImage(imageFile))
                Exit();
            try {
                CompileAssembly(outputAssembly, imageFile, resourceName);
                MessageBox.Show(string.Format(EM_COMPILE_SUCCESSFUL, Path.GetFileName(outputAssembly)), EnvironmentExtended.GetSafeTopLevelCaption("操作成功"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            } catch(Exception e) {
                MessageBox.Show(string.Format(EM_COMPILE_FAILED, e.Message), EnvironmentExtended.GetSafeTopLevelCaption("操作失败"), MessageBoxButton.OK, MessageBoxImage.Hand);
                EventLog.WriteEntry(EnvironmentExtended.EventSource, string.Format("编译启动屏幕程序集时产生异常：\r\n{0}", e.ToString()), EventLogEntryType.Error);
                Exit();
            }
        } // public static void Generate(string outputAssembly, string imageFile, string resourceName) {...}

        /// <summary>
        /// 启动显示“启动屏幕”。
        /// </summary>
        /// <param name="autoClose">用于指示是否在程序启动时自动关闭“启动屏幕”。</param>
        /// <param name="topMost">用于指示应用程序的主窗口是否在显示“启动屏幕”时位于其他所有应用程序的窗口之上。</param>
        public static void Show(bool autoClose = true, bool topMost = false) {
            Show(resourceAssemblyFullPath, ResourceName, autoClose, topMost);
        } // public static void Show(bool autoClose = true, bool topMost = false) {...}

        /// <summary>
        /// 加载指定的资源程序集、资源，然后显示它。
        /// </summary>
        /// <param name="resourceAssembly">用于指定程序集的完全限定名。</param>
        /// <param name="resourceName">形如 {websiteName}/Resources/{imgName}.png。</param>
        public static void Show(string resourceAssembly, string resourceName, bool autoClose = true, bool topMost = false) {
            // When the custom file is missing, the code falls back to the entry assembly, which
            // must then contain resourceName itself.
            try { new SplashScreen(File.Exists(resourceAssembly) ? Assembly.LoadFile(resourceAssembly) : Assembly.GetEntryAssembly(), resourceName).Show(autoClose, topMost); }
            catch(Exception e) {
                // Only a broken custom file is fatal; when the file is absent the exception is
                // swallowed and start-up continues without a splash.
                if(File.Exists(resourceAssembly)) {
                    MessageBox.Show(string.Format(EM_INVALID_RESOURCE_ASSEMBLY, Path.GetFileName(resourceAssembly)), EnvironmentExtended.GetSafeTopLevelCaption("启动失败"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    EventLog.WriteEntry(EnvironmentExtended.EventSource, string.Format("加载自定义“启动屏幕”程序集时产生异常：\r\n{0}", e.ToString()));
                    Exit();
                }
            }
        } // public static void Show(string resourceAssembly, string resourceName, bool autoClose = true, bool topMost = false) {...}

        public static Assembly CompileAssembly(string outputAssembly, string imageFile, string resourceName = null) {
            var csc = new CSharpCodeProvider();
            // No source text is passed, so the assembly carries no code, only the resource added
            // in BuildCompilerParameters.
            var rst = csc.CompileAssemblyFromSource(BuildCompilerParameters(outputAssembly, imageFile, resourceName));
            if(rst.Errors.HasErrors) {
                var message = string.Empty;
                foreach(CompilerError error in rst.Errors)
                    if(!error.IsWarning) message += error.ToString() + "\r\n";
                throw new InvalidOperationException(message);
            }
            return rst.CompiledAssembly;
        } // public static Assembly CompileAssembly(string outputAssembly, string imageFile, string resourceName = null) {...}

        private static CompilerParameters BuildCompilerParameters(string outputAssembly, string imageFile, string resourceName) {
            // The resource file name comes from the output name: for SplashScreen.ssa it is
            // SplashScreen.g.resources, the stream WPF's SplashScreen reads for an assembly named
            // SplashScreen.
            return new CompilerParameters { CompilerOptions = "/optimize", OutputAssembly = outputAssembly, EmbeddedResources = { GenerateResourceFile(Path.GetFileNameWithoutExtension(outputAssembly), imageFile, resourceName) } };
        } // private static CompilerParameters BuildCompilerParameters(string outputAssembly, string imageFile, string resourceName) {...}

        private static string GenerateResourceFile(string assemblyName, string imageFile, string resourceName) {
            // A fresh random folder keeps the fixed-name resource file from clashing with files
            // from earlier runs.
            var di = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            var resourceFile = string.Format(@"{0}\{1}.g.resources", di.FullName, assemblyName);
            using(var resourceWriter = new ResourceWriter(resourceFile))
                resourceWriter.AddResource((resourceName ?? Path.GetFileName(imageFile)).ToLowerInvariant(), File.OpenRead(imageFile), true);
            return resourceFile;
        } // private static string GenerateResourceFile(string assemblyName, string imageFile, string resourceName) {...}

        private static bool VerifyImage(string imageFile) {
            Drawing.Image image = null;
            try {
                // Loaded only to read its size; the finally block disposes it so the file is not
                // held open during compilation.
                image = Drawing.Image.FromFile(imageFile, false);
                // Both sides must meet the minimum: 800 x 300 is rejected because its height is
                // below 400.
                if(image.Width < 600 || image.Height < 400) {
                    MessageBox.Show(EM_INVALID_IMAGE_SIZE, EnvironmentExtended.GetSafeTopLevelCaption("操作失败"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                } else return true;
            } catch(FileNotFoundException e) {
                MessageBox.Show(string.Format(EM_IMAGE_FILE_NOTFOUND, imageFile), EnvironmentExtended.GetSafeTopLevelCaption("操作失败"), MessageBoxButton.OK, MessageBoxImage.Hand);
                EventLog.WriteEntry(EnvironmentExtended.EventSource, string.Format("验证自定义“启动屏幕”图像时产生异常：\r\n{0}", e.ToString()));
                return false;
            } catch(Exception e) {
                MessageBox.Show(string.Format(EM_INVALID_IMAGE_FORMAT, imageFile), EnvironmentExtended.GetSafeTopLevelCaption("操作失败"), MessageBoxButton.OK, MessageBoxImage.Hand);
                EventLog.WriteEntry(EnvironmentExtended.EventSource, string.Format("验证自定义“启动屏幕”图像时产生异常：\r\n{0}", e.ToString()));
                return false;
            } finally { if(image != null) image.Dispose(); }
        } // private static bool VerifyImage(string imageFile) {...}

        private static void Exit() {
            // Kill ends the process immediately, so no finally blocks, shutdown events or further
            // message boxes run.
            Process.GetCurrentProcess().Kill();
        } // private static void Exit() {...}
    } // public static class SplashScreenUtility {...}
} // namespace Jalrelio.Windows
