/*
 * Turns a model field's value into display text. ConvertValueToString stores the value and the
 * conversion kind in fields, then lets the base class dispatch on the field's type attribute to a
 * handler, which reads those fields back. Because this state lives in instance fields, one
 * instance can serve only one conversion at a time. BaseObjectReturnsId chooses between an
 * object's Id and its ToString text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dradavex.Common.Handlers;
using Dradavex.Internationalization;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;

namespace Dradavex.Common
{
    public class ValueHandler : AbstractTypeHandler<string>
    {
        /// <summary>
        /// Assigned before dispatch and never null while a handler runs, since a null value returns
        /// early.
        /// </summary>
        private object _value;
        private ConversionType _conversionType;

        private object Value
        {
            get { return _value; }
        }

        public bool BaseObjectReturnsId { get; set; }

        public string ConvertValueToString(object value, FieldInfo fieldInfo)
        {
            _conversionType = ConversionType.ToString;
            // Null short-circuits to an empty string before any attribute lookup, so a null value
            // never reaches a handler or the unknown-type exception.
            if (value == null) { return string.Empty; }

            _value = value;
            return Handle(fieldInfo);
        }

        public string ConvertValueToString(object value, TypeAttribute typeAttribute)
        {
            _conversionType = ConversionType.ToString;

            if (value == null) { return string.Empty; }
            _value = value;

            return Handle(typeAttribute);
        }

        protected override string HandleBooleanType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    // Uses the translated Yes or No text with every '&' removed, so a translation
                    // of "&Yes" becomes "Yes".
                    if ((bool)_value) return Translator.Get(MessageBoxText.Yes).Replace("&", "");
                    else return Translator.Get(MessageBoxText.No).Replace("&", "");
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleDateType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    // Unboxes to DateTime, so the value must be a DateTime or a non-null
                    // DateTime?. The current culture's short date pattern applies.
                    return ((DateTime)Value).ToShortDateString();
                default:
                    throw new NotImplementedException();
            }
        }
        protected override string HandleDecimalType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    return Value.ToString();
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleCurrencyType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    // Unboxing needs exactly a decimal; a boxed int here throws
                    // InvalidCastException.
                    return StringHelper.ConvertToCurrencyString((decimal)Value);
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleLocationType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    return Value.ToString();
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleMemoType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    return Value.ToString();
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleNumberType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    return Value.ToString();
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleMultiSelectionType(TypeAttribute typeAttribute)
        {
            IEnumerable<BaseObject> items;
            // Accepts either a BaseObject array or a BaseObjectCollection and joins the items' Ids
            // with commas and no spaces. Ids "4" and "9" give "4,9", and no items give an empty
            // string.
            if (_value is BaseObject[])
            {
                items = new List<BaseObject>((BaseObject[])_value);
            }
            else
            {
                items = _value as BaseObjectCollection;
            }
            StringBuilder sb = new StringBuilder();
            foreach (BaseObject item in items)
            {
                if (sb.Length > 0)
                {
                    sb.Append(',');
                }
                sb.Append(item.Id);
            }
            return sb.ToString();
        }

        protected override string HandleBaseObjectType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    // With BaseObjectReturnsId set, the object's Id is returned; otherwise the
                    // result is the object's own ToString text.
                    if (BaseObjectReturnsId) return ((BaseObject)Value).Id;
                    else return Value.ToString();
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleBaseObjectCollectionType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    return Value.ToString();
                default:
                    throw new NotImplementedException();
            }
        }


        protected override string HandleTextType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    return Value.ToString();
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleUrlType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    return Value.ToString();
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleTextSectionType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    return Value.ToString();
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleColorType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    // Colours always convert to an empty string.
                    return "";
                default:
                    throw new NotImplementedException();
            }
        }

        protected override string HandleEnumerationType(TypeAttribute typeAttribute)
        {
            switch (_conversionType)
            {
                case ConversionType.ToString:
                    // The enum value itself is handed to Translator.Get, which supplies its
                    // display text.
                    return Translator.Get(Value);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// ToString is the only member, and every handler's switch throws NotImplementedException
        /// for anything else.
        /// </summary>
        private enum ConversionType
        {
            ToString
        }
    }
}
