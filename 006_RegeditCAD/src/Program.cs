/*
 * Builds registry import text that registers CADLocation.dll, taken from the executable's folder,
 * under an AutoCAD application key and lists command names beneath it. Main writes that text to
 * RegeditCAD.reg, then asks the shell to open the file.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace RegeditCAD
{
    class Program
    {
        static void Main(string[] args)
        {
            var fileInfo = new FileInfo("RegeditCAD.reg");
            if (fileInfo != null && fileInfo.Exists)
            {
                // The file is removed first because AppendAllText adds to an existing file, so a
                // second run would otherwise repeat every line.
                fileInfo.Delete();
            }
            var str = GetStr();

            File.AppendAllText("RegeditCAD.reg", str);

            Process process = new Process();
            process.StartInfo.FileName = fileInfo.FullName;
            // On .NET Framework, StartInfo uses the shell by default, so the .reg path opens with
            // whatever program Windows associates with that extension.
            process.Start();         
        }
        static string GetStr()
        {
            List<string> lines = new List<string>();
            lines.Add(string.Format("Windows Registry Editor Version 5.00"));
            lines.Add(string.Format("[HKEY_LOCAL_MACHINE\\SOFTWARE\\Autodesk\\AutoCAD\\R19.1\\ACAD-D001:804\\Applications\\MyCommands] "));
            lines.Add(string.Format("\"LOADCTRLS\"=dword:0000000e"));
            // Backslashes are doubled because .reg string values treat a backslash as an escape,
            // so C:\Tools\ is written as C:\\Tools\\.
            lines.Add(string.Format("\"LOADER\"=\"{0}\"", (AppDomain.CurrentDomain.BaseDirectory + "CADLocation.dll").Replace("\\", "\\\\")));
            lines.Add(string.Format("\"DESCRIPTION\"=\"CommandCollection\""));
            lines.Add(string.Format("\"MANAGED\"=dword:00000001"));
            lines.Add(string.Format("[HKEY_LOCAL_MACHINE\\SOFTWARE\\Autodesk\\AutoCAD\\R19.1\\ACAD-D001:804\\Applications\\MyCommands\\Commands]"));
            // Each command appears under the Commands subkey, and its value repeats its own name.
            lines.Add(string.Format("\"Dictionary\"=\"Dictionary\""));
            lines.Add(string.Format("\"Music\"=\"Music\""));
            lines.Add(string.Format("\"AddMyPlatte\"=\"AddMyPlatte\""));
            lines.Add(string.Format("\"ChangeTextSize\"=\"ChangeTextSize\""));
            lines.Add(string.Format("\"setHandle\"=\"setHandle\""));
            lines.Add(string.Format("\"DropFace\"=\"DropFace\""));
            lines.Add(string.Format("\"DropSolid\"=\"DropSolid\""));
            lines.Add(string.Format("\"MeasureLength\"=\"MeasureLength\""));
            lines.Add(string.Format("\"HandleData\"=\"HandleData\""));
            lines.Add(string.Format("\"ReadBlockData\"=\"ReadBlockData\""));
            lines.Add(string.Format("\"Rede\"=\"Rede\""));
            lines.Add(string.Format("\"CombineFile\"=\"CombineFile\""));
            lines.Add(string.Format("\"ShutDown\"=\"ShutDown\""));
            lines.Add(string.Format("\"FunTest\"=\"FunTest\""));
            // Lines are joined with a bare "\n", and no newline follows the last entry.
            return string.Join("\n", lines);
        }
    }
}
