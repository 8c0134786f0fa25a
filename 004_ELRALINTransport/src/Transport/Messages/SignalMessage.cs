/*
 * Represents one signal message (receipt, pull request or error) and converts it to and from
 * Xml.SignalMessage. The static factories build outgoing signals, and the internal constructor
 * classifies an incoming one by which element it carries. toSignalMessage writes back exactly the
 * element that MessageType selects. Comparer orders signals by MessageType, and Message uses it to
 * sort incoming signals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ELRALIN.Transport.Transport.Exceptions;

namespace ELRALIN.Transport.Transport.Messages
{
    /// <summary>
    /// A acknowledgement signal (includes timestamp)
    /// </summary>
    public class SignalMessage : IHasMessageInfo
    {
        /// <summary>
        /// Filled from an incoming pull request or through MessagePartitionChannel. It is written
        /// out only for pull requests.
        /// </summary>
        private string _mpc;

        internal static IComparer<SignalMessage> Comparer
        {
            get { return _comparer; }
        }

        private static IComparer<SignalMessage> _comparer = new SignalMessageComparer();

        private sealed class SignalMessageComparer : IComparer<SignalMessage>
        {
            public int Compare(SignalMessage x, SignalMessage y)
            {
                if (x == null)
                    throw new ArgumentNullException("x");
                if (y == null)
                    throw new ArgumentNullException("y");
                // Signals are ordered by the integer value of their MessageType; signals of the
                // same type compare equal.
                return (int)x.MessageType - (int)y.MessageType;
            }
        }
        
        /// <summary>
        /// Make a receipt
        /// </summary>
        /// <param name="messageReader">Message to receipt</param>
        public static SignalMessage MakeReceipt(MessageReader messageReader)
        {
            if (messageReader == null)
                throw new ArgumentNullException("messageReader");
            // Whether non-repudiation data is included is left to the reader's policy.
            return MakeReceipt(messageReader, messageReader.Policy.IncludeNonrepudiationInReceipt());
        }

        /// <summary>
        /// Make a receipt
        /// </summary>
        /// <param name="messageReader">Message to receipt</param>
        /// <param name="withNonrepudiation">Include nonrepudiation information? True includes the nonrepudiation information</param>
        public static SignalMessage MakeReceipt(MessageReader messageReader, bool withNonrepudiation)
        {
            if (messageReader == null)
                throw new ArgumentNullException("messageReader");
            // Only a reader whose envelope carried a UserMessage can be receipted.
            if (messageReader.Header.User == null)
                throw new InvalidOperationException("Can only receipt user messages");

            UserMessage user = messageReader.Header.User;
            Nonrepudiation nrInfo = null;

            // Without non-repudiation, Receipt stays null and toSignalMessage writes an empty
            // Receipt element.
            if (withNonrepudiation)
                nrInfo = new Nonrepudiation(messageReader);
            
            // RefMessageId points at the received user message, while this signal gets a fresh id
            // and the current UTC time.
            SignalMessage m = new SignalMessage
            {
                    MessageId = Factory.newMessageId(),
                    RefMessageId = user.MessageId,
                    MessageType = SignalMessageType.Receipt,
                    Receipt = nrInfo

                    , _errors = null
                    , Timestamp = DateTime.UtcNow
                };

            return m;
        }

        /// <summary>
        /// Make a prebaked pull request
        /// </summary>
        /// <returns></returns>
        public static SignalMessage MakePull()
        {
            // The pull request gets a fresh id but no partition channel; set
            // MessagePartitionChannel afterwards if one is needed.
            return new SignalMessage
                       {
                           MessageId = Factory.newMessageId(),
                           MessageType = SignalMessageType.PullRequest
                           , _errors = null
                           , Timestamp = DateTime.UtcNow
                       };
        }

        /// <summary>
        /// Receipt information if this is a receipeit. Null otherwise...
        /// </summary>
        public Nonrepudiation Receipt { get; set; }

        /// <summary>
        /// Message Id of this message
        /// </summary>
        public string MessageId { get; set; }

        /// <summary>
        /// Reference to a messageId (and maybe a message) that this signal acknowledges. 
        /// </summary>
        public string RefMessageId { get; set; }

        /// <summary>
        /// timestamp of message
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Type of this message...
        /// </summary>
        public SignalMessageType MessageType { get; set; }

        /// <summary>
        /// Starts as an empty list; MakeReceipt and MakePull replace it with null, so Errors
        /// returns null on those signals.
        /// </summary>
        private IList<Error> _errors = new List<Error>();

        /// <summary>
        /// Any error messages (if this message is an error)
        /// </summary>
        public IList<Error> Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// Make an error message
        /// </summary>
        /// <param name="error">The error</param>
        public static SignalMessage MakeError(Error error)
        {
            return new SignalMessage(error);
        }

        /// <summary>
        /// Construct error signal message from error 
        /// </summary>
        /// <param name="err">The error Soap element</param>
        public SignalMessage(Error err)
        {
            MessageId = Factory.newMessageId();
            if (err == null)
                throw new ArgumentNullException("err");
            MessageType = SignalMessageType.Error;
            Errors.Add(err);
            // The signal refers to the message that the error refers to.
            RefMessageId = err.RefToMessageInError;
            Timestamp = DateTime.UtcNow;
        }
        /// <summary>
        /// Create an signal messages (such as a usermessage) where the errors will be appended later...
        /// </summary>
        public SignalMessage()
        {
            // MessageType is left at its default value, so callers must set it before
            // toSignalMessage.
            MessageId = Factory.newMessageId();
            Timestamp = DateTime.UtcNow;
        }

        internal SignalMessage(Xml.SignalMessage m)
        {
            if (m == null)
                throw new ArgumentNullException("m");
            if (m.MessageInfo == null)
                throw new Exceptions.InvalidHeaderException(
                    "MessageInfomaion is required on SignalMessage.");
            // Throws InvalidHeaderException when the incoming MessageInfo has no MessageId.
            Factory.fromMsginfo(this, m.MessageInfo);
            // Error takes precedence over Receipt and PullRequest when several are present. An
            // empty Error array counts as no errors.
            if (m.Error != null && m.Error.Length>0)
            {
                MessageType = SignalMessageType.Error;
                _errors = m.Error.Select(e => new Error(e)).ToList();
                return ;
            }

            if (m.Receipt != null)
            {
                MessageType = SignalMessageType.Receipt;
                // An incoming receipt must carry NonRepudiationInformation or it is rejected.
                if (m.Receipt.NonRepudiationInformation == null)
                    throw new MissingNonrepudiationException(m.MessageInfo.MessageId,
                        "No NonRepudiationInformation supplied with receipt");
                Receipt = new Nonrepudiation(m.Receipt.NonRepudiationInformation);
                return;
            }

            if (m.PullRequest != null)
            {
                MessageType = SignalMessageType.PullRequest;
                _mpc = m.PullRequest.mpc;
                return;
            }
            // A signal carrying none of the three elements is rejected.
            throw new InvalidHeaderException(m.MessageInfo.MessageId,
                "Signal message must be one of pullrequest,error or receipt");
        }

        internal Xml.SignalMessage toSignalMessage()
        {
            Xml.SignalMessage m = new Xml.SignalMessage();


            Xml.MessageInfo info = Factory.msginfo(this);
            m.MessageInfo = info;

            // Exactly one of Receipt, PullRequest or Error is set on the output, chosen by
            // MessageType.
            switch (MessageType)
            {
                case SignalMessageType.Receipt:
                    m.Receipt = new Xml.Receipt();
                    if (Receipt != null)
                        m.Receipt.NonRepudiationInformation = Receipt.ToNonRepudiation();
                    break;
                case SignalMessageType.PullRequest:
                    m.PullRequest = new Xml.PullRequest { mpc = _mpc };
                    break;
                case SignalMessageType.Error:
                    // An error signal with an empty Errors list cannot be written.
                    if (Errors.Count < 1)
                        throw new IllegalStateException("Error signal message must have errors provided");
                    m.Error = Errors.Select(x => x.toError()).ToArray();

                    break;
                default:
                    // Any other MessageType value, including an unset one, is rejected.
                    throw new UnhandledEnumValueException(
                        "SignalMessage.type is an unhandled value: {0}", MessageType);
            }

            return m;
        }

        /// <summary>
        /// Set or get message partition channel, only usable for pull requests
        /// </summary>
        public string MessagePartitionChannel
        {
            get
            {
                // Reading the channel fails on anything but a pull request, while the setter
                // stores any value; toSignalMessage uses it only for pull requests.
                if (MessageType != SignalMessageType.PullRequest)
                    throw new InvalidOperationException(
                        "Message Partition Channel only valid on pull requests");
                return _mpc;
            }
            set { _mpc = value; }
        }
    }
}
