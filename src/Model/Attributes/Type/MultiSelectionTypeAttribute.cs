/*
 * Marks a property as a multiselection and says how to show it. ViewType defaults to List and
 * RowSpan to 5, and both can be set as named arguments where the attribute is applied.
 */
using System;
using System.Reflection;

namespace Dradavex.Model.Attributes.Type
{
    /// <summary>
    /// Used to indicate that a property contains a multiselection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class MultiSelectionTypeAttribute : TypeAttribute
    {
        private byte _rowSpan = 5;
        private MultiSelectionType _viewType = MultiSelectionType.List;
        public MultiSelectionType ViewType
        {
            get
            { return _viewType; }
            set
            { _viewType = value; }
        }

        /// <summary>
        /// Held as a byte, so RowSpan ranges from 0 to 255.
        /// </summary>
        public byte RowSpan
        {
            get { return _rowSpan; }
            set { _rowSpan = value; }
        }

        public MultiSelectionTypeAttribute()
            : base()
        {

        }
    }
}
