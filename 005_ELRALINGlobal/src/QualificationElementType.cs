using System.ComponentModel.DataAnnotations;

namespace ELRALIN.Global
{
   
    /// <summary>
    /// Enum having a list of QualificationElementType
    /// </summary>
    public enum QualificationElementType
    {
        /// <summary>
        /// Pathway
        /// </summary>
        [Display(Name = "Pathway")]Pathway,

        /// <summary>
        /// Scheme
        /// </summary>
        [Display(Name = "Scheme")]Scheme,

        /// <summary>
        /// Award
        /// </summary>
        [Display(Name = "Award")]Award,

        /// <summary>
        /// Assessable
        /// </summary>
        [Display(Name = "Assessable")]Assessable,

        /// <summary>
        /// Learning Unit
        /// </summary>
        [Display(Name = "Learning Unit")]LearningUnit
    }
}
