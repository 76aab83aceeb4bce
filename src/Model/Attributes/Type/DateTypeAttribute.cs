using System;

namespace Dradavex.Model.Attributes.Type {
  /// <summary>
  /// This attribute is used on label properties when a date value is required.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class DateTypeAttribute : TypeAttribute {
    /// <summary>
    /// Marks date input; carries no extra settings.
    /// </summary>
    public DateTypeAttribute() : base() { }
  }
}
