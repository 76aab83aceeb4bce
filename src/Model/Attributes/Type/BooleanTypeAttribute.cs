using System;

namespace Dradavex.Model.Attributes.Type {
  /// <summary>
  /// This attribute is used on label properties when a boleam value is required.
  /// </summary>
  [global::System.AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class BooleanTypeAttribute : TypeAttribute {
    /// <summary>
    /// Takes no arguments; marking the property is all the information it carries.
    /// </summary>
    public BooleanTypeAttribute() : base() { }
  }
}
