/*
 * Holds the settings for one SMTP server: its host, port, credentials and sender address. It also
 * carries an optional school id and a flag for whether authentication is required.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class SmtpProvider
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FromEmail { get; set; }
        public int? SchoolId { get; set; }
        public bool AuthenticationRequired { get; set; }
    }
}
