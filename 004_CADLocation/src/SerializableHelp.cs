/*
 * Saves and loads whole object graphs to files with BinaryFormatter, and appends text to one fixed
 * file. A file made by write can be read back by Read. Read and write swallow their exceptions,
 * while Write passes them on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;

namespace CADLocation
{
    [Serializable]
    public class SerializableHelp
    {
        /// <summary>
        /// 读取本地数据
        /// </summary>
        public static object Read(string filePath)
        {
            try
            {
                object obj = null;
                // A missing file returns null without throwing.
                if (File.Exists(filePath))
                {
                    //读取本地数据
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        obj = bf.Deserialize(fs);
                        fs.Flush();
                        fs.Close();
                    }
                }
                return obj;

            }
            catch (Exception e)
            {
                // Every failure falls through to the return null below, so null means either a
                // missing file or a failed read.
                e.Data.Remove(e.Data.Count - 1);
            }
            return null;

        }


        /// <summary>
        /// 写入本地数据
        /// </summary>
        public static void write(string filePath, object obj)
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                // FileMode.Create truncates any existing file. FileShare.None blocks other handles
                // during the write.
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    //进行序列化
                    bf.Serialize(fs, obj);
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                // Errors are swallowed, so the caller cannot tell whether the file was written.
                e.Data.Remove(e.Data.Count - 1);
            }
        }

        /// <summary>
        /// 追加写入文本
        /// </summary>
        public static void Write(string write)
        {
            try
            {
                // Every call appends to this fixed path with no separator, so callers must add
                // their own line breaks.
                string filePath = @"D:1.TXT";
                //写入文件
                File.AppendAllText(filePath, write, Encoding.UTF8);
            }
            catch (Exception e)
            {
                // Unlike the other two methods, failures here reach the caller.
                throw e;
            }
        }
    }
}
