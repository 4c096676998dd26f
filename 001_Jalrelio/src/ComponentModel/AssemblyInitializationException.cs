/*
 * Exception that wraps whatever an initialization routine threw. It keeps the assembly the
 * routines were run for in Assembly and names it in the message. ApplicationServices.Initialize
 * throws it after the initializer thread ends with an error.
 */
using System;
using System.Reflection;

namespace Jalrelio.ComponentModel
{
    /// <summary>
    /// 应用程序的初始化失败时引发的异常。
    /// </summary>
    [Serializable]
    public sealed class AssemblyInitializationException : Exception
    {
        /// <summary>
        /// {0} receives the assembly. A null assembly, as when the entry assembly was used by
        /// default, formats as empty text.
        /// </summary>
        private const string EM_DEFAULT = "应用程序“{0}”的初始化时引发异常。";

        /// <summary>
        /// 获取呼叫程序集。
        /// </summary>
        public Assembly Assembly
        {
            get { return m_assembly; }
        }
        private readonly Assembly m_assembly;

        /// <summary>
        /// 使用指定的呼叫程序集初始化 AssemblyInitializationException 类的新实例。
        /// </summary>
        /// <param name="assembly">呼叫程序集。</param>
        /// <param name="innerException">表示导致此异常的异常对象。</param>
        public AssemblyInitializationException(Assembly assembly, Exception innerException) :
            base(string.Format(EM_DEFAULT, assembly), innerException)
        { m_assembly = assembly; }
    }
}
