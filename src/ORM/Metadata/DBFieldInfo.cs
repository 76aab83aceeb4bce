/*
 * Wraps a model field description and maps it to a database column. It derives the column name
 * from the field's object type and exposes the owning entity's metadata through Parent. Subclasses
 * read the protected field description to set or supply values.
 */
using System.Diagnostics;
using System.Reflection;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Metadata;
using FieldInfo = Dradavex.Model.Metadata.FieldInfo;

namespace Dradavex.ORM.Metadata
{
    [DebuggerDisplay("DBFieldInfo: Columnname={Columnname}")]
    public class DBFieldInfo
    {
        protected readonly FieldInfo _info;
        public string Columnname
        {
            get
            {
                // For example, a reference property Owner maps to column OwnerID and a plain
                // property Name stays Name. A collection maps to its element entity's table name
                // plus ID, and any other object type throws.
                switch (_info.ObjectType)
                {
                    case ObjectType.BaseObject:
                        return _info.PropertyInfo.Name + "ID";

                    case ObjectType.BaseType:
                        return _info.PropertyInfo.Name;

                    case ObjectType.BaseObjectCollection:
                        return new DBEntityInfo(_info.GetSingleTypeInfo().Type).Tablename + "ID";

                    default:
                        throw new System.NotImplementedException();
                }
            }
        }

        public FieldInfo Info
        {
            get { return _info; }
        }

        public DBEntityInfo Parent
        {
            get
            {
                return new DBEntityInfo(_info.Parent);
            }
        }

        public DBFieldInfo(PropertyInfo propertyInfo) : this(FieldInfo.GetInfo(propertyInfo))
        {

        }

        public DBFieldInfo(FieldInfo fieldInfo)
        {
            _info = fieldInfo;
        }
    }
}
