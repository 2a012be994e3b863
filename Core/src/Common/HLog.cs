using Microsoft.Extensions.Configuration;
using Serilog;

namespace Folio.Common
{
    /// <summary>
    /// The program's log. Init points Serilog and NLog at one file, named by the setting
    /// Logging:File or else Folio.log in the user's application-data folder.
    /// </summary>
    public static class HLog
    {
        public static string LogFile { get; private set; }

        public static void Init(IConfiguration settings)
        {
            LogFile = settings["Logging:File"];
            if (string.IsNullOrEmpty(LogFile))
                LogFile = System.IO.Path.Combine(HPath.UserAppDataPath, "Folio.log");

            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.File(LogFile, shared: true, flushToDiskInterval: TimeSpan.FromSeconds(1))
                .CreateLogger();

            var config = new NLog.Config.LoggingConfiguration();
            var target = new NLog.Targets.FileTarget("file") { FileName = LogFile, KeepFileOpen = false };
            config.AddRule(NLog.LogLevel.Debug, NLog.LogLevel.Fatal, target);
            NLog.LogManager.Configuration = config;
        }

        /// <summary>
        /// Writes the message to the log and gives it back.
        /// </summary>
        public static string Info(string message)
        {
            Log.Information(message);
            return message;
        }
    }
}
