namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
    /// <summary>
    /// The header of one calendar row: the identifier of what the row shows (a room), its main
    /// name and a lighter sub name drawn after it.
    /// </summary>
    public class RowHeader
    {
        private readonly string _identifier;
        private readonly string _mainname;
        private readonly string _subname;

        public RowHeader(string identifier, string mainname, string subname)
        {
            _identifier = identifier;
            _mainname = mainname;
            _subname = subname;
        }

        public string Identifier
        {
            get { return _identifier; }
        }

        public string Mainname
        {
            get { return _mainname; }
        }

        public string Subname
        {
            get { return _subname; }
        }

        /// <summary>
        /// Main name and sub name together, e.g. "101 Double".
        /// </summary>
        public string Name
        {
            get { return string.IsNullOrEmpty(_subname) ? _mainname : _mainname + " " + _subname; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
