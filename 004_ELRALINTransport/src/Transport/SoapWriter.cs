/*
 * Writes an ebMS messaging header as a SOAP envelope signed with XML-DSig in the WS-Security
 * header. An unsigned lone error signal, if the policy allows one, is written without a security
 * header and yields null. Otherwise references are gathered for the messaging element, the
 * optional body, each attachment's precomputed digest and the certificate's key-info element. They
 * go into SignedInfo; SignedInfo is hashed, signed with the certificate's RSA key using SHA-1 and
 * serialized. Order matters: each HashXml call hashes the envelope as built so far, so ids are set
 * before hashing and SignedInfo is complete before its hash.
 */
using System;
using ELRALIN.Transport.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Linq;
using ELRALIN.Transport.Transport.Messages;
using System.IO;
using ELRALIN.Transport.Utility;

namespace ELRALIN.Transport.Transport
{
    internal static class SoapWriter
    {
        /// <summary>
        /// Builds a reference with one transform and a SHA-1 digest method; the digest is stored as
        /// the caller computed it.
        /// </summary>
        internal static ReferenceType Reference(string id,
            string transform, byte[] hash)
        {
            return new ReferenceType
            {
                Transforms = new TransformType[1] 
                { 
                    new TransformType() {  Algorithm = transform,} 
                },
                DigestValue = hash,
                DigestMethod = new DigestMethodType
                {
                    Algorithm = "http://www.w3.org/2000/09/xmldsig#sha1",
                },
                URI = id
            };
        }
        public static Nonrepudiation Write(Message head, 
            Stream output, ELRALIN.Transport.Utility.IPolicy policy)
        {
            // The shortcut applies only when errors need not be signed, there is no user message,
            // and the only signal is an Error; DefaultPolicy signs errors, so it never takes it.
            if (!policy.SignErrors() &&
                head.User == null && head.SignalList.Count == 1 && head.SignalList.First().MessageType == SignalMessageType.Error)
            {
                var en = new Envelope() { Header = new Header() { messaging = head.toMessaging() }, Body = new Body() };
                XmlFactory.Serialize(en, output);
                // Null means no nonrepudiation data; callers must allow for it.
                return null;
            }
            
            // head.User is passed as the attachment sequence; when it is null no attachment
            // references are added.
            return Write( head.toMessaging(), head.User, output, head.Certificate, policy);
        }

        private static Nonrepudiation Write(Messaging mess, IEnumerable<AttachInfo> attachments,
            Stream output, X509Certificate2 certificate, ELRALIN.Transport.Utility.IPolicy policy)
        {
            // Canonicalization and signature method are fixed here; the body gets an id only when
            // the policy signs it, since only elements with an id can be referenced.
            Envelope senv = new Envelope
            {
                Header = new Header
                {
                    messaging = mess,
                    security = new SecurityHeaderType()
                    {
                        signature = new SignatureType()
                        {
                            SignedInfo = new SignedInfoType
                            {
                                CanonicalizationMethod = new CanonicalizationMethodType
                                {
                                    Algorithm = @"http://www.w3.org/2001/10/xml-exc-c14n#",
                                },
                                SignatureMethod = new SignatureMethodType
                                {
                                    Algorithm = @"http://www.w3.org/2000/09/xmldsig#rsa-sha1",
                                },
                                Id = "signedinfo"
                            },
                        },
                    },
                },
                Body = new Body()
                {
                    id = policy.SignSoapBody() ? "soapBody" : null
                }
            };


            SignedInfoType sinfo = senv.Header.security.signature.SignedInfo;

            List<ReferenceType> refs = new List<ReferenceType>();
            
            if (policy.SignMessageTag())
            {
                // A fresh id on each call; the underscore prefix keeps it from starting with a
                // digit, which the "N" Guid format can produce.
                var mid = "_" + Guid.NewGuid().ToString("N");

                // Setting both options is rejected; exactly one of the three id attributes
                // receives the id, and plain id is the default.
                if (Options.UseWsuIdForMessagingReference && Options.UseXmlIdForMessagingReference)
                {
                    throw new NotSupportedException("Only one type of id reference is permitted.");
                }

                if (Options.UseWsuIdForMessagingReference)
                {
                    senv.Header.messaging.Id = mid;
                }
                else if (Options.UseXmlIdForMessagingReference)
                {
                    senv.Header.messaging.xmlid = mid;
                }
                else
                {
                    senv.Header.messaging.id = mid;
                }

                // The hash is taken after the id is assigned, so the messaging element can be
                // found by it.
                ReferenceType mrType = Reference("#" + mid,
                    @"http://www.w3.org/2001/10/xml-exc-c14n#", XmlFactory.HashXml(senv, mid));

                refs.Add(mrType);
            }

            if (policy.SignSoapBody())
            {
                ReferenceType bodyRef = Reference("#" + senv.Body.id,
                    @"http://www.w3.org/2001/10/xml-exc-c14n#",
                    XmlFactory.HashXml(senv, senv.Body.id));
                refs.Add(bodyRef);
            }

            if (attachments != null)
            {
                foreach (AttachInfo info in attachments)
                {
                    // Any transform other than the content one maps to the complete-signature
                    // transform.
                    var rurl = info.Transform == AttachmentSignatureTransform.AttachmentContentSignatureTransform ?
                        @"http://docs.oasis-open.org/wss/oasis-wss-SwAProfile-1.1#Attachment-Content-Signature-Transform" :
                        @"http://docs.oasis-open.org/wss/oasis-wss-SwAProfile-1.1#Attachment-Complete-Signature-Transform";
                    
                    // Attachments are referenced by "cid:" plus their content id, using the digest
                    // already held on AttachInfo.
                    ReferenceType fRef = Reference("cid:" + info.ContentId,
                        rurl, info.Digest);
                    refs.Add(fRef);

                }
            }

            if (certificate != null)
            {
                // DoX509Token adds its key-info reference to refs before they are copied into
                // SignedInfo, so the certificate identification is signed too.
                DoX509Token(senv, refs, certificate, policy.CertificateSerializationMethod(), policy.GetCertificateTokenBuilder());
            }
            
            sinfo.Reference = refs.ToArray();

            // SignedInfo is final at this point; this hash is the value that gets signed.
            byte[] hash = XmlFactory.HashXml(senv, "signedinfo");

            if (certificate != null)
            {
                if (!certificate.HasPrivateKey)
                {
                    throw new InvalidOperationException("Can not sign a message without private key");
                }
                // SignHash signs the precomputed SHA-1 hash, named by its OID, without hashing
                // again.
                byte[] signedHash = (certificate.PrivateKey as RSACryptoServiceProvider)
                    .SignHash(hash, CryptoConfig.MapNameToOID("SHA1"));
                senv.Header.security.signature.SignatureValue = new SignatureValueType
                {
                    Value = signedHash
                };

            }
            // The SignatureValue lies outside SignedInfo, so setting it after hashing does not
            // change the signed content.
            XmlFactory.Serialize(senv, output);
            // Also returned when there is no certificate; SignedInfo then holds references but the
            // envelope has no SignatureValue.
            return new Nonrepudiation(sinfo);
        }

        /// <summary>
        /// Puts one form of certificate identification into the header and adds a reference to the
        /// element it created. A token builder that returns false makes it throw
        /// CryptographicException. An X509TokenType that matches no case leaves KeyInfo unset and
        /// adds no reference.
        /// </summary>
        private static void DoX509Token(Envelope senv, ICollection<ReferenceType> references,
            X509Certificate2 certificate, X509TokenType certSerialisationMethod, ELRALIN.Transport.Transport.ICertificateTokenBuilder ctb)
        {
            // There are 3 methods we can use to identify the certificate here
            // 1) Binary Security Token
            // 2) IssuerSerial
            // 3) KeyIdentifier - i.e. Subject Key Identifier

            // Here we construct both the <KeyInfo> thats part of the Signature and the message that has the appropriate <STR> mechanism

            if (certificate == null) { return; }

            switch (certSerialisationMethod)
            {
                case X509TokenType.BinarySecurityToken:
                    byte[] cert;

                    if (!ctb.GetBinarySecurityToken(certificate, out cert))
                    {
                        throw new CryptographicException("Couldn't get binary security token");
                    }

                    var bst = new BinarySecurityTokenType()
                    {
                        Id = "BinaryToken",
                        EncodingType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary",
                        ValueType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3",
                        Value = Convert.ToBase64String(cert)
                    };
                    
                    // The token is attached before hashing so HashXml can find "BinaryToken"; the
                    // reference covers the token element itself, while KeyInfo only points at it.
                    senv.Header.security.BinarySecurityToken = bst;
                    string bstref = "#" + bst.Id;

                    senv.Header.security.signature.KeyInfo = new KeyInfoType()
                    {
                        SecurityTokenReference = new SecurityTokenReference()
                        {
                            Reference = new Reference() { URI = bstref }
                        }
                    };

                    references.Add(Reference(bstref, @"http://www.w3.org/2001/10/xml-exc-c14n#", XmlFactory.HashXml(senv, (bst.Id))));
                    break;

                case X509TokenType.IssuerSerial:
                    string issuer, serial;

                    if (!ctb.GetIssuerSerial(certificate, out issuer, out serial))
                    {
                        throw new CryptographicException("could not get issuer/serial");
                    }
	                // Here KeyInfo itself carries the id and is the signed element;
	                // CertificateExtractor reads this KeyInfo id back on receipt.
	                senv.Header.security.signature.KeyInfo = new KeyInfoType()
                        {
                            Id = "issuerSerial",
                            SecurityTokenReference = new SecurityTokenReference()
                            {
                                X509Data = new X509DataType()
                                {
                                    X509IssuerSerial = new X509IssuerSerialType()
                                    {
                                        X509IssuerName = issuer,
                                        X509SerialNumber = serial
                                    }
                                }
                            }
                        };

                    string kref = "#" + senv.Header.security.signature.KeyInfo.Id;
                    references.Add(Reference(kref, "http://www.w3.org/2001/10/xml-exc-c14n#", XmlFactory.HashXml(senv, senv.Header.security.signature.KeyInfo.Id)));

                    break;

                case X509TokenType.SubjectKeyIdentifier:
                    // The builder's value is labelled base64 and is inserted as returned, without
                    // re-encoding.
                    string ski = null;
                    if (!ctb.GetSubjectKeyIdentifier(certificate, out ski))
                    {
                        throw new CryptographicException("no subject key identifier found");
                    }

                    senv.Header.security.signature.KeyInfo = new KeyInfoType()
                        {
                            Id = "keyIdentifier",
                            SecurityTokenReference = new SecurityTokenReference()
                            {
                                KeyIdentifier = new KeyIdentifierType()
                                {
                                    EncodingType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary",
                                    ValueType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509SubjectKeyIdentifier",
                                    Value = ski
                                }
                            }
                        };

                    string kkref = "#" + senv.Header.security.signature.KeyInfo.Id;
                    references.Add(Reference(kkref, "http://www.w3.org/2001/10/xml-exc-c14n#", XmlFactory.HashXml(senv, senv.Header.security.signature.KeyInfo.Id)));

                    break;
            }

        }
    }
}
