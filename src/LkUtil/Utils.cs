/*
 * Configures log4net to write to a file in the application base directory and keeps that file's
 * path in a static field for the other methods. ConfigureLoggerFileFullPath must run before
 * GetLoggerFullPath or CreateAutomaticActivationCommand can return or use a real path.
 */
#region Using Directives

using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using System;
using System.IO;
using System.Reflection;

#endregion Using Directives

namespace MelneRia
{
    public static class Utils
    {
        private static string loggerFullPath;

        public static void ConfigureLoggerFileFullPath(string fileName, bool recreateFile)
        {
            loggerFullPath = Path.Combine(AppContext.BaseDirectory, fileName);
            var layout = new PatternLayout("%date %-5level %logger - %message%newline");
            // AppendToFile is the inverse of recreateFile, so passing true truncates an existing
            // log.
            var appender = new FileAppender { File = loggerFullPath, AppendToFile = !recreateFile, Layout = layout };
            appender.ActivateOptions();
            BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()), appender);
        }

        public static string GetLoggerFullPath()
        {
            return loggerFullPath;
        }

        public static void GrantWriteRightsToEveryone(string path)
        {
            // ORs the group and other write bits into the current mode and keeps every other bit;
            // this API is Unix-only.
            File.SetUnixFileMode(path, File.GetUnixFileMode(path) | UnixFileMode.GroupWrite | UnixFileMode.OtherWrite);
        }

        public static void CreateAutomaticActivationCommand(string licenseKey)
        {
            var commandFile = Path.Combine(Path.GetDirectoryName(loggerFullPath), "AutomaticActivation.cmd");
            // Overwrites the file beside the log with one line: the quoted process path, then -L
            // and the key, for example -L KEY-7.
            File.WriteAllText(commandFile, string.Format("\"{0}\" -L {1}{2}", Environment.ProcessPath, licenseKey, Environment.NewLine));
        }
    }
}
