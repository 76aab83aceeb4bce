using System;

namespace Dradavex.Model.Attributes.Type {
  /// <summary>
  /// This attribute is used on label properties when a decimal number value is required.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class DecimalTypeAttribute : TypeAttribute {
    /// <summary>
    /// Marks decimal input; carries no extra settings.
    /// </summary>
    public DecimalTypeAttribute() : base() { }
  }
}
