/*
 * Defines a room record, whose property setters all pass through SetFieldValue with the property
 * name, and a collection type for rooms. ValidateSelf extends the base validation result with
 * checks on the room's rate list: rate periods repeated by Id, and rate periods that overlap. The
 * overview screen gets a room-specific action list control, and other screens use the base
 * control. ToShortString combines the name with the type's short text.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using Dradavex.Internationalization;
using Dradavex.Common.Objects;
using Dradavex.Hope.Controls.ActionLists;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Objects;
using BaseObject = Dradavex.Model.Objects.BaseObject;

namespace Dradavex.Hope.Objects
{
  /// <summary>
  /// Room object
  /// </summary>
  [DebuggerDisplay("Room: Name={Name}")]
  [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
  [Recyclable]
  public class Room : BaseObjectGeneric
  {
    #region Fields

    private string _name;
    private RoomType _type;
    private string _phoneNumber;
    private int _numberOfChildren;
    private string _extraInformation;
    /// <summary>
    /// These collections start as new instances rather than null, so ValidateSelf and list views
    /// can read them on a new room.
    /// </summary>
    private RoomAttributes _attributes = new RoomAttributes();
    private RoomRates _roomRates = new RoomRates();

    #endregion

    #region Properties

    [IsUnique]
    [DefaultSort]
    [IsRequired]
    [DefaultListColumn]
    public string Name
    {
      get => _name;
      // The name string given to SetFieldValue must match the property name, so renaming a
      // property means updating its literal too.
      set => SetFieldValue(ref _name, value, "Name");
    }

    [DefaultListColumn]
    [BaseObjectType(View = Dradavex.Model.Attributes.Type.BaseObjectTypeView.DropDown,
      MainAction = MainAction.DropDown)]
    public RoomType Type
    {
      get => _type;
      set => SetFieldValue(ref _type, value, "Type");
    }

    [DefaultListColumn]
    [IsUnique]
    public string PhoneNumber
    {
      get => _phoneNumber;
      set => SetFieldValue(ref _phoneNumber, value, "PhoneNumber");
    }

    public int NumberOfChildren
    {
      get => _numberOfChildren;
      set => SetFieldValue(ref _numberOfChildren, value, "NumberOfChildren");
    }

    [MultiSelectionType(ViewType = MultiSelectionType.List)]
    public RoomAttributes Attributes
    {
      get => _attributes;
      set => SetFieldValue(ref _attributes, value, "Attributes");
    }

    [MultiSelectionType(ViewType = MultiSelectionType.OneToMany)]
    public RoomRates RoomRates
    {
      get => _roomRates;
      set => SetFieldValue(ref _roomRates, value, "RoomRates");
    }

    [MemoSectionType]
    public string ExtraInformation
    {
      get => _extraInformation;
      set => SetFieldValue(ref _extraInformation, value, "ExtraInformation");
    }

    #endregion

    /// <summary>
    /// Base GetActionListControl implementation
    /// </summary>
    /// <returns></returns>
    public override System.Windows.Forms.Control GetActionListControl(ScreenType screenType)
    {
      // Only the Overview screen is handled here; every other screen type falls through to the
      // base implementation.
      if (screenType == ScreenType.Overview)
      {
        return new RoomOverviewActionListControl();
      }

      return base.GetActionListControl(screenType);
    }

    /// <summary>
    /// Validate self
    /// </summary>
    /// <returns></returns>
    public override Model.ResultStatus ValidateSelf()
    {
      var status = base.ValidateSelf();

      // Records the Id of each rate period already seen. A rate whose period Id repeats gets a
      // duplicate error and is skipped for the overlap scan.
      var ratePeriodHash = new Hash<string>();

      for (var i = 0; i < _roomRates.Count; i++)
      {
        var roomRate = _roomRates[i];
        if (ratePeriodHash.Contains(roomRate.RatePeriod.Id))
        {
          status.AddError(Translator.Get(ValidationText.RateDefinedMultipleTimes,
              roomRate.RatePeriod.Name));
        }
        else
        {
          ratePeriodHash.Add(roomRate.RatePeriod.Id);

          // Compares this rate only with later rates, so each pair is checked once. The break
          // keeps it to at most one overlap error per rate. For example, if rate 0 overlaps both
          // rate 1 and rate 2, only the 0–1 overlap is reported from rate 0, and rate 1 is
          // compared with rate 2 on its own pass.
          for (var j = i + 1; j < _roomRates.Count; j++)
          {
            if (roomRate.RatePeriod.IsOverlapping(_roomRates[j].RatePeriod))
            {
              status.AddError(
                Translator.Get(ValidationText.OverlappingRoomRate,
                    _roomRates[j].RatePeriod.Name,
                    roomRate.RatePeriod.Name));
              break;
            }
          }
        }
      }

      return status;
    }

    /// <summary>
    /// Short string method override
    /// </summary>
    /// <returns></returns>
    public override string ToShortString()
    {
      // A null name gives an empty builder. For example, name "101" with a type whose short string
      // is "Double" yields "101 [Double]", and with no type it yields just "101".
      var result = new System.Text.StringBuilder(_name);
      if (_type != null)
      {
        result.AppendFormat(" [{0}]", _type.ToShortString());
      }

      return result.ToString();
    }
  }

  /// <summary>
  /// Rooms
  /// </summary>
  [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
  public class Rooms : BaseObjectTypedCollection<Room>
  {
  }
}
