/*
 * A plain attribute with no members; it carries no data beyond its type.
 */
using System;

namespace Dradavex.Model.Attributes.View {
  public class ReadOnlyViewAttribute : Attribute {
    public ReadOnlyViewAttribute() { }
  }
}
