using System;
using ELRALIN.DataLayer;
using ELRALIN.Global;
using ELRALIN.Model;
using System.IO;
using System.Xml.Linq;
using System.Web;
using ELRALIN.Transport;


namespace ELRALIN.Business
{
    /// <summary>
    /// This class will have all the Business Logic related to ELRALIN Transaction Request.
    /// </summary>
    public static class ELRALINTransactionRequests
    {
        /// <summary>
        /// Insert ELRALIN Transaction Request.
        /// </summary>
        /// <param name="elraLinTransactionRequest">ELRALIN.Model.ELRALINTransactionRequest</param>
        /// <returns>Returns ELRALIN Transaction Request Id</returns>
        public static int InsertELRALINTransactionRequest(ELRALINTransactionRequest elraLinTransactionRequest)
        {
            // Rejects null before the insert, which returns the new request id.
            if (elraLinTransactionRequest == null)
                throw new ArgumentNullException("elraLinTransactionRequest");

            return DataLayer.ELRALINTransactionRequests.InsertELRALINTransactionRequest(elraLinTransactionRequest);
        }

        /// <summary>
        /// Get Transaction Request Envelope
        /// </summary>
        /// <param name="schoolId">It is the unique identifier of the particular company/ school/ college/ universitys </param>
        /// <param name="transactionRequestId">Filter's result by transactionRequestId</param>
        /// <param name="isXmlFile">Whether the message is xml and has to be formatted and encoded</param>
        /// <returns>ELRALINTransactionRequestEnvelopeAndMessage object having Envelope and Message.</returns>
        public static ELRALINTransactionRequestEnvelopeAndMessage GetTransactionRequestEnvelope(int schoolId, int transactionRequestId, bool isXmlFile)
        {
            byte[] envelopeData = DataLayer.ELRALINTransactionRequests.GetTransactionRequestEnvelope(schoolId, transactionRequestId);
            ELRALINTransactionRequestEnvelopeAndMessage envelopeInfo = new ELRALINTransactionRequestEnvelopeAndMessage();

            MemoryStream stream = null;
            StreamReader sr = null;
            try
            {
                stream = new MemoryStream(envelopeData);
                // The -1 length is passed as the reader expects. The envelope XML comes first in
                // the stream, then the attachment is read with GetNext.
                Transport.Transport.EnvelopeReader reader = new Transport.Transport.EnvelopeReader(stream, -1);
                sr = new StreamReader(reader.EnvelopeStream);

                // The XML is re-parsed so that it is indented, then HTML-encoded so it shows as
                // text rather than markup.
                envelopeInfo.Envelope = HttpUtility.HtmlEncode(XDocument.Parse(sr.ReadToEnd()).ToString());

                // Only the first attachment is read. A missing attachment would leave attchInfo
                // without data.
                Transport.Transport.Messages.AttachInfo attchInfo = reader.GetNext();

                attchInfo.Data.Seek(0, SeekOrigin.Begin);
                // This replaces the reader used for the envelope without disposing it. Only the
                // last reader is disposed in finally.
                sr = new StreamReader(attchInfo.Data);
                if (isXmlFile)
                {
                    // Non-XML messages are returned raw and not encoded. Only XML content is
                    // formatted and escaped.
                    envelopeInfo.Message = HttpUtility.HtmlEncode(XDocument.Parse(sr.ReadToEnd()).ToString());
                }
                else
                {
                    envelopeInfo.Message = sr.ReadToEnd();
                }
            }
            finally
            {
                if (sr != null)
                    sr.Dispose();
                if (stream != null)
                    stream.Dispose();
            }

            return envelopeInfo;
        }

        /// <summary>
        /// Method will extract the message from the envelope content
        /// </summary>
        /// <param name="envelope">database returned envelope</param>
        /// <returns>message from the envelope content</returns>
        public static Stream GetMessageFromEnvelope(byte[] envelope)
        {
            MemoryStream stream = null;
            StreamReader sr = null;
            try
            {
                // Returns the first attachment's stream rewound to position 0. The source stream
                // is disposed on the way out.
                stream = new MemoryStream(envelope);
                Transport.Transport.EnvelopeReader reader = new Transport.Transport.EnvelopeReader(stream, -1);
                sr = new StreamReader(reader.EnvelopeStream);

                Transport.Transport.Messages.AttachInfo attchInfo = reader.GetNext();

                attchInfo.Data.Seek(0, SeekOrigin.Begin);
                return attchInfo.Data;
            }
            finally
            {
                if (sr != null)
                    sr.Dispose();
                if (stream != null)
                    stream.Dispose();
            }
        }

        /// <summary>
        /// Get request feedback ELRALINFeedback specific to Client or School request.
        /// </summary>
        /// <param name="schoolId">It is the unique identifier of the particular company/ school/ college/ universitys </param>
        /// <param name="transactionRequestId">Filter's result by transactionRequestId</param>
        /// <param name="transactionMessageId">Filter result by transactionMessageId</param>
        /// <returns>Returns ELRALIN Feedback holding the request message.</returns>
        public static ELRALINFeedback GetRequestFeedback(int schoolId, int transactionRequestId, int transactionMessageId)
        {
            ELRALINFeedback elraLinFeedback = new ELRALINFeedback();
            elraLinFeedback.IsMessageLevelFeedbackMessage = true;

            byte[] envelopeData = DataLayer.ELRALINTransactionRequests.GetTransactionRequestEnvelopeByTransactionMessageId(schoolId, transactionRequestId, transactionMessageId);
            Stream messageStream = GetMessageFromEnvelope(envelopeData);
            // The caller reads the whole message as text. It is stored as XmlFeedback with
            // message-level feedback set.
            StreamReader sr = new StreamReader(messageStream);
            elraLinFeedback.XmlFeedback = sr.ReadToEnd();

            return elraLinFeedback;
        }
    }
}
