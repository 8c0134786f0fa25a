/*
 * One fee period for a key event: fee category, title, nullable start and end times, amount and
 * free text. Both period dates are stored raw and read back through ToUKDateTime, and null is kept
 * as null.
 */
using System;
using ELRALIN.Global;

namespace ELRALIN.Model
{
    public class QEAdditionalDataKeyEventFee
    {
        private DateTime? feePeriodStartDateTime;

        private DateTime? feePeriodEndDateTime;

        public string KeyEventName { get; set; }

        public string QEFeeCategoryType { get; set; }

        public string FeePeriodTitle { get; set; }

        public DateTime? FeePeriodStartDateTime
        {
            get
            {
                return feePeriodStartDateTime?.ToUKDateTime();
            }

            set
            {
                feePeriodStartDateTime = value;
            }
        }

        public DateTime? FeePeriodEndDateTime
        {
            get
            {
                return feePeriodEndDateTime?.ToUKDateTime();
            }

            set
            {
                feePeriodEndDateTime = value;
            }
        }

        /// <summary>
        /// Because the amount is a nullable decimal, a fee that was never given stays distinct from
        /// a fee of zero.
        /// </summary>
        public decimal? FeeAmount { get; set; }

        public string FeeAdditionalText { get; set; }
    }
}
