/*
 * Static helpers shared by the message classes: they mint message ids and copy message info and
 * party details into and out of the Xml types.
 */
using System;
using ELRALIN.Transport.Xml;

namespace ELRALIN.Transport.Transport.Messages
{
    static class Factory
    {
        public static string newMessageId()
        {
            // The result is 32 hex digits from the "N" GUID format followed by "@advance".
            return Guid.NewGuid().ToString("N") + "@advance";
        }
        public static MessageInfo msginfo(IHasMessageInfo h)
        {
            return new MessageInfo
                       {
                           MessageId = h.MessageId, RefToMessageId = h.RefMessageId, Timestamp = h.Timestamp
                       };
        }

        public static void fromMsginfo(IHasMessageInfo h, MessageInfo mi)
        {
            // Rejects a null MessageId before anything is copied, so h is left untouched on
            // failure.
            if (mi.MessageId == null)
                throw new Exceptions.InvalidHeaderException("MessageId is required on all messages");
            h.MessageId = mi.MessageId;
            h.RefMessageId = mi.RefToMessageId;
            h.Timestamp = mi.Timestamp;
        }

        public static PartyInfo partyinfo(UserMessage m)
        {
            return new PartyInfo
                       {
                           From = new From
                                      {
                                          PartyId = partyId(m.FromParty),
                                          Role = m.FromRole
                                      },
                           To = new To
                                    {
                                        PartyId = partyId(m.ToParty),
                                        Role = m.ToRole
                                    }
                       };
        }

        static PartyId[] partyId(string id)
        {
            // Each side gets a single PartyId whose value is the given string, even when it is
            // null.
            return new[]
                        {
                            new PartyId
                                {
                                    Value = id
                                }
                        };
        }
    }
}
