/*
 * Base for planner actions: subclasses implement StartAction and set the protected finished flag,
 * and PaintControl reloads the planner's data before redrawing it.
 */
using System;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions
{
  public abstract class Action
  {
    protected bool _isFinished;
    protected CalendarControl _planner;

    public bool IsFinished
    {
      get {
        return _isFinished;
      }
    }

    protected Action(CalendarControl planner)
    {
      _planner = planner;
    }

    public abstract void StartAction();

    protected void PaintControl()
    {
      _planner.ReloadData();
      _planner.Redraw();
    }
  }
}
