/*
 * Implements log4net's IErrorHandler with all three Error overloads empty, so any failure log4net
 * reports through this handler is discarded silently.
 */
using log4net.Core;
using System;

namespace ELRALIN.Logging
{
    #region CustomErrorHandler class

    public class CustomErrorHandler : IErrorHandler
    {
        #region Used for Log4net

        public void Error(string message)
        {
        }

        public void Error(string message, Exception e)
        {
        }

        public void Error(string message, Exception e, ErrorCode errorCode)
        {
        }

        #endregion
    }

    #endregion
}
