/*
 * Drives the built program through its command-line switches by starting it with dotnet in a temp
 * folder, then checks its exit codes and the files it writes there. Run sets that folder as the
 * working directory, so the relative names built by InDir and ErrorLog point at the program's
 * output. xUnit makes a new class instance per test, so each test gets its own folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace procIDStatus.Tests
{
    // Runs the built program out of process, as setup scripts do, in a fresh temp folder.
    public class ProgramTests
    {
        private readonly string dir = Directory.CreateTempSubdirectory("procIDStatus").FullName;

        private int Run(params string[] args)
        {
            var info = new ProcessStartInfo("dotnet") { WorkingDirectory = dir, RedirectStandardOutput = true };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "procIDStatus.dll"));
            foreach (string arg in args)
            {
                info.ArgumentList.Add(arg);
            }
            using Process process = Process.Start(info);
            // Stdout is drained before WaitForExit so that a full pipe cannot block the child and
            // hang the wait.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return process.ExitCode;
        }

        private string InDir(string name)
        {
            return Path.Combine(dir, name);
        }

        private string ErrorLog()
        {
            // Where this path is not rooted, Path.Combine places it under the temp folder, and
            // there the program's working directory puts the log; where it is rooted, Combine
            // returns it unchanged.
            return File.ReadAllText(InDir(@"c:\system.sav\logs\procIDerror.txt"));
        }

        [Fact]
        public void CheckFindsRunningProcessComparingIdAsText()
        {
            string id = Environment.ProcessId.ToString();
            Assert.Equal(1, Run("/c", id));
            // A leading zero keeps the number but changes the text, for example 4821 against
            // "04821", so exit 0 shows the id is matched as a string.
            Assert.Equal(0, Run("/c", "0" + id));
        }

        [Fact]
        public void KillEndsTheProcessOrExitsZeroWhenNoneHasTheId()
        {
            using Process sleep = Process.Start("sleep", "60");
            Assert.Equal(1, Run("/k", sleep.Id.ToString()));
            Assert.True(sleep.WaitForExit(5000));
            // Assumes no live process has this id, which exercises the not-found path.
            Assert.Equal(0, Run("/k", "999999999"));
        }

        [Fact]
        public void CopyFolderCopiesTreeAndDoesNotOverwrite()
        {
            Directory.CreateDirectory(InDir("src/sub"));
            File.WriteAllText(InDir("src/sub/a.txt"), "new");
            Assert.Equal(1, Run("/m", "src", "dest"));
            Assert.Equal("new", File.ReadAllText(InDir("dest/sub/a.txt")));

            File.WriteAllText(InDir("dest/sub/a.txt"), "old");
            // The file now exists in dest, so the copy fails: exit 0, the old content stays and
            // the error log is written.
            Assert.Equal(0, Run("/m", "src", "dest"));
            Assert.Equal("old", File.ReadAllText(InDir("dest/sub/a.txt")));
            Assert.StartsWith("Exception in prodID: ", ErrorLog());
        }

        [Fact]
        public void FindInstallCmdIsCaseSensitiveAndLastMatchWins()
        {
            Directory.CreateDirectory(InDir("tree/sub/deeper"));
            File.WriteAllText(InDir("tree/Install.cmd"), "");
            File.WriteAllText(InDir("tree/sub/Install.cmd"), "");
            File.WriteAllText(InDir("tree/sub/deeper/install.cmd"), "");
            // Both Install.cmd files match and the lowercase one does not; the sub folder's file,
            // found after the root one, is the one written.
            Assert.Equal(1, Run("/f", "tree", "out.txt"));
            Assert.Equal(InDir("tree/sub/Install.cmd"), File.ReadAllText(InDir("out.txt")));
        }

        [Fact]
        public void DeletePathRebuildsSwsetupParentUnderC()
        {
            // The path from the SWSetup segment through the next folder is rebuilt on C:, so
            // D:\Temp\SWSetup\app\setup.exe gives C:\SWSetup\app.
            Assert.Equal(1, Run("/d", @"D:\Temp\SWSetup\app\setup.exe", "out.txt"));
            Assert.Equal(@"C:\SWSetup\app", File.ReadAllText(InDir("out.txt")));
        }

        [Fact]
        public void DeletePathWithoutSwsetupWritesErrorLog()
        {
            Assert.Equal(0, Run("/d", @"D:\Temp\app\setup.exe", "out.txt"));
            Assert.StartsWith("Exception in prodID: ", ErrorLog());
            Assert.False(File.Exists(InDir("out.txt")));
        }

        [Fact]
        public void FindDeletePathWritesLastSetBlockValue()
        {
            // The value is the text between the first and second '=' on the last Set block line,
            // so "second=x" yields "second".
            File.WriteAllText(InDir("setup.cmd"), "echo on\nSet block=first\nSet block=second=x\n");
            Assert.Equal(1, Run("/e", "setup.cmd", "out.txt"));
            Assert.Equal("second", File.ReadAllText(InDir("out.txt")));
        }

        [Fact]
        public void TooFewArgumentsAndUnknownSwitchExitCodes()
        {
            // A switch with no further arguments exits with 255.
            Assert.Equal(255, Run("/c"));
            Assert.Equal(0, Run("/z", "1", "out.txt"));
            Assert.False(File.Exists(InDir("out.txt")));
        }
    }
}
