using System;
using log4net;

namespace Logger
{
    /// <summary>
    /// Writes errors through the log4net logger of the given name (the program configures log4net).
    /// </summary>
    public class ExceptionLogger
    {
        private ILog m_objLog;

        public ExceptionLogger(string p_strName)
        {
            m_objLog = LogManager.GetLogger(p_strName ?? "");
        }

        public void LogError(string p_strClassName, string p_strMethodName, Exception p_ex)
        {
            m_objLog.Error(p_strClassName + " ->" + p_strMethodName, p_ex);
        }
    }
}
