using System;
using System.Reflection;

namespace Dradavex.Model.Attributes.Type {
  /// <summary>
  /// This attribute is used on label properties when an integer number value is required.
  /// </summary>
  [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class NumberTypeAttribute : TypeAttribute {
    /// <summary>
    /// Bounds are ints, so they cannot express limits outside the int range.
    /// </summary>
    public int MaxValue { get; set; }
    public int MinValue { get; set; }

    /// <summary>
    /// MinValue keeps its default of 0, so negative numbers are out of range unless MinValue is set
    /// lower.
    /// </summary>
    public NumberTypeAttribute() : base() {
      MaxValue = int.MaxValue;
    }
  }

  /// <summary>
  /// This attribute is used on label properties when a collection of related objects is required.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class BaseObjectCollectionTypeAttribute : TypeAttribute {
    /// <summary>
    /// Marks a property holding a collection of related objects; carries no extra settings.
    /// </summary>
    public BaseObjectCollectionTypeAttribute() : base() { }
  }

  /// <summary>
  /// This attribute is used on label properties when a text value is required.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class TextTypeAttribute : TypeAttribute {
    /// <summary>
    /// Marks plain text input; carries no extra settings.
    /// </summary>
    public TextTypeAttribute() : base() { }
  }

  /// <summary>
  /// This attribute is used on label properties when a memo value is required.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class MemoTypeAttribute : TypeAttribute {
    /// <summary>
    /// Marks longer, multi-line text; carries no extra settings.
    /// </summary>
    public MemoTypeAttribute() : base() { }
  }
}
