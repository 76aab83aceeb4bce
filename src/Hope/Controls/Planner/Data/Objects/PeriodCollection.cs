using System;
using System.Collections.Generic;
using System.Text;

namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
  /// <summary>
  /// Collection of periods.
  /// </summary>
  public class PeriodCollection : List<Period>
  {
    /// <summary>
    /// Finds the specified period in the collection
    /// </summary>
    /// <param name="identifier">The identifier</param>
    /// <returns>The period, or null if it was not found.</returns>
    public Period FindById(string identifier)
    {
      return Find(item => item.Identifier == identifier);
    }

    /// <summary>
    /// Joins each period's "start -&gt; end" text with ", "; an empty collection gives an empty
    /// string.
    /// </summary>
    public override string ToString()
    {
      var periodsText = new StringBuilder();

      for (int i = 0; i < Count; ++i)
      {
        if(i > 0)
          periodsText.Append(", ");

        periodsText.Append(this[i].ToString());
      }
      return periodsText.ToString();
    }

    /// <summary>
    /// The period itself is skipped by reference, so checking a period already in the list does not
    /// report a clash with itself; an equal but separate instance still counts.
    /// </summary>
    public bool HasOverlap(Period period)
    {
      foreach (var p in this)
      {
        if (!ReferenceEquals(p, period))
        {
          if (p.HasOverlap(period))
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// A start on the date in one period and an end on it in another together count as a full
    /// overlap, since one period begins where another ends.
    /// </summary>
    public PeriodOverlapType HasOverlap(Date d)
    {
      var result = PeriodOverlapType.NoOverlap;

      foreach (var p in this)
      {
        switch(p.HasOverlap(d))
        {
          case PeriodOverlapType.StartDateOverlap:
            // A second start-date match, or a start after a start, is not handled and throws.
            if (result == PeriodOverlapType.EndDateOverlap)
              return PeriodOverlapType.Overlap;
            else if (result == PeriodOverlapType.NoOverlap)
              result = PeriodOverlapType.StartDateOverlap;
            else
              throw new NotImplementedException();
            break;

          case PeriodOverlapType.EndDateOverlap:
            if (result == PeriodOverlapType.StartDateOverlap)
              return PeriodOverlapType.Overlap;
            else if (result == PeriodOverlapType.NoOverlap)
              result = PeriodOverlapType.EndDateOverlap;
            else
              throw new NotImplementedException();
            break;

          // Any period that strictly contains the date ends the search at once.
          case PeriodOverlapType.Overlap:
            return PeriodOverlapType.Overlap;
        }
      }

      return result;
    }

    /// <summary>
    /// Removes a period based on its Id
    /// </summary>
    /// <param name="s">The id of the period.</param>
    /// <returns>True if the period is found and removed, false otherwise.</returns>
    public bool RemoveById(string s)
    {
      // Only the first period with this identifier is removed; later duplicates stay.
      var i = FindIndex(delegate(Period o)
      {
        return o.Identifier == s;
      });
      if (i >= 0)
      {
        RemoveAt(i);
        return true;
      }
      return false;
    }
  }
}
