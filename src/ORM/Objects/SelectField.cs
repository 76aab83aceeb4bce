/*
 * Select fields are the columns a select query reads, and SetValue writes a fetched database value
 * back into the model object's property through reflection. The collection builds them from a list
 * of field descriptions, keeping only those that have a column.
 */
using Dradavex.ORM.Metadata;
using System.Diagnostics;
using Dradavex.Model.Metadata;
using System.Collections.Generic;
using Dradavex.Model.Objects;
using System;

namespace Dradavex.ORM.Objects 
{
    [DebuggerDisplay("SelectField: Columnname={Columnname}")]
    public class SelectField : DBFieldInfo
    {
        public SelectField(FieldInfo info):base(info)
        {
        }

        public void SetValue(BaseObject item, object value)
        {
            // DBNull becomes null. A bool property accepts any numeric value, so a stored 1 gives
            // true and 0 gives false; other types are assigned as read.
            if (value != System.DBNull.Value)
            {
                if (_info.PropertyInfo.PropertyType == typeof (bool))
                {
                    _info.PropertyInfo.SetValue(item, Convert.ToInt16(value) != 0, null);
                }
                else
                {
                    _info.PropertyInfo.SetValue(item, value, null);    
                }
                
            }
            else
                _info.PropertyInfo.SetValue(item, null, null);
        }
    }

    public class SelectFieldCollection : List<SelectField>
    {
        public SelectFieldCollection()
        {
        }

        public SelectFieldCollection(List<FieldInfo> infoFields)
        {
            infoFields.ForEach(info =>
                                   {
                                       if (info.HasColumn)
                                           Add(new SelectField(info));
                                   });
        }
    }
}
