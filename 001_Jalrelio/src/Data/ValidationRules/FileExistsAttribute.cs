/*
 * Rule that passes only when the value is a string naming a file that exists at the moment
 * Validate runs.
 */
using System;
using System.IO;


namespace Jalrelio.Data.ValidationRules
{
    /// <summary>
    /// 指示指定的属性的值是否是表示磁盘上存在的文件的路径。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class FileExistsAttribute : ValidationRuleAttribute
    {
        #region 初始化操作

        /// <summary>
        /// 使用指定的错误信息初始化 FileExistsAttribute 类的新实例。
        /// </summary>
        /// <param name="errorMessage">验证失败时的错误信息。</param>
        /// <exception cref="ArgumentNullException"><paramref name="errorMessage"/> 不能为空引用。</exception>
        public FileExistsAttribute(string errorMessage = "指定的文件不存在。")
            : base(errorMessage) { }

        #endregion


        #region 验证

        /// <summary>
        /// 运行验证规则。
        /// </summary>
        /// <returns>验证结果为成功时返回 true，否则为 false。</returns>
        public override bool Validate(object value)
        {
            // A non-string value becomes null through as. File.Exists returns false, rather than
            // throwing, for null, empty or invalid paths, for directories, and when the caller
            // lacks permission to read the file.
            return File.Exists(value as string);
        }

        #endregion
    }
}
