/*
 * Gives an entity's metadata its database names. The table takes the type's name and the
 * identifier column adds "ID", so a type Person maps to table Person with column PersonID.
 */
using System;
using System.Diagnostics;
using Dradavex.Model.Metadata;

namespace Dradavex.ORM.Metadata
{
    [DebuggerDisplay("DBEntityInfo: Tablename={Tablename}")]
    public class DBEntityInfo
    {
        readonly EntityInfo _info;

        public String IdentifierColumnname
        {
            get { return Tablename + "ID"; }
        }

        public String Tablename
        {
            get { return _info.Type.Name; }
        }

        public EntityInfo Info
        {
            get{return _info;}
        }

        public DBEntityInfo(Type type)
            : this(EntityInfo.GetInfo(type))
        {
        }

        public DBEntityInfo (EntityInfo info)
        {
            _info = info;
        }
    }
}
