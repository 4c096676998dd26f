/*
 * Wraps the kernel32 profile functions to write and read INI values and to list section names or
 * one section's key names, and turns a file's MD5 hash into hex text. The list readers get a
 * buffer of zero-terminated names from kernel32 and split it at each zero byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace CADLocation
{
	public static class WinAPI
	{
		[DllImport("kernel32")]
		private static extern long WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

		[DllImport("kernel32")]
		private static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, byte[] lpReturnedString, uint nSize, string lpFileName);

		public static void ProfileWriteValue(string strSection, string strKey, string strValue, string strFilePath)
		{
			WritePrivateProfileString(strSection, strKey, strValue, strFilePath);
		}

		public static string ProfileReadValue(string strSection, string strKey, string strFilePath)
		{
			StringBuilder stringBuilder = new StringBuilder(255);
			// A missing key or file yields the empty default, and values longer than 254
			// characters are cut off.
			int privateProfileString = GetPrivateProfileString(strSection, strKey, "", stringBuilder, 255, strFilePath);
			return stringBuilder.ToString().Trim();
		}

		public static List<string> ReadSections(string iniFilePath)
		{
			List<string> list = new List<string>();
			byte[] array = new byte[65536];
			// With a null section and key, kernel32 writes every section name, each ending in a
			// zero byte; num excludes the final terminator.
			uint num = GetPrivateProfileString(null, null, null, array, (uint)array.Length, iniFilePath);
			int start = 0;
			for (int i = 0; i < num; i++)
			{
				// Each zero ends one name: for "A\0B\0" with num 4, "A" and "B" are added.
				if (array[i] == 0)
				{
					list.Add(Encoding.Default.GetString(array, start, i - start));
					start = i + 1;
				}
			}
			return list;
		}

		public static List<string> ReadSingleSection(string SectionName, string iniFilePath)
		{
			List<string> list = new List<string>();
			byte[] array = new byte[65536];
			string lpKeyName = null;
			// A null key returns the section's key names, not key=value pairs.
			uint num = GetPrivateProfileString(SectionName, lpKeyName, null, array, (uint)array.Length, iniFilePath);
			int start = 0;
			int i = 0;
			for (; i < num; i++)
			{
				if (array[i] == 0)
				{
					list.Add(Encoding.Default.GetString(array, start, i - start));
					start = i + 1;
				}
			}
			return list;
		}

		public static string GetMD5HashFromFile(string fileName)
		{
			try
			{
				FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
				byte[] array = mD5CryptoServiceProvider.ComputeHash(fileStream);
				fileStream.Close();
				StringBuilder stringBuilder = new StringBuilder();
				for (int i = 0; i < array.Length; i++)
				{
					// "x2" gives two lowercase hex digits per byte, so the 16-byte hash becomes 32
					// characters.
					stringBuilder.Append(array[i].ToString("x2"));
				}
				return stringBuilder.ToString();
			}
			catch (Exception ex)
			{
				// Any failure, such as a missing file, is rethrown as a plain Exception carrying
				// the original message.
				Exception ex2 = new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
				throw ex2;
			}
		}
	}
}
