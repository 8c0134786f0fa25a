/*
 * Display model for one availability window of a qualification element. It holds nullable start
 * and end times, a series label and the availability id, with labels taken from Resource.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ELRALIN.Global;
using ELRALIN.Resources;

namespace ELRALIN.Model
{
    public class QEAdditionalData
    {
        private DateTime? qeaEffectiveStartDateTime;
        private DateTime? qeaEffectiveEndDateTime;
        
        [Display(ResourceType = typeof(Resource), Name = "QEAvalibilityQeaEffectiveStartDateTime")]
        public DateTime? QeaEffectiveStartDateTime
        {
            get
            {
                // Null stays null through the ?. operator. Any other stored value is passed
                // through ToUKDateTime on each read, while the setter stores the value as given.
                // The end date follows the same rule.
                return qeaEffectiveStartDateTime?.ToUKDateTime();
            }

            set
            {
                qeaEffectiveStartDateTime = value;
            }
        }

        [Display(ResourceType = typeof(Resource), Name = "QEAvalibilityQeaEffectiveEndDateTime")]
        public DateTime? QeaEffectiveEndDateTime
        {
            get 
            {
                return qeaEffectiveEndDateTime?.ToUKDateTime();
            }

            set
            {
                qeaEffectiveEndDateTime = value;
            }
        }
        
        [Display(ResourceType = typeof(Resource), Name = "QEAvailibilitySeriesLabel")]
        public string SeriesLabel { get; set; }

        public int QEAvailabilityId { get; set; }
    }
}
