using System;
using System.Collections.Generic;

namespace ELRALIN.Global
{
   /// <summary>
    /// ErrorData class to display error data in javascript
    /// </summary>
    [Serializable]
    public class ErrorData
    {
        /// <summary>
        /// Gets or sets property name
        /// </summary>
        public string Property { get; set; }

        /// <summary>
        /// Gets or sets the ID of error element
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets list of error messages
        /// </summary>
        public List<string> ErrorMessages { get; set; }
    }
}
