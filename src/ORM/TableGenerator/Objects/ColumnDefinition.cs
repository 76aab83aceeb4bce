using System;

namespace Dradavex.ORM.TableGenerator.Objects {
	public class ColumnDefinition {
		private readonly string _name;
		private readonly FieldType _fieldType;
		private readonly int _fieldLength;

		public string Name {
			get { return _name; }
		}

		public FieldType FieldType {
			get { return _fieldType; }
		}

		/// <summary>
		/// -1 when the two-argument constructor was used.
		/// </summary>
		public int FieldLength {
			get { return _fieldLength; }
		}

		public object DefaultValue { get; set; }

		public ColumnDefinition(string name, FieldType fieldType) : this(name, fieldType, -1) {
		}

		public ColumnDefinition(string name, FieldType fieldType, int size) {
			_name = name;
			_fieldType = fieldType;
			_fieldLength = size;
			// A varchar of 8000 characters is made as ntext (see ToTypeSql), so it is described as
			// the ntext column it reads back as.
			if(fieldType == FieldType.Varchar && size == 8000) {
				_fieldType = FieldType.Text;
				_fieldLength = -1;
			}
		}

		/// <summary>
		/// Produces a column declaration such as "Name nvarchar(50)".
		/// </summary>
		public string ToFieldSql() {
			return string.Format("{0} {1}", _name, ToTypeSql());
		}

		public string ToTypeSql() {
			switch(_fieldType) {
				case FieldType.Integer:
					return "integer";
				case FieldType.DateTime:
					return "datetime";
				case FieldType.Varchar:
					// The length 8000 is mapped to ntext instead of nvarchar(8000).
					if(_fieldLength == 8000) {
						return "ntext";
					}
					// Other lengths are used as given, including -1 from the short constructor.
					return string.Format("nvarchar({0})", _fieldLength);
				case FieldType.Boolean:
					return "bit";
				case FieldType.Text:
					return "ntext";
				case FieldType.Currency:
					return "money";
				case FieldType.Decimal:
					// A plain decimal has no decimal places; four keep fractions as money does.
					return "decimal(19,4)";
				default:
					throw new NotImplementedException();
			}
		}
	}
}
