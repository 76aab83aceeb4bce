/*
 * Describes one existing database column as read back from the database: its trimmed name, a
 * FieldType and a length. Two constructors translate the reported type, one from a type name and
 * one from a numeric code, and any type they don't list throws NotImplementedException. IsEqual
 * then lets the schema update decide whether a column's type or length differs from the wanted
 * definition.
 */
using System;

namespace Dradavex.ORM.TableGenerator.Objects
{
    public class Field
    {
        private readonly String _name;
        private readonly FieldType _fieldType;
        private readonly Int32 _fieldLength;

        public String Name
        {
            get { return _name; }
        }

        public FieldType FieldType
        {
            get { return _fieldType; }
        }

        public Int32 FieldLength
        {
            get { return _fieldLength; }
        }

        public Field(String name, Int32 fieldLength, String fieldType)
        {
            _name = name.Trim();
            _fieldLength = fieldLength;

            // Only these seven type names are understood; every type except ntext keeps the length
            // passed in.
            switch (fieldType)
            {
                case "ntext":
                    _fieldType = FieldType.Text;
                    _fieldLength = -1; // Set length to -1 because it does not apply for ntext field types.
                    break;
                case "nvarchar":
                    _fieldType = FieldType.Varchar;
                    break;
                case "int":
                    _fieldType = FieldType.Integer;
                    break;
                case "datetime":
                    _fieldType = FieldType.DateTime;
                    break;
                case "bit":
                    _fieldType = FieldType.Boolean;
                    break;
                case "money":
                    _fieldType = FieldType.Currency;
                    break;
                case "numeric":
                    _fieldType = FieldType.Decimal;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public Field(String name, Int32 fieldLength, Int32 fieldType)
        {
            _name = name.Trim();
            _fieldLength = fieldLength;

            // Only these four codes are understood, and each keeps the length passed in.
            switch (fieldType)
            {
                case 8:
                    _fieldType = FieldType.Integer;
                    break;
                case 12:
                    _fieldType = FieldType.DateTime;
                    break;
                case 7:
                    _fieldType = FieldType.Boolean;
                    break;
                case 37:
                    _fieldType = FieldType.Varchar;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Names are not compared, only type and length; for example, a Varchar of length 255
        /// checked against a wanted Varchar of 36 returns false.
        /// </summary>
        public Boolean IsEqual(ColumnDefinition columnDefinition)
        {
            if (columnDefinition.FieldType != _fieldType)
                return false;

            if (columnDefinition.FieldLength != _fieldLength)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the trimmed name alone.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
    }
}
