/*
 * Sends an HTML email using SMTP settings looked up for a school. SendEmailBySmtp loads the
 * provider settings from the data layer and builds a MailMessage from the email model. CC and BCC
 * lists are normalised through FormatedEmaiAddress, and the body is wrapped by
 * GetMessageBodyWithStyle before a single Send call. The client and the message are both disposed
 * by their using blocks.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Mail;
using System.Text;
using ELRALIN.DataLayer;
using ELRALIN.Model;


namespace ELRALIN.Business
{
    /// <summary>
    /// Email Provider Class
    /// </summary>
    public static class EmailProvider
    {
        /// <summary>
        /// Send Email By SMTP
        /// </summary>
        /// <param name="emailEntity">The email to be sent</param>
        /// <param name="schoolId">Identifies the school whose SMTP settings are used</param>
        public static void SendEmailBySmtp(EmailBaseModel emailEntity, int? schoolId)
        {
            SmtpProvider smtpProvider = DataLayer.EmailProvider.GetSmtpEmailProviderDetails(schoolId, "");
            // If the settings or the email are null, the method returns without sending and
            // without raising any error, so the caller cannot tell that nothing went out.
            if (smtpProvider != null && emailEntity != null)
            {
                using (SmtpClient smtpClient = new SmtpClient(smtpProvider.Host, smtpProvider.Port))
                {
                    string password;
                    // A null stored password becomes an empty string, so the credential is always
                    // built from a non-null value.
                    if (String.IsNullOrEmpty(smtpProvider.Password))
                        password = "";
                    else
                        password = smtpProvider.Password;

                    NetworkCredential credentials = new NetworkCredential(smtpProvider.UserName, password);
                    smtpClient.Credentials = credentials;
                    // SSL is switched on exactly when the provider's AuthenticationRequired flag
                    // is set, while credentials are attached in every case.
                    smtpClient.EnableSsl = smtpProvider.AuthenticationRequired;
                    using (MailMessage mailMessage = new MailMessage())
                    {
                        if (!string.IsNullOrWhiteSpace(emailEntity.EmailTo))
                        {
                            // The To value is passed through as given; only CC and BCC go through
                            // FormatedEmaiAddress.
                            mailMessage.To.Add(emailEntity.EmailTo);
                        }
                        if (!String.IsNullOrWhiteSpace(emailEntity.EmailCC))
                        {
                            mailMessage.CC.Add(FormatedEmaiAddress(emailEntity.EmailCC));
                        }
                        if (!String.IsNullOrWhiteSpace(emailEntity.EmailBcc))
                        {
                            mailMessage.Bcc.Add(FormatedEmaiAddress(emailEntity.EmailBcc));
                        }
                        mailMessage.From = new MailAddress(smtpProvider.FromEmail);
                        mailMessage.IsBodyHtml = true;
                        mailMessage.Subject = emailEntity.Subject;
                        mailMessage.Body = GetMessageBodyWithStyle(emailEntity.MessageBody);
                        smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                        // The match is exact and case-sensitive: "H" gives High, "L" gives Low,
                        // and anything else, including null or "h", gives Normal.
                        mailMessage.Priority = emailEntity.Priority == "H" ? MailPriority.High : emailEntity.Priority == "L" ? MailPriority.Low : MailPriority.Normal;
                        if (emailEntity.Attachments != null && !string.IsNullOrWhiteSpace(emailEntity.FilePath))
                        {
                            Attachment attachment = null;
                            foreach (var fileName in emailEntity.Attachments)
                            {
                                // The folder and the file name are joined by plain concatenation,
                                // so FilePath must already end with a separator for the path to
                                // resolve.
                                attachment = new Attachment(emailEntity.FilePath + fileName);
                                mailMessage.Attachments.Add(attachment);
                            }
                        }

                        smtpClient.Send(mailMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the message body in html with the default font size and font family where they are not set
        /// </summary>
        /// <param name="messageBody">The message body</param>
        /// <returns>Returns the styled message body</returns>
        private static string GetMessageBodyWithStyle(string messageBody)
        {
            string body = string.Empty;

            // A match only counts at index 1 or later, so a body that starts with "font-family" is
            // treated as having none. If both styles are found, the body is kept as is. If only
            // font-family is found, a 10pt size is added; if only font-size is found, Trebuchet MS
            // is added; otherwise both are added.
            if (!String.IsNullOrEmpty(messageBody) && messageBody.Length > 0 && messageBody.IndexOf("font-family", StringComparison.OrdinalIgnoreCase) > 0)
            {
                if (messageBody.IndexOf("font-size", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    body = messageBody;
                }
                else
                {
                    body = string.Format(CultureInfo.CurrentCulture, "<html><head><title></title></head> <body style=\"font-size:10pt;\"> {0} </body></html>", messageBody);
                }
            }
            else if (!string.IsNullOrEmpty(messageBody) && messageBody.Length > 0 && messageBody.IndexOf("font-size", StringComparison.OrdinalIgnoreCase) > 0)
            {
                body = string.Format(CultureInfo.CurrentCulture, "<html><head><title></title></head> <body style=\"font-family: Trebuchet MS\" > {0} </body></html>", messageBody);
            }
            else
            {
                // A null or empty body also lands here, giving the wrapper with empty content.
                body = string.Format(CultureInfo.CurrentCulture, "<html><head><title></title></head> <body style=\"font-size:10pt; font-family: Trebuchet MS\" > {0} </body></html>", messageBody);
            }

            return body;
        }

        /// <summary>
        /// Turns a list split by ';' or ',' into one comma-separated string and drops blank
        /// entries.
        /// </summary>
        private static string FormatedEmaiAddress(string emailToAddress)
        {
            string resultAddress = emailToAddress.Replace(";", ","); // If user enter emailid seperated by ';' then these needs to be formatted using ','
            string[] emailAddressList = resultAddress.Split(',');
            StringBuilder resultEmailAddress = new StringBuilder();

            foreach (string emailAddress in emailAddressList)
            {
                if (!String.IsNullOrEmpty(emailAddress.Trim()))
                {
                    resultEmailAddress.Append(emailAddress);
                    resultEmailAddress.Append(",");
                }
            }

            return resultEmailAddress.ToString().Trim().Trim(',');
        }
    }
}
