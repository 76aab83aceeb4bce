/*
 * Filters one column against a list of values.
 */
using System.Diagnostics;
using Dradavex.ORM.Metadata;

namespace Dradavex.ORM.Objects.Conditions
{
    [DebuggerDisplay("InCondition: Columnname={DBFieldInfo.Columnname}")]
    public class InCondition : Condition
    {
        private readonly object[] _valueList;
        public object[] ValueList
        {
            get { return _valueList; }
        }

        private readonly DBFieldInfo _info;
        public DBFieldInfo DBFieldInfo
        {
            get { return _info; }
        }

        public InCondition(DBFieldInfo info, object[] valueList)
        {
            _valueList = valueList;
            this._info = info;
        }

        /// <summary>
        /// Matches on column name only and ignores the value list, so two IN filters on the same
        /// column with different values both match.
        /// </summary>
        public override bool IsFieldTypeCondition(DBFieldInfo fieldInfo)
        {
            return _info.Columnname == fieldInfo.Columnname;
        }
    }
}
