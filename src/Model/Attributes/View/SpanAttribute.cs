namespace Dradavex.Model.Attributes.View
{
    /// <summary>
    /// This attribute is used to help the framework to create forms
    /// with tablelayout sizes
    /// </summary>
    public class SpanAttribute : ViewAttribute
    {
        /// <summary>
        /// Row and column span values for the generated table layout, each between 0 and 255.
        /// </summary>
        private byte _row;
        private byte _column;
        public byte Row { get { return _row; } }
        public byte Column { get { return _column; } }

        public SpanAttribute(byte row, byte column)
        {
            this._row = row;
            this._column = column;
        }
    }
}
