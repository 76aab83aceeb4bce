/*
 * A line of text with one flag per column, and a list that reuses a line when the text matches
 * case-insensitively and sorts lines by text.
 */
using System.Collections.Generic;

namespace Dradavex.Reporting.Data.RoomStatusChangeReport.Data
{
    public class LineData
    {
        public string Text { get; set; }
        public bool[] Columns { get; private set; }

        public LineData(string text, int numberOfColumns)
        {
            Text = text;
            // The flag array has a fixed length from creation; FindOrCreate uses numberOfColumns
            // only for new lines, so an existing line keeps its original length.
            Columns = new bool[numberOfColumns];
        }
    }

    public class LineDatas : List<LineData>
    {
        public LineData FindOrCreate(string text, int numberOfColumns)
        {
            LineData lineData = Find(item => item.Text.Equals(text, System.StringComparison.OrdinalIgnoreCase ));
            if (lineData == null)
            {
                lineData = new LineData(text, numberOfColumns);
                Add(lineData);
            }
            return lineData;
        }

        public void SortOnText()
        {
            // CompareTo is culture-aware and case-sensitive, unlike the case-insensitive match in
            // FindOrCreate, so lines differing only in case sort but never coexist.
            Sort((i1, i2) => i1.Text.CompareTo(i2.Text));
        }
    }
}
