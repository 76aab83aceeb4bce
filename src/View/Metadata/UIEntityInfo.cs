/*
 * Wraps an EntityInfo for the view layer. The Type constructor looks the info up through
 * EntityInfo.GetInfo and chains to the other constructor. The debugger display shows the entity's
 * type name.
 */
using System;
using System.Diagnostics;
using Dradavex.Model.Metadata;

namespace Dradavex.View.Metadata
{
    [DebuggerDisplay("UIEntityInfo: Tablename={Info.Type.Name}")]
    public class UIEntityInfo
    {
        private readonly EntityInfo _info;

        public EntityInfo Info
        {
            get { return _info; }
        }

        public UIEntityInfo(Type type) : this(EntityInfo.GetInfo(type))
        {
        }

        public UIEntityInfo(EntityInfo info)
        {
            _info = info;
        }
    }
}
