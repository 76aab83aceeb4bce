using System;

namespace Dradavex.Model.Attributes.ORM
{
    /// <summary>
    /// This attribute is used in the .config mapping files to set a default
    /// value to objects that are discovered in the querying process.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultPropertyValue : Attribute
    {
        /// <summary>
        /// The default value is stored as object, so the consumer must convert it to the property's
        /// type.
        /// </summary>
        private readonly object _value;

        public object Value { get { return _value; } }
        public DefaultPropertyValue(object value)
        {
            _value = value;
        }
    }
}
