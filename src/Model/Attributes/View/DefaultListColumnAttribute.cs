/*
 * An attribute that carries a list column width, which is 100 unless set.
 */
using System;

namespace Dradavex.Model.Attributes.View {
  public class DefaultListColumnAttribute : Attribute {
    private int _columnWidth = 100;
    public int ColumnWidth { get { return _columnWidth; } set { _columnWidth = value; } }
    public DefaultListColumnAttribute() { }
  }

}
