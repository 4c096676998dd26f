/*
 * Runs the RegeditCAD program's non-public static Main through reflection inside a fresh temp
 * folder, then checks the .reg file it writes there. Main runs twice so the assertions can show
 * the second run replaces the file instead of appending. The current directory is restored even if
 * Main throws.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Enterprise.Tests.RegeditCAD
{
    public class RegeditCADTests
    {
        [Fact]
        public void Main_writes_the_registration_of_the_add_in_once_into_the_current_folder()
        {
            var main = Assembly.Load("RegeditCAD").GetType("RegeditCAD.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string old = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                // Run twice: the second run must replace the file, not add to it. Opening the .reg is the
                // Windows shell's part; on this machine it may fail after the file is written.
                for (int i = 0; i < 2; i++)
                    try { main.Invoke(null, new object[] { new string[0] }); }
                    catch (TargetInvocationException) { }
            }
            finally { Environment.CurrentDirectory = old; }

            string[] lines = File.ReadAllText(Path.Combine(dir, "RegeditCAD.reg")).Split('\n');
            Assert.Equal("Windows Registry Editor Version 5.00", lines[0]);
            Assert.Equal(@"[HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R19.1\ACAD-D001:804\Applications\MyCommands] ", lines[1]);
            // The loader path is this test's base folder plus the DLL name, with every backslash
            // doubled as .reg string values need.
            string loader = (AppDomain.CurrentDomain.BaseDirectory + "CADLocation.dll").Replace("\\", "\\\\");
            Assert.Equal("\"LOADER\"=\"" + loader + "\"", lines[3]);
            Assert.Equal(@"[HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R19.1\ACAD-D001:804\Applications\MyCommands\Commands]", lines[6]);
            // 14 entries follow the Commands key; a second run that appended would make this count
            // larger.
            Assert.Equal(14, lines.Length - 7);
            Assert.Contains("\"MeasureLength\"=\"MeasureLength\"", lines);
        }
    }
}
