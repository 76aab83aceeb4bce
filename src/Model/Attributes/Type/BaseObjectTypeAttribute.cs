using System;
using System.Reflection;

namespace Dradavex.Model.Attributes.Type {
  /// <summary>
  /// This attribute is used on a property in a BaseObject, when a relation to another class is required.
  /// </summary>
  [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class BaseObjectTypeAttribute : TypeAttribute {
    /// <summary>
    /// View, MainAction and HideEraser are named arguments set where the attribute is applied;
    /// unset they keep default values.
    /// </summary>
    private BaseObjectTypeView _view;
    public BaseObjectTypeView View { get { return _view; } set { _view = value; } }

    private MainAction _mainAction;
    public MainAction MainAction { get { return _mainAction; } set { _mainAction = value; } }

    private bool _hideEraser;
    public bool HideEraser { get { return _hideEraser; } set { _hideEraser = value; } }

    public BaseObjectTypeAttribute()
      : base() {
    }
  }

}
