/*
 * Four cases for comparing periods: no overlap, overlap, start-date overlap or end-date overlap.
 */
namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
    public enum PeriodOverlapType
    {
        NoOverlap,
        Overlap,
        StartDateOverlap,
        EndDateOverlap,
    }
}
