/*
 * Pairs a field with the value that a write sends for its column.
 */
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using Dradavex.ORM.Metadata;
using Dradavex.Model.Metadata;
using FieldInfo = Dradavex.Model.Metadata.FieldInfo;

namespace Dradavex.ORM.Objects
{
    [DebuggerDisplay("ValueField: Columnname={Columnname}, Value={Value}")]
    public class ValueField : DBFieldInfo
    {
        private readonly object _value;
        public object Value
        {
            // A referenced model object is reduced to its Id, matching the ID-suffixed column that
            // DBFieldInfo names for reference fields; any other value, including null, is returned
            // as given.
            get
            {
                if (_value != null && _value is Model.Objects.BaseObject)
                    return ((Model.Objects.BaseObject)_value).Id;

                return _value;
            }
        }

        public ValueField(PropertyInfo propertyInfo, object value)
            : base(FieldInfo.GetInfo(propertyInfo))
        {
            _value = value;
        }
    }

    public class ValueFieldCollection : List<ValueField>
    {
    }
}
