/*
 * A repeatable class attribute that turns a "name=value;name=value" string into name and value
 * pairs, trimmed and kept in written order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dradavex.Model.Attributes {
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
  public class DefaultObject : Attribute {
    private readonly List<NameValue> _properties = new List<NameValue>();

    /// <summary>
    /// Every ';'-separated segment must contain an '='. A segment without one, such as the empty
    /// one after a trailing ';', makes pair[1] throw. Values are stored as strings.
    /// </summary>
    public DefaultObject(string properties) {
      string[] ps = properties.Split(';');
      foreach (string p in ps) {
        string[] pair = p.Split('=');
        _properties.Add(new NameValue(pair[0].Trim(), pair[1].Trim()));
      }
    }

    public List<NameValue> Properties { get { return _properties; } }

    public class NameValue {
      private readonly string _name;
      private readonly object _value;
      public string Name { get { return _name; } }
      public object Value { get { return _value; } }

      public NameValue(string name, object value) {
        _name = name;
        _value = value;
      }
    }
  }
}
