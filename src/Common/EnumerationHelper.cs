/*
 * Classifies a type by walking up its base-type chain. The first level whose base is directly
 * BaseObject or BaseObjectCollection decides the result; otherwise the result is BaseType.
 * BaseObject itself yields BaseType, since its own base is not BaseObject.
 */
using Dradavex.Common.Handlers;
using Dradavex.Internationalization;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;

namespace Dradavex.Common
{
    public static class EnumerationHelper
    {
        public static ObjectType GetObjectType(System.Type type)
        {
            while (type != null)
            {
                if (type.BaseType == typeof(BaseObject)) { return ObjectType.BaseObject; }
                if (type.BaseType == typeof(BaseObjectCollection)) { return ObjectType.BaseObjectCollection; }
                type = type.BaseType;
            }
            return ObjectType.BaseType; 
        }
    }
}
