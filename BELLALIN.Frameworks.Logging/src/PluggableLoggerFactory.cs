/*
 * Exposes one object as both a plugin and a logger factory, so the plugin host gets the object
 * itself back as the factory interface. One AppLogger is held for the object's lifetime and shared
 * by every ModularLogger the factory creates. The constructor fills PluginParams with defaults and
 * builds that logger. UpdatePluginParams copies incoming values into PluginParams and into a new
 * configuration, then re-initializes the shared logger with it.
 */
using System;

using BELLALIN.Interfaces.Logging;
using BELLALIN.Interfaces.Plugins;
using BELLALIN.Types;


namespace BELLALIN.Frameworks.Logging
{
    public class PluggableLoggerFactory : IPluggable<ILoggerFactory<ILogger>>, ILoggerFactory<ILogger>
    {
        /// <summary>
        /// Shared by every logger this factory creates; being readonly, it is reconfigured through
        /// InitLoggers rather than replaced.
        /// </summary>
        private readonly AppLogger _logger;
        

        public Type GetInterfaceType() {
            return typeof(ILoggerFactory<ILogger>);
        }

        public ILoggerFactory<ILogger> GetObject() {
            return this;
        }


        public dynamic PluginParams { get; private set; }

        /// <summary>
        /// Each chained assignment stores the converted value in PluginParams and then in the
        /// configuration, so the two agree. Returns true whenever no exception is thrown.
        /// </summary>
        public bool UpdatePluginParams(dynamic dp) {
            var config = new AppLoggerConfiguration {
                    LogPrefix = PluginParams.logPrefix = dp.logPrefix,
                    LogOption = PluginParams.logOptions = DynamicParams.ConvertToPositiveInt(dp.logOptions, 5),
                    LogLevel = PluginParams.v = AppLogger.ConvertFromInt(Convert.ToInt32(dp.v)),
                    TraceLogLevel = PluginParams.traceLogLevel = AppLogger.ConvertFromInt(Convert.ToInt32(dp.traceLogLevel)),
                    ConsoleLogLevel = PluginParams.consoleLogLevel = AppLogger.ConvertFromInt(Convert.ToInt32(dp.consoleLogLevel)),
                    FacilityId = PluginParams.facilityId = DynamicParams.ConvertToPositiveInt(dp.facilityId, 0),
                    PrintDebugLevel = PluginParams.printDebugLevel = DynamicParams.ConvertToBool(dp.printDebugLevel, true),
                    PrintVerboseException = PluginParams.printVerboseException = DynamicParams.ConvertToBool(dp.printVerboseException, true)
                };

            // Only a non-null value replaces these two settings; otherwise PluginParams keeps its
            // earlier value and the configuration property is left unset.
            if (dp.logEventModuleName != null) {
                config.EventModuleName = PluginParams.logEventModuleName = dp.logEventModuleName;
            }

            if (dp.logEventFilePath != null) {
                config.EventFilePath = PluginParams.logEventFilePath = dp.logEventFilePath;
            }

            // Runs after every setting is gathered, so the logger is initialized from one complete
            // configuration.
            _logger.InitLoggers(config);

            return true;
        }

        public void Terminate() {
        }


        /// <summary>
        /// Each call returns a new ModularLogger over the same shared AppLogger, tagged with the
        /// given name and level.
        /// </summary>
        public ILogger CreateLoggerInstance(string loggerName, DebugLevelType logLevel) {
            return new ModularLogger(_logger, logLevel, loggerName);
        }




        #region Implementation

        /// <summary>
        /// Private, so code outside this class cannot create an instance with new.
        /// </summary>
        private PluggableLoggerFactory() {
            PluginParams = new DynamicParams();
            {
                PluginParams.v = 7;
                PluginParams.traceLogLevel = 7;
                PluginParams.consoleLogLevel = 0;
                PluginParams.facilityId = 0;
                PluginParams.logPrefix = null;
                PluginParams.logOptions = 5;
                PluginParams.logEventFilePath = "";
                PluginParams.logEventModuleName = "";
                PluginParams.printDebugLevel = true;
                PluginParams.printVerboseException = true;
            }

            _logger = new AppLogger(null);
        }

        #endregion
    }
}
