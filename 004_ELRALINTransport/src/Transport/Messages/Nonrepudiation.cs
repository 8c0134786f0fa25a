/*
 * Holds the list of signed message parts used to check nonrepudiation: for each part, its URI,
 * digest method, digest value, first transform and identifier. The list is built either from the
 * signature references in a received envelope or from a NonRepudiationInformation XML record.
 * Serialize writes it back to that XML through ToNonRepudiation. Verify compares it with another
 * record part by part, matched on URI. Only the constructors set the list, so the cached ToString
 * text, which Equals and GetHashCode rely on, never goes stale.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ELRALIN.Transport.Transport.Exceptions;
using ELRALIN.Transport.Utility;
using ELRALIN.Transport.Xml;

namespace ELRALIN.Transport.Transport.Messages
{
    public sealed class Nonrepudiation
    {
        /// <summary>
        /// Replaced as a whole by each constructor and not changed afterwards, which keeps
        /// stringrep valid.
        /// </summary>
        private ICollection<MessagePartInfo> parts = new List<MessagePartInfo>();
        /// <summary>
        /// Cache for ToString; null until its first call.
        /// </summary>
        private string stringrep;

		/// <summary>
		/// A null reader throws ArgumentNullException. A missing security header, signature,
		/// SignedInfo or reference list throws PolicyViolationException (EBMS:0103 through
		/// GetError). The message id is read first so that each of these errors names the message.
		/// </summary>
		public Nonrepudiation(MessageReader messageReader)
        {
            if (messageReader == null)
                throw new ArgumentNullException("messageReader");

            string messageId = messageReader.Header.GetMessageId();

            SecurityHeaderType security = messageReader.EnvelopeObject.Header.security;
            if (security == null)
                throw new PolicyViolationException(messageId, "No security tag in received envelope");

            if (security.signature == null)
                throw new PolicyViolationException(messageId, "No signature tag in received envelope");

            if (security.signature.SignedInfo == null)
                throw new PolicyViolationException(messageId, "No signedinfo in signature in received envelope");

            if (security.signature.SignedInfo.Reference == null)
                throw new PolicyViolationException(messageId, "No references in signature tag in received envelope");
			
            FromSignedInfo(security.signature.SignedInfo.Reference);
        }

        internal Nonrepudiation(SignedInfoType si)
        {
            FromSignedInfo(si.Reference);
        }

        internal Nonrepudiation(ReferenceType[] r)
        {
            FromSignedInfo(r);
        }

        /// <summary>
        /// A null MessagePartNRInformation array is rejected, but an empty one gives zero parts;
        /// MessagePartInfo validates each entry.
        /// </summary>
        internal Nonrepudiation(NonRepudiationInformation nonRepudiationInformation)
        {
            if (nonRepudiationInformation.MessagePartNRInformation == null)
            {
                throw new InvalidHeaderException("NonRepudiationInformation must contain at least one MessagePartNRInformation");
            }
            parts = nonRepudiationInformation.MessagePartNRInformation.Select(x => new MessagePartInfo(x)).ToList();
        }

        /// <summary>
        /// Null gives null. The XML is written into a string without a declaration, and Deserialize
        /// reads it back into parts that match field for field.
        /// </summary>
        public static string Serialize(Nonrepudiation nr)
        {
            if (nr == null)
            {
                return null;
            }
            NonRepudiationInformation nonRepudiationInformation = nr.ToNonRepudiation();
            var builder = new StringBuilder();
			var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                serializer.Serialize(writer, nonRepudiationInformation);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Null or empty text gives null. The text becomes bytes through Util.Encoding before the
        /// serializer reads it. A record lacking required elements fails with
        /// InvalidHeaderException from the constructors.
        /// </summary>
        public static Nonrepudiation Deserialize(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            using (var stream = new MemoryStream(Util.Encoding.GetBytes(data)))
            {
                var nonRepudiationInformation = (NonRepudiationInformation)serializer.Deserialize(stream);
                return new Nonrepudiation(nonRepudiationInformation);
            }
        }

        /// <summary>
        /// Each reference becomes one part with a null identifier, because the wrapping
        /// MessagePartNRInformation gets only Reference.
        /// </summary>
        private void FromSignedInfo(IEnumerable<ReferenceType> si)
        {
            if (si == null)
            {
                throw new ArgumentNullException("si");
            }
            this.parts = si.Select(item => new MessagePartInfo(new MessagePartNRInformation { Reference = item })).ToList();
        }

        /// <summary>
        /// Example: a part with URI "#b", method "M", digest bytes {1,2,3} and no transform renders
        /// as "#b:M-&gt;AQID()". Lines follow part order, so the same parts in another order give
        /// different text.
        /// </summary>
        public override string ToString()
        {
            if (this.stringrep == null)
            {
                var sb = new StringBuilder();
                foreach (var part in this.parts)
                {
                    sb.AppendLine(part.ToString());
                }
                this.stringrep = sb.ToString();
            }
            return this.stringrep;
        }


        #region Overrides of Object

        /// <summary>
        /// Equality goes through ToString, so it ignores part identifiers and depends on part
        /// order, unlike Verify.
        /// </summary>
        public override bool Equals(object obj)
        {
            var nr = obj as Nonrepudiation;
            return nr != null && this.ToString() == nr.ToString();
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        #endregion

        /// <summary>
        /// Rebuilds the XML form part by part. Transforms becomes a one-element array only when a
        /// transform was kept, so a part read without transforms writes none.
        /// </summary>
        internal NonRepudiationInformation ToNonRepudiation()
        {
            ICollection<MessagePartNRInformation> list = new List<MessagePartNRInformation>();
            foreach (MessagePartInfo part in parts)
            {
                var messagePartNRInfo =
                    new MessagePartNRInformation
                        {
                            MessagePartIdentifier = part.identifier,
                            Reference =
                                new ReferenceType
                                    {
                                        DigestMethod = new DigestMethodType { Algorithm = part.digestMethod },
                                        DigestValue = part.digestValue,
                                        URI = part.url
                                    }
                        };

                if (part.transform != null)
                {
                    messagePartNRInfo.Reference.Transforms = new[] { new TransformType { Algorithm = part.transform } };
                }
                list.Add(messagePartNRInfo);
            }
            return new NonRepudiationInformation { MessagePartNRInformation = list.ToArray() };
        }

        /// <summary>
        /// Null text gives false, and so does empty text, because Deserialize returns null for it.
        /// </summary>
        public bool Verify(string nonrepudiation)
        {
            return nonrepudiation != null && Verify(Deserialize(nonrepudiation));
        }

        /// <summary>
        /// One-sided check: each part of this record needs a part with the same URI in other that
        /// matches in every field, but extra parts in other are ignored. A record with no parts
        /// verifies against any non-null other.
        /// </summary>
        public bool Verify(Nonrepudiation other)
        {
            if (other == null)
                return false;
            foreach (var part in parts)
            {
                MessagePartInfo otherpart = other.getPart(part.url);
                if (otherpart == null || !part.isEqualTo(otherpart))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// With duplicate URIs, the first matching part wins.
        /// </summary>
        private MessagePartInfo getPart(string uri)
        {
            return parts.FirstOrDefault(x => x.url == uri);
        }

		/// <summary>
		/// Shared by Serialize and Deserialize, so the serializer for NonRepudiationInformation is
		/// built only once.
		/// </summary>
		private static readonly XmlSerializer serializer = new XmlSerializer(typeof(NonRepudiationInformation));
        private sealed class MessagePartInfo
        {
            public MessagePartInfo()
            {
            }

            /// <summary>
            /// Requires a Reference with DigestMethod, DigestValue and URI, and throws
            /// InvalidHeaderException when any is absent. identifier and transform may stay null,
            /// and only the first Transforms entry is kept.
            /// </summary>
            internal MessagePartInfo(MessagePartNRInformation nr)
            {
                if (nr == null)
                {
                    throw new ArgumentNullException("nr");
                }
                this.identifier = nr.MessagePartIdentifier;
                if (nr.Reference == null)
                {
                    throw new InvalidHeaderException("MessagePartNRInformation must contain a reference tag");
                }
                ReferenceType reference = nr.Reference;
                if (reference.DigestMethod == null)
                {
                    throw new InvalidHeaderException("Reference tag must contain the digest method");
                }
                this.digestMethod = reference.DigestMethod.Algorithm;
                if (reference.DigestValue == null)
                {
                    throw new InvalidHeaderException("Reference tag must contain the value of the digest.");
                }
                this.digestValue = reference.DigestValue;
                if (reference.URI == null)
                {
                    throw new InvalidHeaderException("Reference tag must contain a URI for the content referenced");
                }
                this.url = reference.URI;
                if (reference.Transforms != null)
                {
                    this.transform = reference.Transforms[0].Algorithm;
                }
            }

            public string identifier { get; private set; }
            public string transform { get; private set; }
            public string digestMethod { get; private set; }
            public byte[] digestValue { get; private set; }
            public string url { get; private set; }

            #region Overrides of Object

            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}:{1}->{2}({3})", url, digestMethod,
                                     Convert.ToBase64String(digestValue), transform);
            }

            #endregion

            /// <summary>
            /// Compares URI, identifier, digest method, transform and digest bytes (through
            /// Util.eq). Any difference, or a null argument, gives false.
            /// </summary>
            public bool isEqualTo(MessagePartInfo x)
            {
                if(x == null)
                {
                    return false;
                }
                if (this.url != x.url)
                {
                    return false;
                }
                if (this.identifier != x.identifier)
                {
                    return false;
                }
                if (this.digestMethod != x.digestMethod)
                {
                    return false;
                }
                if (this.transform != x.transform)
                {
                    return false;
                }
                if (!Util.eq(digestValue, x.digestValue))
                {
                    return false;
                }
                return true;
            }
        }
    }
}
