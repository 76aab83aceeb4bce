using System;

namespace Dradavex.Model.Attributes.Type {
  /// <summary>
  /// This attribute is used on label properties when a location value is required.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class LocationTypeAttribute : TypeAttribute {
    /// <summary>
    /// Marks location input; carries no extra settings.
    /// </summary>
    public LocationTypeAttribute() : base() { }
  }
}
