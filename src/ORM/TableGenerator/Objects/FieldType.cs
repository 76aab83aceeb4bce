/*
 * Seven column data types for table generation, from Boolean to Decimal.
 */
namespace Dradavex.ORM.TableGenerator.Objects
{
    public enum FieldType
    {
        Boolean,
        Integer,
        DateTime,
        Varchar,
        Text,
        Currency,
	    Decimal
    }
}
