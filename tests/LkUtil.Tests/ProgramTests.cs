/*
 * Starts the built LkUtil executable as a separate process with the given options. Each test then
 * inspects the log and AutomaticActivation.cmd that the run leaves in the test output directory.
 * Run deletes both files first, so each test sees only its own run's output.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using Xunit;

#endregion Using Directives

namespace LkUtil.Tests
{
    public class ProgramTests
    {
        static readonly string LogFile = Path.Combine(AppContext.BaseDirectory, "LkUtil.log");
        static readonly string CommandFile = Path.Combine(AppContext.BaseDirectory, "AutomaticActivation.cmd");

        static string Run(params string[] args)
        {
            File.Delete(LogFile);
            // File.Delete does nothing when the file is missing, so a first run doesn't fail here.
            File.Delete(CommandFile);
            Process.Start(Path.Combine(AppContext.BaseDirectory, "LkUtil"), args).WaitForExit();
            // The log is read only after the process exits; this throws if that run wrote no log.
            return File.ReadAllText(LogFile);
        }

        [Fact]
        public void RefusedKeyLogsCheckTheKeyAndWritesCommand()
        {
            var log = Run("-L", "KEY-7");
            Assert.Contains("LK0001 - Check the key", log);
            Assert.Contains("[KEY-7] was refused", log);
            Assert.Contains("-L KEY-7", File.ReadAllText(CommandFile));
        }

        [Fact]
        public void SimulatedFailureWritesCommandWithoutCheckTheKey()
        {
            // With -F the log reports the failure without the LK0001 hint, yet the command file is
            // still written.
            var log = Run("-L", "KEY-8", "-F");
            Assert.Contains("Failed, error info follows", log);
            Assert.DoesNotContain("LK0001", log);
            Assert.Contains("-L KEY-8", File.ReadAllText(CommandFile));
        }

        [Fact]
        public void NoOptionsDoesNothing()
        {
            Assert.Contains("No command line info, nothing to process.", Run());
            // Run deleted this file beforehand, so this proves the run wrote no command file.
            Assert.False(File.Exists(CommandFile));
        }

        [Fact]
        public void LogIsWritableByEveryone()
        {
            Run("-L", "KEY-9");
            var mode = new FileInfo(LogFile).UnixFileMode;
            Assert.True(mode.HasFlag(UnixFileMode.GroupWrite) && mode.HasFlag(UnixFileMode.OtherWrite));
        }
    }
}
