/*
 * Each row cell holds a list of objects, so one cell may show several.
 */
using System.Collections.Generic;
using Dradavex.Model.Objects;
namespace Dradavex.Reporting.Data.RoomStatusChangeReport.Data
    {
    public class Row
        {
        public List<List<BaseObject>> Cells { get; set; }
        }
}
