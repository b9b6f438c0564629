using System;
using NLog;

namespace RalteTec.WpfForm
{
    /// <summary>
    /// 错误日志（NLog，配置见NLog.config）
    /// </summary>
    public static class KDLogger
    {
        private static readonly Logger logger = LogManager.GetLogger("RalteTec");

        public static void Error(string className, string methodName, object message)
        {
            // An exception goes through NLog's exception overload, so its stack trace is kept; any
            // other object is formatted as text.
            if (message is Exception ex)
            {
                logger.Error(ex, "{0}.{1}", className, methodName);
            }
            else
            {
                logger.Error("{0}.{1}: {2}", className, methodName, message);
            }
        }

        /// <summary>
        /// Forwards to the class of the same name in the PublicClass.KDLogger namespace, so both
        /// names write to the same place.
        /// </summary>
        public static class RalteTecLogger
        {
            public static void Error(string message) => PublicClass.KDLogger.RalteTecLogger.Error(message);

            public static void Error(string message, string where) => PublicClass.KDLogger.RalteTecLogger.Error(message, where);

            public static void Error(Exception ex) => PublicClass.KDLogger.RalteTecLogger.Error(ex);

            public static void Error(Exception ex, string where) => PublicClass.KDLogger.RalteTecLogger.Error(ex, where);
        }
    }
}

namespace RalteTec.WpfForm.PublicClass.KDLogger
{
    public static class RalteTecLogger
    {
        /// <summary>
        /// Same logger name as KDLogger, so both go to the same NLog targets.
        /// </summary>
        private static readonly Logger logger = LogManager.GetLogger("RalteTec");

        public static void Error(string message)
        {
            logger.Error(message);
        }

        public static void Error(string message, string where)
        {
            logger.Error("{0}: {1}", where, message);
        }

        public static void Error(Exception ex)
        {
            logger.Error(ex);
        }

        public static void Error(Exception ex, string where)
        {
            logger.Error(ex, where);
        }
    }
}
