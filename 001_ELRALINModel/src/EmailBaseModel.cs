/*
 * Describes one outgoing email: its recipient strings, attachments, file path, subject, body and
 * priority. The class is marked serializable.
 */
using System;
using System.Collections.Generic;

namespace ELRALIN.Model
{
    [Serializable]
    public class EmailBaseModel
    {
        public string EmailTo { get; set; }
        public string EmailBcc { get; set; }
        public string EmailCC { get; set; }
        public IEnumerable<string> Attachments { get; set; }
        public string FilePath { get; set; }
        public string Subject { get; set; }
        public string MessageBody { get; set; }
        public string Priority { get; set; }
    }
}
