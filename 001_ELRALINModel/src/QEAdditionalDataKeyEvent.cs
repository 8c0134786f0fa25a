/*
 * One key event in a qualification element's availability: a name, optional start and end times,
 * additional text, a time period type and the availability start time. Each of the three date
 * getters follows the same read rule.
 */
using System;
using ELRALIN.Global;

namespace ELRALIN.Model
{
    public class QEAdditionalDataKeyEvent
    {
        private DateTime? qeaEffectiveStartDateTime;
        private DateTime? keyEventStartDateTime;
        private DateTime? keyEventEndDateTime;

        public DateTime? QeaEffectiveStartDateTime
        {
            get
            {
                return qeaEffectiveStartDateTime?.ToUKDateTime();
            }

            set
            {
                qeaEffectiveStartDateTime = value;
            }
        }

        public string KeyEventName { get; set; }

        public DateTime? KeyEventStartDateTime
        {
            get
            {
                // A null value is returned as null. A value that was set is stored raw and passed
                // through ToUKDateTime each time it is read.
                return keyEventStartDateTime?.ToUKDateTime();
            }

            set
            {
                keyEventStartDateTime = value;
            }
        }

        public DateTime? KeyEventEndDateTime
        {
            get
            {
                return keyEventEndDateTime?.ToUKDateTime();
            }

            set
            {
                keyEventEndDateTime = value; 
            }
        }

        public string KeyEventAdditionalText { get; set; }

        public string TimePeriodType { get; set; }
    }
}
