using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Xml;
using System.Linq;
using System.Web;
using ELRALIN.DataLayer;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Resources;


namespace ELRALIN.Business
{
    /// <summary>
    /// This class will have all the Business Logic related to Transaction Response Envelope Message
    /// </summary>
    public static class ELRALINTransactionResponseEnvelopeMessages
    {
        /// <summary>
        /// Insert ELRALIN Transaction Response Envelope Message
        /// </summary>
        /// <param name="elraLinTransactionResponseEnvelopeMessage">Object of ELRALINTransactionResponseEnvelopeMessage</param>
        /// <returns>Returns ELRALIN Transaction Response Envelope MessageId</returns>
        public static int InsertELRALINTransactionResponseEnvelopeXA2CMessage(ELRALINTransactionResponseEnvelopeMessage elraLinTransactionResponseEnvelopeMessage)
        {
            // Rejects null before the insert, which returns the new message id.
            if (elraLinTransactionResponseEnvelopeMessage == null)
                throw new ArgumentNullException("elraLinTransactionResponseEnvelopeMessage");

            return DataLayer.ELRALINTransactionResponseEnvelopeMessages.InsertELRALINTransactionResponseEnvelopeXA2CMessage(elraLinTransactionResponseEnvelopeMessage);
        }

        /// <summary>
        /// Get Feedback
        /// </summary>
        /// <param name="schoolId">Identify which database to connect.</param>
        /// <param name="transactionResponseEnvelopeMessageId">Specifies the Id of ELRALIN Transaction Response Envelope.</param>
        /// <returns>Returns ELRALIN Feedback</returns>
        public static ELRALINFeedback GetFeedback(int schoolId, int transactionResponseEnvelopeMessageId)
        {
            // The school id selects the database. This is a thin pass-through.
            return DataLayer.ELRALINTransactionResponseEnvelopeMessages.GetFeedback(schoolId, transactionResponseEnvelopeMessageId);
        }

        /// <summary>
        /// Transforms the XML doc to an Object
        /// </summary>
        /// <param name="xml">Specifies the xml document</param>
        /// <param name="rootNode">Server message takes the root node as RSP_ELRALINServerMessage and RSP_EnvelopeError takes RSP_Header</param>
        /// <returns>Returns the resultant object</returns>
        public static SmartGridResult<ELRALINFeedbackDetails> TransformXmlInObject(string xml, string rootNode)
        {
            // Clearing the resolver stops the document from loading external entities or DTDs
            // while parsing.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xml);

            // Elements are matched by local name within the fixed ELRALIN namespace, whatever prefix
            // the document uses.
            XmlNodeList feedbackNodes = xmlDocument.GetElementsByTagName(rootNode, "http://syvifen.org.uk/elralin");
            List<ELRALINFeedbackDetails> elraLinFeedbackData = new List<ELRALINFeedbackDetails>();

            ELRALINFeedbackDetails elraLinFeedbackDetails = new ELRALINFeedbackDetails();
            string nodePrefix = "";
            foreach (XmlNode feedbackMessage in feedbackNodes)
            {
                // The child lookups below use the qualified name, so the parent's prefix is
                // reused. Children are assumed to share that prefix.
                nodePrefix = !String.IsNullOrWhiteSpace(feedbackMessage.Prefix) ? feedbackMessage.Prefix + ":" : "";

                elraLinFeedbackDetails = new ELRALINFeedbackDetails();

                if (feedbackMessage[nodePrefix + "FB_FeedbackCode"] != null)
                {
                    elraLinFeedbackDetails.Code = feedbackMessage[nodePrefix + "FB_FeedbackCode"].InnerText;
                }
                if (feedbackMessage[nodePrefix + "FB_FeedbackSeverity"] != null)
                {
                    elraLinFeedbackDetails.Severity = feedbackMessage[nodePrefix + "FB_FeedbackSeverity"].InnerText;
                }
                if (feedbackMessage[nodePrefix + "FB_FeedbackText"] != null)
                {
                    // A space is added after every comma so long lists of values can wrap in the
                    // grid.
                    elraLinFeedbackDetails.Description = feedbackMessage[nodePrefix + "FB_FeedbackText"].InnerText.Replace(",", ", ");
                }

                //map additional additional info for server feedback
                if (elraLinFeedbackDetails.Code.Equals("0003") || elraLinFeedbackDetails.Code.Equals("0004"))
                {
                    XmlNode additionalInfo = feedbackMessage[nodePrefix + "FB_AdditionalInformation"];
                    if (additionalInfo != null && additionalInfo.ChildNodes != null)
                    {
                        string infoName = "";
                        List<string> lastprocpendingsequence = new List<string>();
                        List<string> missingSequenceNumber = new List<string>();
                        List<string> pendingSequenceNumber = new List<string>();
                        // Each additional-info child is expected to hold FB_InfoName and
                        // FB_InfoValue. Unrecognised names are skipped.
                        for (int additionalInfoCounter = 0; additionalInfoCounter < additionalInfo.ChildNodes.Count; additionalInfoCounter++)
                        {
                            infoName = additionalInfo.ChildNodes[additionalInfoCounter][nodePrefix + "FB_InfoName"].InnerText;
                            if (!string.IsNullOrEmpty(infoName))
                            {
                                switch (infoName)
                                {
                                    case "LastProcessedSequenceNumber":
                                        lastprocpendingsequence.Add(additionalInfo.ChildNodes[additionalInfoCounter][nodePrefix + "FB_InfoValue"].InnerText);
                                        break;
                                    case "MissingSequenceNumber":
                                        missingSequenceNumber.Add(additionalInfo.ChildNodes[additionalInfoCounter][nodePrefix + "FB_InfoValue"].InnerText);
                                        break;
                                    case "PendingSequenceNumber":
                                        pendingSequenceNumber.Add(additionalInfo.ChildNodes[additionalInfoCounter][nodePrefix + "FB_InfoValue"].InnerText);
                                        break;
                                }
                            }
                        }
                        if (lastprocpendingsequence.Count > 0)
                        {
                            // The description is rendered as HTML. Each group adds a line such as
                            // "<br/>&nbsp;-&nbsp;Name:&nbsp;5,6". The order is last processed,
                            // then pending, then missing, whatever order they appear in the XML.
                            elraLinFeedbackDetails.Description = elraLinFeedbackDetails.Description + "<br/>&nbsp;-&nbsp;" + Resource.LastProcessedSequenceNumber + ":&nbsp;" + string.Join(",", lastprocpendingsequence.ToArray());
                        }
                        if (pendingSequenceNumber.Count > 0)
                        {
                            elraLinFeedbackDetails.Description = elraLinFeedbackDetails.Description + "<br/>&nbsp;-&nbsp;" + Resource.PendingSequenceNumber + ":&nbsp;" + string.Join(",", pendingSequenceNumber.ToArray());
                        }
                        if (missingSequenceNumber.Count > 0)
                        {
                            elraLinFeedbackDetails.Description = elraLinFeedbackDetails.Description + "<br/>&nbsp;-&nbsp;" + Resource.MissingSequenceNumber + ":&nbsp;" + string.Join(",", missingSequenceNumber.ToArray());
                        }
                    }
                }

                elraLinFeedbackData.Add(elraLinFeedbackDetails);
            }

            // The total equals the row count because every row is returned in one page.
            return new SmartGridResult<ELRALINFeedbackDetails>(elraLinFeedbackData.AsQueryable(), elraLinFeedbackData.Count());
        }
    }
}
