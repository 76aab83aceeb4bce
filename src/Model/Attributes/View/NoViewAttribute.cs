/*
 * A ViewAttribute subtype that adds no members or data.
 */
namespace Dradavex.Model.Attributes.View {
  public class NoViewAttribute : ViewAttribute {
    public NoViewAttribute() { }
  }
}
