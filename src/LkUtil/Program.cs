/*
 * Sets up file logging, parses the command line and, when parsing succeeds, activates the given
 * license key offline. Each activation status is then logged; some statuses also pass the key to
 * Utils.CreateAutomaticActivationCommand. After that, if the log file exists, it is given write
 * rights for everyone.
 */
#region Using Directives

using CommandLine;
using log4net;
using Otl.LicenseManagement;
using Otl.LicenseManagement.Workers;
using MelneRia;
using System.IO;
using System.Reflection;
using System.Threading;

#endregion Using Directives

namespace LkUtil
{
    class Program
    {
        #region Constants

        // Instantiate a Singleton of the Logger
        public static ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Constants

        static void Main(string[] args)
        {
            Utils.ConfigureLoggerFileFullPath("LkUtil.log", recreateFile: false);
            Logger.Info("Application started.");

            Parser.Default.ParseArguments<Options>(args)
              .WithParsed(ActivateAddin)
              .WithNotParsed(arg =>
                {
                    Logger.Info("No command line info, nothing to process.");
                });

            // This step runs whether or not the arguments parsed, so it also runs when no
            // activation was tried.
            string otlLogFile = Utils.GetLoggerFullPath();
            Logger.InfoFormat("Fixing OTL log permissions[{0}]", otlLogFile);
            if (File.Exists(otlLogFile))
            {
                Utils.GrantWriteRightsToEveryone(otlLogFile);
            }
            else
            {
                Logger.Info("Otl log file does not exist yet, cannot fix permissions");
            }

            Logger.Info("Application finished.");
        }

        private static void ActivateAddin(Options options)
        {
            Logger.Info("Attempting to execute command ...");
            var errorInfo = string.Empty;
            // Starting at normal means a simulated failure, which never calls the license manager,
            // still reaches the normal case below and takes the error path.
            var ret = ActivationStatus.normal;

            if (options.SimulateFailure)
            {
                // Waits five seconds and leaves ret at normal, so the run goes through the same
                // error path as a real failure.
                Thread.Sleep(5000);
            }
            else
            {
                ret = LicenseManager.DoActivateOfflineKey(options.LicenseKey, out errorInfo);
            }

            switch (ret)
            {
                case ActivationStatus.success:
                    Logger.Info("Succeeded.");
                    break;
                // Reached on every simulated failure, with errorInfo still empty, and also when
                // the license manager itself returns normal.
                case ActivationStatus.normal:
                    HandleActivationError(options, errorInfo);
                    break;
                case ActivationStatus.invalidActivationKey:
                    Logger.Error("LK0001 - Check the key");
                    HandleActivationError(options, errorInfo);
                    break;
                // Any other status only logs an error, with no call to HandleActivationError, so
                // no automatic activation command is created.
                default:
                    Logger.Error("Unknown activation status");
                    break;
            }
        }

        static void HandleActivationError(Options options, string errorInfo)
        {
            Logger.Info("Failed, error info follows");
            // Logs an empty line when the failure was simulated, because errorInfo was never set.
            Logger.Info(errorInfo);
            Utils.CreateAutomaticActivationCommand(options.LicenseKey);
        }
    }
}
