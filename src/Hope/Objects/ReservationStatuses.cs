/*
 * A typed collection of ReservationStatus objects with no members of its own;
 * GroupReservationByStatus uses it for its statuses property.
 */
using System.Reflection;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Objects
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class ReservationStatuses : BaseObjectTypedCollection<ReservationStatus>
    {}
}
