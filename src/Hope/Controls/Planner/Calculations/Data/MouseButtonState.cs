namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    /// <summary>
    /// The button condition a hover test asks for: NoButton only counts while no button is held,
    /// Ignore counts whatever is held, LeftButton and RightButton only while that button is held.
    /// </summary>
    public enum MouseButtonState
    {
        NoButton,
        Ignore,
        LeftButton,
        RightButton
    }
}
