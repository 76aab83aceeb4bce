/*
 * A property marker that FieldInfo.HasColumn reads to report no column.
 */
using System;

namespace Dradavex.Model.Attributes.ORM {
  [AttributeUsage(AttributeTargets.Property)]
  public class NoColumnAttribute : Attribute {
    public NoColumnAttribute() { }
  }
}
