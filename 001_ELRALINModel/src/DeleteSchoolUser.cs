/*
 * Pairs a user name with a flag recording whether it was deleted.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class DeleteSchoolUser
    {
        public string UserName { get; set; }
        public bool Deleted { get; set; }
    }
}
