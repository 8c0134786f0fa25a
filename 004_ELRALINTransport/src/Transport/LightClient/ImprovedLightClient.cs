/*
 * Runs request-and-reply exchanges with one remote endpoint on behalf of an ILightClientUser. A
 * public send (pull, user message or ping) wraps its payload in a Message carrying the current
 * certificate. DoRequest then loops: the private SendMessage serialises the message, posts it over
 * HTTP following redirects, and returns a MessageReader for a 200 response with a body.
 * ProcessResponse turns that response into a reply of receipts, errors and pulls, which is sent
 * next while it has content and the user's ResetTransaction agrees. No send returns a usable
 * result, so progress and failures reach the user only through its callbacks and the State
 * property.
 */
using ELRALIN.Global;
using ELRALIN.Logging;
using ELRALIN.Resources;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Transport.Messages;
using ELRALIN.Transport.Utility;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
namespace ELRALIN.Transport.Transport.LightClient
{
    public class ImprovedLightClient
    {
        private readonly ILightClientUser info;
        private X509Certificate2 certificate;
        private IPolicy policy;
        public ImprovedLightClient(ILightClientUser info, X509Certificate2 cert, string endpoint, IPolicy pol)
        {
            this.info = info;
            this.policy = pol;
            this.Endpoint = endpoint;
            this.certificate = cert;
            this.State = As4State.Ready;
            // Reading PrivateKey makes construction throw when the certificate has no usable
            // private key; a null certificate skips this check.
            if (cert != null)
            { cert.PrivateKey.ToString(); }
        }
        public string Endpoint { get; private set; }
        public As4State State { get; private set; }
        /// <summary>
        /// Set to true only when connecting, uploading or fetching the HTTP response throws.
        /// Nothing in this class sets it back, so a caller that reuses the client must clear it.
        /// </summary>
        public bool AwardingOrganisationEndPointIssue { get; set; }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We can not be sure what exceptions will be thrown and we must not crash")]
        public bool SendPullRequest(string messagePartitionChannel)
        {
            string pullmessageId = Factory.newMessageId();
            Message m = new Message();
            SignalMessage pullSignal = SignalMessage.MakePull();
            pullSignal.MessagePartitionChannel = messagePartitionChannel;
            pullSignal.MessageId = pullmessageId;
            m.AddSignal(pullSignal);
            m.Certificate = this.certificate;

            this.DoRequest(m);

            return false;//no meaning at this point, dummy
        }
        /// <summary>
        /// Writing the message disposes each attachment's Data stream and sets it to null, so after
        /// this call the same UserMessage no longer holds its payloads.
        /// </summary>
        public void SendMessage(UserMessage um)
        {
            Message em = new Message
            {
                Certificate = this.certificate,
                User = um
            };

            this.DoRequest(em);
        }
        public void UpdateCert(X509Certificate2 certificateParameter)
        {
            if (certificateParameter == null) { throw new ArgumentNullException("certificateParameter"); }
            if (!certificateParameter.HasPrivateKey)
            {
                throw new ArgumentException("Certificate must have private key", "certificateParameter");
            }
            // Only messages created after this call use the new certificate. That includes replies
            // that ProcessResponse builds later in an exchange already under way, since each reply
            // reads the field when it is created.
            this.certificate = certificateParameter;
        }
        /// <summary>
        /// Drains every remaining MIME part of an inbound user message, then answers with a receipt
        /// or an error signal. Only a shortfall is checked: with 3 declared attachments, reading 2
        /// parts gives an ExternalPayloadError, while reading 3 or 4 gives a receipt. The receipt
        /// is built before MessageReceived is called, and the finally block disposes the header's
        /// attachments afterwards, so the callback must finish with the payload streams before it
        /// returns.
        /// </summary>
        private SignalMessage ProcessUserMessage(MessageReader mr)
        {
            Message message = mr.Header;
            string messageId = message.User.MessageId;
            try
            {
                int declaredAttachmentCount = message.User.AttachmentCount;
                int partsRead = 0;
                while (mr.GetNext() != null)
                {
                    partsRead++;
                }
                if (partsRead < declaredAttachmentCount)
                {
                    return SignalMessage.MakeError(ErrorFactory.ExternalPayloadError(messageId));
                }
                SignalMessage returnSignal = SignalMessage.MakeReceipt(mr);
                info.MessageReceived(message.User);
                return returnSignal;
            }
            catch (As4Exception ex)
            {
                Error error = ex.GetError();
                // The exception's own error sets State through ToState; the IOException path below
                // leaves State unchanged.
                this.Update(EventExtensions.ToState(error));
                return SignalMessage.MakeError(error);
            }
            catch (MimeException ex)
            {
                this.Update(As4State.MimeError);
                return SignalMessage.MakeError(ErrorFactory.MimeInconsistency(messageId, ex.Message));
            }
            catch (IOException ex)
            {
                Logger.LogError(ScreenType.ASQ_WEBSITE_AO_HISTORIC_ADMIN_PAYMENTS_PAGE, ex);
                return SignalMessage.MakeError(ErrorFactory.Other(message.User.MessageId, "There was an error committing the payload to storage. error:" + ex.GetBaseException().ToString()));
            }
            finally
            {
                foreach (AttachInfo attachmentInfo in mr.Header.User)
                { attachmentInfo.Dispose(); }
            }
        }
        private void Update(As4State s)
        {
            if (this.State != s)
            { this.State = s; }
        }
        /// <summary>
        /// Keeps the exchange going round by round: each response is turned into a reply, and the
        /// reply is sent only if it is non-empty and ResetTransaction returns true.
        /// ResetTransaction is not called at all for a null or empty reply. A null reader, which
        /// comes from a bodiless answer, a write failure or a failed send, ends the loop. The
        /// reader is disposed only after ProcessResponse has built the reply from it.
        /// </summary>
        private void DoRequest(Message mess)
        {
            Nonrepudiation nr = null;
            Message outgoingMessage = mess;

            do
            {
                using (MessageReader mr = this.SendMessage(outgoingMessage, out nr))
                {
                    if (mr == null)
                    { break; }
                    else
                    {
                        outgoingMessage = ProcessResponse(mr);
                    }
                }
            }
            while (outgoingMessage != null && !outgoingMessage.IsEmpty && info.ResetTransaction());
        }
        // Turns the response's Error, Receipt and other signals into the reply message.
        private Message ProcessResponse(MessageReader mr)
        {
            Message returnMessage = new Message();
            returnMessage.Certificate = this.certificate;

            // An error signal on the response takes priority. Only the first of its errors is
            // passed on, and the envelope is reported with the same flag a response without a user
            // message gets.
            if (mr.ErrorSignalMessage != null)
            {
                info.EnvelopReceived(mr.XmlDocumentObject, true, false, false);
                if (mr.ErrorSignalMessage.Errors.Count > 0)
                {
                    info.EnvelopSignalReceived(1001);
                    info.ErrorReceived(mr.ErrorSignalMessage.Errors[0]);
                    info.SetLogErrorMessage(mr.ErrorSignalMessage.Errors[0].ErrorDetail);
                    info.SetStateDescription(mr.ErrorSignalMessage.Errors[0].ErrorDetail);
                }
            }
            else
            {
                bool isEdiMessage = false;
                bool isResultFile = false;

                // Messages on the EDI service are flagged for the caller, and action "R" additionally
                // marks them as result files.
                if (mr.Header != null
                    && mr.Header.User != null
                    && mr.Header.User.ServiceValue == "uri:syvifen.org.uk/formats/edi/13")
                {
                    isEdiMessage = true;
                    if (mr.Header.User.Action.ToUpperInvariant() == "R")
                    {
                        isResultFile = true;
                    }
                }

                info.EnvelopReceived(mr.XmlDocumentObject, mr.Header.User == null, isEdiMessage, isResultFile);
                if (mr.Header.User != null)
                {
                    // A user message is answered in the same reply. Its receipt or error signal
                    // goes first, and a receipt for a message that declared attachments is
                    // followed by a new pull signal, so the next round asks the endpoint again.
                    SignalMessage sentSignal = ProcessUserMessage(mr);
                    returnMessage.AddSignal(sentSignal);
                    if (sentSignal.MessageType == SignalMessageType.Error)
                    {
                        foreach (Error error in sentSignal.Errors)
                        { info.ErrorReceived(error); }
                    }
                    else if (sentSignal.MessageType == SignalMessageType.Receipt
                        && mr.Header.User != null
                        && mr.Header.User.AttachmentCount > 0)
                    {
                        SignalMessage pullSignal = SignalMessage.MakePull();
                        returnMessage.AddSignal(pullSignal);
                    }
                }
                // Signals that came with the response only update State and the callbacks; they
                // add nothing to the reply.
                if (mr.Header.HasSignals)
                {
                    foreach (var recievedSignal in mr.Header.SignalList)
                    {
                        HandleSignalMessage(recievedSignal);
                    }
                }
            }
            return returnMessage;
        }
        /// <summary>
        /// Reports one received signal. A receipt sets State to Complete. An error signal reports
        /// each error and always ends in ReceivedError, even for code EBMS:0006, which only
        /// switches the description to the polled-successfully text. With several errors, the last
        /// one's description is the one that stays. Pull requests are ignored, and any other type
        /// is reported as an Other error without changing State.
        /// </summary>
        private void HandleSignalMessage(SignalMessage sm)
        {
            switch (sm.MessageType)
            {
                case SignalMessageType.Receipt:
                    info.SetStateDescription(SignalMessageType.Receipt.ToString());
                    info.EnvelopSignalReceived((int)sm.MessageType);
                    this.Update(As4State.Complete);
                    break;
                case SignalMessageType.Error:
                    info.EnvelopSignalReceived((int)sm.MessageType);

                    foreach (Error error in sm.Errors)
                    {
                        if (error.ErrorCode.Equals("EBMS:0006"))
                        {
                            info.SetStateDescription(Resource.AOPolledSuccessfully);
                        }
                        else
                        {
                            info.SetStateDescription(String.Format(CultureInfo.InvariantCulture, Resource.ELRALINMessageSignalErrorReceived, error.Description));
                        }
                        info.ErrorReceived(error);
                    }
                    this.Update(As4State.ReceivedError);
                    break;
                case SignalMessageType.PullRequest:
                    break;
                default:
                    {
                        info.SetStateDescription(Resource.ELRALINMessageUnRecognisedSignal);
                        info.EnvelopSignalReceived(1002);

                        Error otherError = ErrorFactory.Other(sm.RefMessageId, Resource.ELRALINMessageUnRecognisedSignal);
                        info.ErrorReceived(otherError);
                        break;
                    }
            }
        }
        /// <summary>
        /// Serialises the message once, then makes up to Options.MaxRedirectAttempts posts; a new
        /// attempt starts only after a redirect. It returns a MessageReader only for a 200 response
        /// with a body. A 202, a 204, a zero-length 200 with that option on, a redirect without a
        /// location, any failure and an exhausted redirect count all give null. For example, with a
        /// limit of 3 and three redirects in a row, the loop ends and null is returned with no
        /// error reported.
        /// </summary>
        private MessageReader SendMessage(Message mess, out Nonrepudiation nr)
        {
            int attempt = 0;
            nr = null;

            using (Stream messageOutputStream = new StreamWrapper())
            using (Stream envelopeOutputStream = new StreamWrapper())
            {
                #region Write Request Into Stream
                string requestContentType;
                long requestTotalDataLength;

                try
                {
                    nr = MessageWriter.WriteMessage(mess, messageOutputStream, out requestContentType, out requestTotalDataLength, this.policy, envelopeOutputStream);
                }
                catch (Exception ex)
                {
                    info.SetStateDescription(Resource.ELRALINMessageEnvelopeGenerationException);
                    info.ErrorTransaction(Resource.ELRALINMessageEnvelopeGenerationException);
                    info.SetLogErrorMessage(ex.GetBaseException().ToString());
                    this.Update(As4State.ExceptionOccured);
                    return null;
                }
                finally
                {
                    // Payload streams are released whether or not writing succeeded; after a
                    // successful write the message is fully held in messageOutputStream.
                    if (mess.User != null)
                    {
                        foreach (AttachInfo attachmentinfo in mess.User)
                        {
                            if (attachmentinfo.Data != null)
                            {
                                attachmentinfo.Data.Dispose();
                                attachmentinfo.Data = null;
                            }
                        }
                    }
                }
                #endregion

                while (attempt < Options.MaxRedirectAttempts)
                {
                    try
                    {
                        // Runs on every attempt, so a redirected message is recorded again under
                        // the new Endpoint. Without a user message, the first signal's id is used.
                        info.EnvelopGenerated(messageOutputStream, mess.User != null ? mess.User.MessageId : mess.SignalList[0].MessageId, this.Endpoint);
                    }
                    catch (Exception ex)
                    {
                        info.SetStateDescription(Resource.ELRALINMessageDatabaseException);
                        info.ErrorTransaction(Resource.ELRALINMessageDatabaseException);
                        info.SetLogErrorMessage(ex.GetBaseException().ToString());
                        this.Update(As4State.ExceptionOccured);
                        break; //the operation cannot be completed as the envelope could not be written into database
                    }
                    #region Send http request
                    string statusCodeForLogging = string.Empty;
                    IResponse httpResponse = null;
                    try
                    {
                        // A new connection is made on each attempt, because a redirect changes
                        // Endpoint.
                        HttpConnection httpConnection = new HttpConnection(this.Endpoint);
                        IRequest request = httpConnection.Request;
                        request.ContentType = requestContentType;
                        request.ContentLength = requestTotalDataLength;

                        // commit to remote system
                        this.Update(As4State.Connecting);//connection to the endpoint has started;

                        using (Stream uploadStream = request.ContentStream)
                        {
                            // Rewound so that each attempt, including one after a redirect,
                            // uploads the whole serialised message from its start.
                            messageOutputStream.Seek(0, SeekOrigin.Begin);

                            this.Update(As4State.Uploading); //upload to AO side has just started here.
                            messageOutputStream.CopyTo(uploadStream);
                            uploadStream.Flush();
                        }

                        this.Update(As4State.Waiting);//waiting for response from AO
                        httpResponse = httpConnection.Response; // source of potential WebException

                        this.Update(As4State.Downloading); // downloading the response from AO
                        statusCodeForLogging = httpResponse.StatusCode.ToString();
                    }
                    catch (Exception ex)
                    {
                        string errorMessage = Resource.ELRALINMessageAONotAbleToConnect;
                        info.SetStateDescription(errorMessage);
                        info.SetLogErrorMessage(ex.GetBaseException().ToString());
                        info.MessageSentError(errorMessage, "Error");
                        this.AwardingOrganisationEndPointIssue = true;
                        this.Update(As4State.ExceptionOccured);
                        break;
                    }
                    #endregion
                    #region Parse http response
                    MessageReader mr = null;

                    try
                    {
                        switch (httpResponse.StatusCode)
                        {
                            case HttpStatusCode.Accepted:
                            case HttpStatusCode.NoContent:
                                mr = null;
                                // Bodiless answers: the stream is closed, and the null reader ends
                                // DoRequest's loop.
                                httpResponse.ContentStream.Close();

                                break;
                            case HttpStatusCode.OK:
                                // A 200 with zero length counts as no reply only when
                                // SupportZeroContentLength is on; otherwise MessageReader is given
                                // the empty body.
                                if (Options.SupportZeroContentLength && httpResponse.ContentLength == 0)
                                {
                                    mr = null;
                                    httpResponse.ContentStream.Close();
                                }
                                else
                                {
                                    mr = new MessageReader(httpResponse, policy);
                                }
                                break;
                            case HttpStatusCode.MovedPermanently:
                            case HttpStatusCode.Found:
                            case HttpStatusCode.TemporaryRedirect:
                                {
                                    string redirLocation = httpResponse.RedirectLocation;
                                    httpResponse.ContentStream.Close();

                                    if (redirLocation == null)
                                    {
                                        // A redirect without a location ends the send with null
                                        // and leaves State and the description unchanged.
                                        return null;
                                    }
                                    else
                                    {
                                        // Endpoint changes for the client itself, so later sends
                                        // also go to the redirect target. The continue below skips
                                        // the success reporting, and only redirects count toward
                                        // the attempt limit.
                                        this.Endpoint = redirLocation;
                                    }
                                    attempt++;
                                    info.MessageSent(httpResponse.StatusCode.ToString());
                                    continue;//Let us go through the loop again
                                }
                            default:
                                httpResponse.ContentStream.Close();
                                // Any other status, such as 500, becomes an exception, so the
                                // catch below records it as ExceptionOccured.
                                throw new HttpStatusUnhandledException(httpResponse.StatusCode);
                        }
                        info.MessageSent(httpResponse.StatusCode.ToString());
                    }
                    catch (Exception ex)
                    {
                        // A reader that was already built is disposed when a later step, such as
                        // the MessageSent callback, throws.
                        if (mr != null)
                        {
                            mr.Dispose();
                            mr = null;
                        }
                        info.SetStateDescription(String.Format(CultureInfo.InvariantCulture, Resource.ELRALINMessageResponseError, httpResponse.StatusCode.ToString()));
                        this.Update(As4State.ExceptionOccured);
                        info.MessageSentError(ex.GetBaseException().ToString(), statusCodeForLogging);
                        info.SetLogErrorMessage(ex.GetBaseException().ToString());
                        break;
                    }
                    // Reached only after a 202, a 204 or a 200. Every case without a reader gets
                    // the no-receipt description; a 200 with a body does not.
                    if (httpResponse.StatusCode != HttpStatusCode.OK || mr == null)
                    {
                        info.SetStateDescription(Resource.A2CAONotRespondingReceipt);
                    }
                    #endregion
                    return mr;
                }
            }
            return null;
        }
        public void Ping(UserMessage userMess)
        {
            // A null argument is replaced by an empty UserMessage, so the ping always goes out as
            // a user message.
            Message em = new Message
            {
                User = userMess ?? new UserMessage(),
                Certificate = this.certificate
            };

            this.DoRequest(em);
        }
    }
}
