using System;

namespace Dradavex.Model.Attributes.View {
  /// <summary>
  /// This attribute is used on a class, by overriding the GetSections method in BaseObject.
  /// </summary>
  public class SectionAttribute : Attribute {
    private readonly string _name;
    public string Name { get { return _name; } }

    /// <summary>
    /// Identifies a section by name only; nothing else is stored.
    /// </summary>
    public SectionAttribute(string name) { _name = name; }
  }
}
