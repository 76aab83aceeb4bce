/*
 * Holds one rate amount for a room over a rate period, as a model object with required period and
 * rate fields. GetObjects supplies the candidates for the period drop-down, leaving out periods
 * the room already uses and ordering the rest. ValidateSelf rejects a period that overlaps another
 * rate of the same room. Both read the room's RoomRates, so Room must be set first.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using Dradavex.Model.Objects;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Attributes.View;
using Dradavex.Internationalization;
using Dradavex.Hope.Database;
using Dradavex.Model.Metadata;
using Dradavex.Common.Objects;
using Dradavex.Model;
using FieldInfo = Dradavex.Model.Metadata.FieldInfo;

namespace Dradavex.Hope.Objects
{
    [Recyclable()]
    [DebuggerDisplay("RoomAttribute: Name={Name}")]
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class RoomRate : BaseObjectGeneric
    {
        private RatePeriod _ratePeriod;
        private decimal _rate;
        private Room _room;

        [DefaultListColumn()]
        [IsRequired(), BaseObjectType(View = BaseObjectTypeView.DropDown, MainAction = MainAction.DropDown)]
        public RatePeriod RatePeriod
        {
            get { return _ratePeriod; }
            set { SetFieldValue(ref _ratePeriod, value, "RatePeriod"); }
        }
        [CurrencyType()]
        [IsRequired(), DefaultListColumn()]
        public decimal Rate
        {
            get { return _rate; }
            set { SetFieldValue(ref _rate, value, "Rate"); }
        }
        [NoView()]
        public Room Room
        {
            get { return _room; }
            set { SetFieldValue(ref _room, value, "Room"); }
        }
        
        public override string ToShortString()
        {
            // Joins the period's short string and the rate formatted as currency with a colon.
            return string.Format("{0}: {1}", _ratePeriod.ToShortString(), Common.StringHelper.ConvertToCurrencyString(_rate));
        }
        public override BaseObjectCollection GetObjects(FieldInfo fieldInfo)
        {
            // Collects the RatePeriod ids of all the room's rates, this one included when it is
            // already in the list, so its own period is also removed from the choices.
            Hash<string> current = new Hash<string>();
            foreach (RoomRate rr in _room.RoomRates)
                current.Add(rr.RatePeriod.Id);
            BaseObjectCollection retval = base.GetObjects(fieldInfo);
            // Iterates backwards so RemoveAt does not shift items that are still to be checked.
            for (int i = retval.Count - 1; i >= 0; i--)
            {
                if (current.Contains(retval[i].Id))
                    retval.RemoveAt(i);
            }
            retval.Sort(delegate(BaseObject o1, BaseObject o2)
            {
                RatePeriod r1 = (RatePeriod)o1;
                RatePeriod r2 = (RatePeriod)o2;
                // Higher Priority sorts first, e.g. priority 3 before priority 1; equal priorities
                // fall back to Name in ascending order.
                if (r1.Priority < r2.Priority)
                    return 1;
                if (r1.Priority > r2.Priority)
                    return -1;
                return r1.Name.CompareTo(r2.Name);
            });
            return retval;
        }
        #region Validation
        public override ResultStatus ValidateSelf()
        {
            ResultStatus result = new ResultStatus();
            foreach (RoomRate r in Room.RoomRates)
            {
                // The Id check skips this rate itself. Every other rate whose period overlaps adds
                // one error naming that period, and the base validation is merged in afterwards.
                if (Id != r.Id && r.RatePeriod.IsOverlapping(RatePeriod))
                    result.AddError(Translator.Get(ValidationText.RatePeriodOverlapsWithExisting, r.RatePeriod.ToShortString()));
            }
            result.Merge(base.ValidateSelf());
            return result;
        }
        #endregion
    }
    public class RoomRates : BaseObjectTypedCollection<RoomRate>
    {
        public RoomRates() : base()
        {
        }
    }
}
