/*
 * Reads and writes centre and awarding body party ids and roles on a UserMessage from the
 * viewpoint of the local party, which is either an awarding body or a centre. "Sending" methods
 * describe a message this party sends and "Receiving" ones a message it receives. The
 * IsAwardingBody flag decides whether the centre sits in FromParty or ToParty. For example, an
 * awarding body sees a received message with the centre in FromParty and itself in ToParty, while
 * a centre sees the reverse. Party ids are built and parsed through EdiActions, and roles use its
 * CentreRole and AwardingBodyRole values.
 */
using ELRALIN.Transport.Transport.Messages;

namespace ELRALIN.Framework.Data
{
    public class ELRALINPartyRole
    {
        public ELRALINPartyRole(bool isAwardingBody)
        {
            IsAwardingBody = isAwardingBody;
        }

        public bool IsAwardingBody { get; private set; }

        /// <summary>
        /// Returns null when the party lacks the "syvifen:ncn:" prefix or its number fails
        /// validation, as EdiActions.CentreNumber does.
        /// </summary>
        public string GetReceivingCentreNumber(UserMessage userMessage)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            if (IsAwardingBody)
            {
                return EdiActions.CentreNumber(userMessage.FromParty);
            }
            return EdiActions.CentreNumber(userMessage.ToParty);
        }

        /// <summary>
        /// Mirror of the receiving getter: for an awarding body, the centre it sends to is in
        /// ToParty.
        /// </summary>
        public string GetSendingCentreNumber(UserMessage userMessage)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            if (IsAwardingBody)
            {
                return EdiActions.CentreNumber(userMessage.ToParty);
            }
            return EdiActions.CentreNumber(userMessage.FromParty);
        }

        /// <summary>
        /// EdiActions.AwardingBodyId throws ArgumentNullException if the chosen party is null,
        /// unlike the centre getters, which return null.
        /// </summary>
        public string GetReceivingAwardingOrganisation(UserMessage userMessage)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            if (IsAwardingBody)
            {
                return EdiActions.AwardingBodyId(userMessage.ToParty);
            }
            return EdiActions.AwardingBodyId(userMessage.FromParty);
        }

        public string GetSendingAwardingOrganisation(UserMessage userMessage)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            if (IsAwardingBody)
            {
                return EdiActions.AwardingBodyId(userMessage.FromParty);
            }
            return EdiActions.AwardingBodyId(userMessage.ToParty);
        }

        /// <summary>
        /// CentrePartyId returns null for an invalid number, so the party field is then set to null
        /// instead of an exception being thrown.
        /// </summary>
        public void SetReceivingCentreNumber(UserMessage userMessage, string centreNumber)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            string pid = EdiActions.CentrePartyId(centreNumber);
            if (IsAwardingBody)
            {
                userMessage.FromParty = pid;
            }
            else
            {
                userMessage.ToParty = pid;
            }
        }

        public void SetSendingCentreNumber(UserMessage userMessage, string centreNumber)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            string pid = EdiActions.CentrePartyId(centreNumber);
            if (IsAwardingBody)
            {
                userMessage.ToParty = pid;
            }
            else
            {
                userMessage.FromParty = pid;
            }
        }

        /// <summary>
        /// AwardingBodyPartyId throws ArgumentException unless the id is exactly two digits, and
        /// nothing on the message is changed in that case.
        /// </summary>
        public void SetReceivingAwardingOrganisation(UserMessage userMessage, string awardingOrganisationId)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            string pid = EdiActions.AwardingBodyPartyId(awardingOrganisationId);
            if (IsAwardingBody)
            {
                userMessage.ToParty = pid;
            }
            else
            {
                userMessage.FromParty = pid;
            }
        }

        /// <summary>
        /// Same rules as SetReceivingAwardingOrganisation, with From and To swapped.
        /// </summary>
        public void SetSendingAwardingOrganisation(UserMessage userMessage, string awardingOrganisationId)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            string pid = EdiActions.AwardingBodyPartyId(awardingOrganisationId);
            if (IsAwardingBody)
            {
                userMessage.FromParty = pid;
            }
            else
            {
                userMessage.ToParty = pid;
            }
        }

        /// <summary>
        /// The sender's role goes to FromRole: an awarding body sends as awardingBody to a centre,
        /// and a centre the reverse.
        /// </summary>
        public void SetSendingRoles(UserMessage userMessage)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            if (IsAwardingBody)
            {
                userMessage.ToRole = EdiActions.CentreRole;
                userMessage.FromRole = EdiActions.AwardingBodyRole;
            }
            else
            {
                userMessage.ToRole = EdiActions.AwardingBodyRole;
                userMessage.FromRole = EdiActions.CentreRole;
            }
        }

        /// <summary>
        /// The mirror of SetSendingRoles: the From and To roles are swapped.
        /// </summary>
        public void SetReceivingRoles(UserMessage userMessage)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            if (IsAwardingBody)
            {
                userMessage.FromRole = EdiActions.CentreRole;
                userMessage.ToRole = EdiActions.AwardingBodyRole;
            }
            else
            {
                userMessage.ToRole = EdiActions.CentreRole;
                userMessage.FromRole = EdiActions.AwardingBodyRole;
            }
        }

        /// <summary>
        /// Passes only when both roles match exactly what SetReceivingRoles would write. For
        /// example, for a centre, ToRole "centre" and FromRole "awardingBody" give true, while a
        /// null or differently cased role gives false.
        /// </summary>
        public bool CheckReceivingRoles(UserMessage userMessage)
        {
            if (userMessage == null) throw new System.ArgumentNullException("userMessage");
            if (IsAwardingBody)
            {
                if (userMessage.ToRole != EdiActions.AwardingBodyRole)
                {
                    return false;
                }
                if (userMessage.FromRole != EdiActions.CentreRole)
                {
                    return false;
                }
            }
            else
            {
                if (userMessage.ToRole != EdiActions.CentreRole)
                {
                    return false;
                }
                if (userMessage.FromRole != EdiActions.AwardingBodyRole)
                {
                    return false;
                }
            }
            return true;
        }

    }
}
