using System;
using System.Drawing;

namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
  public class Period : IEquatable<Period>
  {
    public delegate bool OnUpdatedEventHandler(Period period);

    private readonly string _identifier;
    private readonly OnUpdatedEventHandler _onUpdated;
    private string _statusId;
    private string _text;
    private Color _color;
    private Date _endDate;
    private RowItem _parentRow;
    private Date _startDate;
    private Color _textColor;
    private string _popupInformation;
    
    /// <summary>
    /// The start date of the period.
    /// </summary>
    public Date StartDate
    {
      get { return _startDate; }

      set
      {
        _startDate = value;
      }
    }

    /// <summary>
    /// The end date of the period.
    /// </summary>
    public Date EndDate
    {
      get { return _endDate; }

      set
      {
        _endDate = value;
     }
    }

    /// <summary>
    /// The identifier of the period.
    /// </summary>
    public string Identifier
    {
      get { return _identifier; }
    }

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }
    
    public Color Color
    {
      get { return _color; }
      set { _color = value; }
    }
    
    public Color TextColor
    {
      get { return _textColor; }
      set { _textColor = value; }
    }
    
    public string StatusId
    {
      get { return _statusId; }
      set { _statusId = value; }
    }

    /// <summary>
    /// The parent row of this period. Can be used to move the period to another row.
    /// </summary>
    public RowItem ParentRow
    {
      get { return _parentRow; }

      set
      {
        // The period is removed from the old row's occupied list before it joins the new one; the
        // old row must not be null, so this setter cannot place a period that was built without a
        // row.
        _parentRow.Data.OccupiedPeriods.Remove(this);
        value.Data.OccupiedPeriods.Add(this);
        _parentRow = value;
      }
    }

    public string PopupInformation
    {
      get { return _popupInformation; }
      set { _popupInformation = value; }
    }

    /// <summary>
    /// Only year, month and day of each DateTime are kept, so a time of day has no effect on
    /// comparisons or overlap checks.
    /// </summary>
    public Period(OnUpdatedEventHandler onUpdated, RowItem parentRow, string identifier, DateTime startDate, DateTime endDate, string text, Color color, string statusId, Color textColor, string popupInformation)
      : this(
        new Date(startDate.Year, startDate.Month, startDate.Day),
        new Date(endDate.Year, endDate.Month, endDate.Day))
    {
      _parentRow = parentRow;
      _onUpdated = onUpdated;
      _text = text;
      _textColor = textColor;
      _identifier = identifier;
      _color = color;
      _statusId = statusId;
      _popupInformation = popupInformation;
    }

    /// <summary>
    /// Periods built here have no identifier, text or update callback, so OnUpdated would fail on
    /// them.
    /// </summary>
    public Period(Date startDate, Date endDate)
    {
      _startDate = startDate;
      _endDate = endDate;
    }

    /// <summary>
    /// Compares a period to another period and returns true if both are the same (i.e., if their identifier, start date, end date and text are the same).
    /// </summary>
    /// <param name="period">The other period to compare this one to.</param>
    /// <returns>True if the two periods are the same, false otherwise.</returns>
    public bool Equals(Period period)
    {
      if (period == null) 
        return false;

      if (!Equals(_identifier, period._identifier))
        return false;
      
      if (!Equals(_startDate, period._startDate)) 
        return false;

      if (!Equals(_endDate, period._endDate)) 
        return false;

      if (!Equals(_text, period._text))
        return false;

      return true;
    }

    /// <summary>
    /// Compares a period to another period or object and returns true if both are the same (i.e., if their identifier, start date, end date and text are the same).
    /// </summary>
    /// <param name="obj">The other period or object to compare this one to.</param>
    /// <returns>True if the two periods are the same, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(this, obj))
      {
        return true;
      }
      return Equals(obj as Period);
    }

    /// <summary>
    /// Gets a hashcode of the period. Can be used to determine whether two periods are the same if we
    /// do not have to account for hashcode collisions.
    /// </summary>
    /// <returns>A hashcode of the period.</returns>
    public override int GetHashCode()
    {
      // Hashes the same four fields Equals compares, so equal periods always get equal hash codes;
      // colour, status and row play no part in either.
      int result = _identifier != null ? _identifier.GetHashCode() : 0;
      result = 29 * result + _startDate.GetHashCode();
      result = 29 * result + _endDate.GetHashCode();
      result = 29 * result + (_text != null ? _text.GetHashCode() : 0);
      return result;
    }

    /// <summary>
    /// Returns whatever the callback decides; the callback is null when the two-date constructor
    /// was used.
    /// </summary>
    public bool OnUpdated()
    {
      return _onUpdated(this);
    }
    
    //Prints the time of the period
    public override string ToString()
    {
      return string.Format("{0} -> {1}", _startDate, _endDate);
    }

    /// <summary>
    /// Orders by start date, then end date; periods with the same dates compare as 0 even when
    /// their identifiers differ, so this ordering does not agree with Equals.
    /// </summary>
    public int CompareTo(Period p)
    {
      if (_startDate > p.StartDate)
        return 1;

      if (_startDate < p.StartDate)
        return -1;

      if (_endDate > p.EndDate)
        return 1;

      if (_endDate < p.EndDate)
        return -1;

      return 0;
    }

    /// <summary>
    /// Equals end minus start, so a period from the 3rd to the 5th counts 2 days: the end date is
    /// not counted.
    /// </summary>
    public int GetNumberOfDaysForPeriod()
    {
      return (_endDate - _startDate);
    }

    /// <summary>
    /// Checks whether a date overlaps with this period or not.
    /// </summary>
    /// <param name="d">The date to check for overlaps.</param>
    /// <returns>The type of overlap.</returns>
    public PeriodOverlapType HasOverlap(Date d)
    {
      // Start date overlaps with this period, so there's "half a" overlap
      if (_startDate == d)
        return PeriodOverlapType.StartDateOverlap;

      // End date overlaps with this period, so there's "half a" overlap
      if (_endDate == d)
        return PeriodOverlapType.EndDateOverlap;

      // The date is inside the range of this period, so there's an overlap
      if (_startDate < d && d < _endDate)
        return PeriodOverlapType.Overlap;

      // There's no overlap
      return PeriodOverlapType.NoOverlap;
    }

    /// <summary>
    /// Checks whether another period overlaps with this period or not. The interval represented by
    /// the periods is interpreted as a half-open interval [start,end), where the end is exclusive
    /// (so the inclusion of the end date of the interval is avoided).
    /// </summary>
    /// <param name="p">The other period to check for overlaps.</param>
    /// <returns>True if the two periods overlap, false otherwise.</returns>
    public bool HasOverlap(Period p)
    {
      // End date is empty: the other period is a single selected day (one night), which overlaps
      // when that day lies inside this period.
      if (p.EndDate == null)
        return _startDate <= p.StartDate && p.StartDate < _endDate;

      // Both intervals are bounded, so we can check whether they overlap
      if (_startDate < p.EndDate && _endDate > p.StartDate)
        return true;

      // No overlap
      return false;
    }
  }
}
