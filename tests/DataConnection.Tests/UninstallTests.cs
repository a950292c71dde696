/*
 * Checks DeleteClass.Execute, the uninstall step. It deletes the program's shortcuts from the
 * startup folder and the ini file; when the ini file records Backup=True, the file is kept and
 * Backup is written back as False. The constructor creates the ini file's directory, so each test
 * can write the file directly.
 */
using System.IO;
using Xunit;

namespace DataConnection.Tests
{
    public class UninstallTests
    {
        public UninstallTests()
        {
            TestEnvironment.Init();
            Directory.CreateDirectory(Path.GetDirectoryName(IniFile.INI_FILE_NAME));
        }

        static string Shortcut(string name)
        {
            return Path.Combine(TestEnvironment.StartupFolder, name);
        }

        [Fact]
        public void UninstallDeletesShortcutsAndIniFile()
        {
            // Shortcuts with several names, including one with a date in it, must all be deleted.
            string[] shortcuts = { "Data Connection For 61S.lnk", "Data Connection For 62S.lnk", "Data Connection 2015.04.17.lnk" };
            foreach (string name in shortcuts)
            {
                File.WriteAllText(Shortcut(name), "");
            }
            // Marking one shortcut read-only shows that Execute deletes it anyway.
            File.SetAttributes(Shortcut(shortcuts[0]), FileAttributes.ReadOnly);
            File.WriteAllText(IniFile.INI_FILE_NAME, "[fsmdc]\nLanguage=English\n");

            DeleteClass.Execute();

            foreach (string name in shortcuts)
            {
                Assert.False(File.Exists(Shortcut(name)));
            }
            Assert.False(File.Exists(IniFile.INI_FILE_NAME));
        }

        [Fact]
        public void BackedUpIniFileIsKeptWithBackupResetToFalse()
        {
            File.WriteAllText(IniFile.INI_FILE_NAME, "[fsmdc]\nIgnoreDelete=False\nBackup=True\n");

            DeleteClass.Execute();

            Assert.True(File.Exists(IniFile.INI_FILE_NAME));
            // Both the in-memory value and the text in the file read False afterwards.
            Assert.False(IniFile.backup_.value);
            Assert.Contains("Backup=False", File.ReadAllText(IniFile.INI_FILE_NAME));
        }
    }
}
