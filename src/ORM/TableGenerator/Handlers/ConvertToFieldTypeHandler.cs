/*
 * Maps an entity field to the column definition that would store it. The base type handler
 * dispatches on the field's type attribute to one override. Each override pairs the field's column
 * name from DBFieldInfo with a column type and, for varchar columns, a length. DatabaseMetadata
 * compares these definitions with existing columns through Field.IsEqual, which checks type and
 * length, so changing a type or length here makes existing columns of that kind count as changed.
 */
using System;
using Dradavex.Common.Handlers;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Metadata;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.TableGenerator.Objects;

namespace Dradavex.ORM.TableGenerator.Handlers
{
    public class ConvertToFieldTypeHandler : AbstractTypeHandler<ColumnDefinition>
    {
        /// <summary>
        /// Converts the specified field of a BO to a column that represents the DB field
        /// </summary>
        public ColumnDefinition GetColumnDefinition(FieldInfo fieldInfo)
        {
            // The overrides read the current field from _fieldInfo, a member of the base class,
            // rather than from a parameter.
            return Handle(fieldInfo);
        }

        protected override ColumnDefinition HandleBooleanType(TypeAttribute typeAttribute)
        {
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Boolean);
        }

        protected override ColumnDefinition HandleDateType(TypeAttribute typeAttribute)
        {
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.DateTime);
        }

        protected override ColumnDefinition HandleDecimalType(TypeAttribute typeAttribute)
        {
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Decimal);
        }

        protected override ColumnDefinition HandleCurrencyType(TypeAttribute typeAttribute)
        {
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Currency);
        }

        protected override ColumnDefinition HandleLocationType(TypeAttribute typeAttribute)
        {
            // Locations share the 255-character varchar used for text and URL fields.
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Varchar, 255);
        }

        protected override ColumnDefinition HandleMemoType(TypeAttribute typeAttribute)
        {
            // Memo and text-section fields get Text columns, created without a length.
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Text);
        }

        protected override ColumnDefinition HandleNumberType(TypeAttribute typeAttribute)
        {
            // Numbers, colors and enumerations all use Integer columns.
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Integer);
        }

        protected override ColumnDefinition HandleBaseObjectType(TypeAttribute typeAttribute)
        {
            // A linked object is stored by its id in a 36-character varchar.
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Varchar, 36);
        }

        protected override ColumnDefinition HandleBaseObjectCollectionType(TypeAttribute typeAttribute)
        {
            // Collections are kept in a join table or in the children's rows; the generator asks
            // for no column of their own, and one would hold ids, sized like a linked object's.
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Varchar, 36);
        }

        protected override ColumnDefinition HandleMultiSelectionType(TypeAttribute typeAttribute)
        {
            // A multiselection is a collection of linked objects, stored like one.
            return HandleBaseObjectCollectionType(typeAttribute);
        }

        protected override ColumnDefinition HandleTextType(TypeAttribute typeAttribute)
        {
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Varchar, 255);
        }

        protected override ColumnDefinition HandleUrlType(TypeAttribute typeAttribute)
        {
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Varchar, 255);
        }

        protected override ColumnDefinition HandleTextSectionType(TypeAttribute typeAttribute)
        {
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Text);
        }

        protected override ColumnDefinition HandleColorType(TypeAttribute typeAttribute)
        {
            // SelectQuery rebuilds the color from this integer with Color.FromArgb.
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Integer);
        }

        protected override ColumnDefinition HandleEnumerationType(TypeAttribute typeAttribute)
        {
            return new ColumnDefinition(new DBFieldInfo(_fieldInfo).Columnname, FieldType.Integer);
        }
    }
}
