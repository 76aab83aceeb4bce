/*
 * Holds a table's name, its field collection and a settable IsProcessed flag. The name and the
 * collection instance are fixed at construction, while fields are added through the collection;
 * ToString returns the name.
 */
namespace Dradavex.ORM.TableGenerator.Objects
{
    public class Table
    {
        private bool _isProcessed;
        private readonly string _name;
        public string Name
        {
            get { return _name; }
        }

        private readonly FieldCollection _fields = new FieldCollection();
        public FieldCollection Fields
        {
            get { return _fields; }
        }

        public bool IsProcessed
        {
            get { return _isProcessed; }
            set { _isProcessed = value; }
        }

        public Table(string name)
        {
            _name = name; 
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
