/*
 * Validation message keys, numbered implicitly from FileNotFound 0 to
 * RatePeriodOverlapsWithExisting 16; they cover missing input, uniqueness, date order, room
 * occupancy, save, restore and delete conflicts, and rate overlaps.
 */
namespace Dradavex.Internationalization
{
    public enum ValidationText
    {
        FileNotFound,
        XIsRequired,
        ValidationFailed,
        XHasToBeUnique,
        EnddateAfterStartdate,
        SelectedPeriodAlreadyOccupiedForRoom,
        ItemCouldNotBeSavedRefreshAndTryAgain,
        ItemCouldNotBeRestoredRefreshAndTryAgain,
        ItemCouldNotBeDeletedRefreshAndTryAgain,
        NoDataEnteredNothingToSave,
        MaxRoomsReached,
        OneDayNeedsToBeSelected,
        StartNeedsToBeBeforeEnd,
        OverlappingRoomRate,
        RateDefinedMultipleTimes,
        CouldNotCreateRoom,
        RatePeriodOverlapsWithExisting,
    }
}
