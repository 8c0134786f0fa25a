using System;

namespace ELRALIN.Global
{
    /// <summary>
    /// Attribute class to mark a property to have a date format
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class DateAttribute : Attribute
    {
    }
}
