/*
 * Extension methods on byte arrays that turn BinaryFormatter output back into an object, and that
 * GZip-compress or decompress raw bytes. The methods share no state. Decompress reverses Compress,
 * so the two can wrap serialized bytes before they are stored or sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Linq;

namespace CADLocation
{
    /// <summary>
    /// 2-矩阵与压缩
    /// </summary>
    public static class DataHelp
    {
        /// <summary> 
        /// byte矩阵序列化为对象
        /// </summary> 
        public static object ToObject(this byte[] datas)
        {
            // Stays null when deserialization throws, so callers get null both for null input and
            // for unreadable bytes.
            object returnObj = null;

            if (datas == null)
            {

                return null;
            }
            using (MemoryStream stream = new MemoryStream(datas))
            {
                try
                {
                    System.Runtime.Serialization.IFormatter outer1 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    System.Runtime.Serialization.IFormatter outer = outer1;
                    System.IO.MemoryStream outer0 = stream;

                    // Reads the object graph starting at position 0 of the wrapped array.
                    returnObj = outer.Deserialize(outer0);
                }
                catch (Exception ex)
                {

                    // Failures are written to the console with this prefix, not rethrown.
                    string tmp = "【ToObject】";
                    var ex2 = ex;
                    Console.WriteLine(tmp + ex2.Message);
                }

            }

            return returnObj;

        }

        /// <summary>
        /// AAAA压缩AAAA
        /// </summary>
        public static byte[] Compress(this byte[] data)

        {


            {

                {
                    System.IO.MemoryStream ms = new MemoryStream();
                    try
                    {
                        using (var compressedzipStream = new GZipStream(ms, CompressionMode.Compress, true))
                        {
                            // A null array throws NullReferenceException here, because data.Length
                            // is read before anything else.
                            compressedzipStream.Write(data, 0, data.Length);
                            // Closing flushes the remaining compressed bytes and the GZip trailer
                            // into ms. Calling ToArray before this would return incomplete output.
                            // leaveOpen true keeps ms from being disposed along with the GZip
                            // stream.
                            compressedzipStream.Close();
                            byte[] tarray = ms.ToArray();
                            return tarray;
                        }

                    }
                    finally
                    {
                        // Runs after ToArray has copied the bytes, so the returned array is
                        // unaffected.
                        if (ms != null)
                            ms.Dispose();
                    }
                }

            }

        }//压缩

        /// <summary>
        /// AAA解压AAAA
        /// </summary>
        public static byte[] Decompress(this byte[] data)
        {

            using (MemoryStream stream2 = new MemoryStream(data))
            {
                MemoryStream stream = new MemoryStream();
                try
                {
                    // Corrupt or non-GZip input is not caught here, so the exception reaches the
                    // caller.
                    GZipStream stream1 = new GZipStream(stream2, CompressionMode.Decompress);
                    try
                    {
                        // Reads until the GZip data ends, so the decompressed size need not be
                        // known in advance.
                        stream1.CopyTo(stream);
                        stream1.Close();
                        byte[] outer0 = stream.ToArray();
                        return outer0;
                    }
                    finally
                    {
                        if (stream1 != null)
                        {
                            stream1.Dispose();
                        }
                    }
                }
                finally
                {

                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }

        } //解压缩
    }


}
