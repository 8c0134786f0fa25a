/*
 * Exception used when a certificate cannot be opened because its password was wrong.
 */
using System;

namespace ELRALIN.Framework.Exceptions
{
    [Serializable]
    public class PasswordException : Exception
    {
        public PasswordException() :
            base("The specified password was incorrect")
        {

        }
    }
}
