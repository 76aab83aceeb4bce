using System.Collections.Generic;
using Dradavex.Model.Objects;

namespace Dradavex.Reporting.Data.GroupByReferrerReport.Data
{
    /// <summary>
    /// Contains an items that the groupbysegment can contain.
    /// </summary>
    public class GroupItem
    {
        public string Value { get; private set; }
        public List<BaseObject> Items { get; private set; }

        /// <summary>
        /// Starts with an empty item list for the given grouping value.
        /// </summary>
        public GroupItem(string groupByValue)
        {
            Items = new List<BaseObject>();
            Value = groupByValue;
        }
    }
}
