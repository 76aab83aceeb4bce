using System;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Objects
{
    /// <summary>
    /// Collection of BaseObjectGeneric items whose reported single type is the inherited _itemType
    /// value.
    /// </summary>
    public class BaseObjectCollectionGeneric : BaseObjectCollection
    {
        public BaseObjectCollectionGeneric()
            : base(typeof (BaseObjectGeneric))
        {
        }

        public override Type GetSingleType()
        {
            return _itemType;
        }
    }
}
