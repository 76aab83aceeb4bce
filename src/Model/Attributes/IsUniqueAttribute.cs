using System;

namespace Dradavex.Model.Attributes
{
    /// <summary>
    /// Indicator that its field value is unique to the datastore.<para />
    /// Be aware that NULL values are considered to be duplicates on 
    /// constraints in Sql Server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IsUniqueAttribute : Attribute
    {
    }
}
