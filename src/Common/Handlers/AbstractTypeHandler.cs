/*
 * Maps a field's type attribute to one of fifteen abstract handlers, so a subclass can produce a T
 * for each kind of value. A caller passes either a metadata FieldInfo, which is resolved to its
 * attribute through ReflectionHelper.GetTypeAttribute, or an attribute directly. Handle then
 * dispatches on the attribute's exact runtime type. Subclasses implement every handler and can
 * read _fieldInfo while one of them runs.
 */
using System;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;

namespace Dradavex.Common.Handlers
{
    public abstract class AbstractTypeHandler<T>
    {
        /// <summary>
        /// Set only by the FieldInfo overload of Handle. The TypeAttribute overload leaves it
        /// holding whatever the previous FieldInfo call stored, or null if there was none.
        /// </summary>
        protected FieldInfo _fieldInfo;

        protected abstract T HandleBooleanType(TypeAttribute typeAttribute);
        protected abstract T HandleDateType(TypeAttribute typeAttribute);
        protected abstract T HandleDecimalType(TypeAttribute typeAttribute);
        protected abstract T HandleCurrencyType(TypeAttribute typeAttribute);
        protected abstract T HandleLocationType(TypeAttribute typeAttribute);
        protected abstract T HandleMemoType(TypeAttribute typeAttribute);
        protected abstract T HandleNumberType(TypeAttribute typeAttribute);
        protected abstract T HandleBaseObjectCollectionType(TypeAttribute typeAttribute);
        protected abstract T HandleMultiSelectionType(TypeAttribute typeAttribute);
        protected abstract T HandleBaseObjectType(TypeAttribute typeAttribute);
        protected abstract T HandleTextType(TypeAttribute typeAttribute);
        protected abstract T HandleUrlType(TypeAttribute typeAttribute);
        protected abstract T HandleTextSectionType(TypeAttribute typeAttribute);
        protected abstract T HandleColorType(TypeAttribute typeAttribute);
        protected abstract T HandleEnumerationType(TypeAttribute typeAttribute);


        protected T Handle(FieldInfo fieldInfo)
        {
            _fieldInfo = fieldInfo;
            TypeAttribute typeAttribute = ReflectionHelper.GetTypeAttribute(_fieldInfo);
            return Handle(typeAttribute);
        }
        /// <summary>
        /// Compares runtime types with == rather than is, so a subclass of any listed attribute
        /// matches no branch and ends in NotImplementedException. A null attribute fails at
        /// GetType. The order of the branches does not change the outcome, because each type can
        /// match at most one of them.
        /// </summary>
        protected T Handle(TypeAttribute typeAttribute)
        {
            System.Type typeAttributeType = typeAttribute.GetType();
            if (typeAttributeType == typeof(MultiSelectionTypeAttribute))
            {
                return HandleMultiSelectionType(typeAttribute);
            }
            if (typeAttributeType == typeof(BaseObjectTypeAttribute))
            {
                return HandleBaseObjectType(typeAttribute);
            }
            if (typeAttributeType == typeof(BaseObjectCollectionTypeAttribute))
            {
                return HandleBaseObjectCollectionType(typeAttribute);
            }
            else if (typeAttributeType == typeof(BooleanTypeAttribute))
            {
                return HandleBooleanType(typeAttribute);
            }
            else if (typeAttributeType == typeof(DateTypeAttribute))
            {
                return HandleDateType(typeAttribute);
            }
            else if (typeAttributeType == typeof(DecimalTypeAttribute))
            {
                return HandleDecimalType(typeAttribute);
            }
            else if (typeAttributeType == typeof(LocationTypeAttribute))
            {
                return HandleLocationType(typeAttribute);
            }
            else if (typeAttributeType == typeof(MemoTypeAttribute))
            {
                return HandleMemoType(typeAttribute);
            }
            else if (typeAttributeType == typeof(NumberTypeAttribute))
            {
                return HandleNumberType(typeAttribute);
            }
            else if (typeAttributeType == typeof(TextTypeAttribute))
            {
                return HandleTextType(typeAttribute);
            }
            else if (typeAttributeType == typeof(UrlTypeAttribute))
            {
                return HandleUrlType(typeAttribute);
            }
            else if (typeAttributeType == typeof(MemoSectionTypeAttribute))
            {
                // MemoSectionTypeAttribute is routed to the handler named for text sections.
                return HandleTextSectionType(typeAttribute);
            }
            else if (typeAttributeType == typeof(CurrencyTypeAttribute))
            {
                return HandleCurrencyType(typeAttribute);
            }
            else if (typeAttributeType == typeof(ColorTypeAttribute))
            {
                return HandleColorType(typeAttribute);
            }
            else if (typeAttributeType == typeof(EnumerationTypeAttribute))
            {
                return HandleEnumerationType(typeAttribute);
            }
            // Reached for any attribute type without a branch here, such as an IgnoreTypeAttribute
            // passed in directly. GetTypeAttribute itself replaces that attribute with a fallback.
            throw new NotImplementedException("Unknown type : " + typeAttributeType.FullName);
        }
    }
}
