using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ELRALIN.Transport.Transport.Exceptions;

namespace ELRALIN.Transport.Transport.Messages
{
    /// <summary>
    /// The pan European message. A UserMessage or one or more signal messages (sent as a group)
    /// </summary>
    public class Message
    {
        private X509Certificate2 _certificate;

        /// <summary>
        /// Create an empty header, for things like PullRequests...
        /// </summary>
        public Message() {}

        /// <summary>
        /// Signals are sorted by message type value. Array.Sort is not stable, so signals of equal
        /// type may change order.
        /// </summary>
        internal Message(Xml.Messaging rhs)
        {
            if (rhs == null)
                throw new ArgumentNullException("rhs");
            if (rhs.UserMessage != null)
                User = new UserMessage(rhs.UserMessage);
            if (rhs.SignalMessage != null)
            {
                SignalMessage[] array = new SignalMessage[rhs.SignalMessage.Length];
                for (int i = 0; i < array.Length; i++)
                    array[i] = new SignalMessage(rhs.SignalMessage[i]);
                Array.Sort(array, SignalMessage.Comparer);
                signals = new List<SignalMessage>(array);
            }
        }

        /// <summary>
        /// Even if you don't write anything, would you still expect an Xml.Messaging to be generated?
        /// </summary>
        public bool IsEmpty
        {
            // signals is never null: it starts as an empty list and is only ever replaced by a
            // filled one.
            get { return User == null && signals.Count == 0; }
        }

        /// <summary>
        /// Get the message ID (if there is one.)
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetMessageId()
        {
            if (User != null)
                return User.MessageId;
            if (!HasSignals)
                return null;
            // Without a user message, the first signal supplies the ID. For received messages that
            // is one with the lowest type value.
            return SignalList[0].MessageId;
        }

        /// <summary>
        /// Embedded RSACryptoServiceProvider to be used when signing the message
        /// </summary>
        public X509Certificate2 Certificate
        {
            get { return _certificate; }
            set
            {
                // Null and the InvalidCertificate marker skip the RSA check. MessageReader relies
                // on this when casting the key.
                if (value!=null 
                    && !CertificateExtractor.InvalidCertificate.Equals(value) 
                    && !(value.PublicKey.Key is RSACryptoServiceProvider))
                {
                    throw new CryptographicException("Transport requires RSA cryptography");
                }
                _certificate = value;
            }
        }

        private IList<SignalMessage> signals = new List<SignalMessage>();

        /// <summary>
        /// values
        /// </summary>
        public IList<SignalMessage> SignalList
        {
            // Returns the live list. Adding to it directly bypasses the null filter in AddSignal.
            get { return signals; }
        }

        /// <summary>
        /// data only messge
        /// </summary>
        public UserMessage User { get; set; }

        /// <summary>
        /// Add Signal Message
        /// </summary>
        /// <param name="signalMessage"></param>
        public void AddSignal(SignalMessage signalMessage)
        {
            // Ignore null signals...
            if (signalMessage != null)
                signals.Add(signalMessage);
        }

        /// <summary>
        /// Add an error directly to the message.
        /// </summary>
        public void AddError(Error err)
        {
            AddSignal(SignalMessage.MakeError(err));
        }

        /// <summary>
        /// Any signals?
        /// </summary>
        public bool HasSignals
        {
            get { return signals.Count != 0; }
        }


        /// <summary>
        /// mustUnderstand is always written as true.
        /// </summary>
        internal Xml.Messaging toMessaging()
        {
            return new Xml.Messaging
            {
                UserMessage =  User != null ? User.toUserMessage() : null,
                SignalMessage =  sigmsgarr(signals),
                mustUnderstandSpecified = true,
                mustUnderstand = true
            };
        }

        private static Xml.SignalMessage[] sigmsgarr(IList<SignalMessage> l)
        {
            if (l == null)
                return null;
            // An empty list serializes the same as no list.
            if (l.Count < 1)
                return null;
            Xml.SignalMessage[] x = new Xml.SignalMessage[l.Count];
            for (int i = 0; i < x.Length; i++)
                x[i] = l[i].toSignalMessage();
            return x;
        }
      

    }
}
