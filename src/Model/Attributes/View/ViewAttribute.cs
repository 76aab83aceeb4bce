using System;

namespace Dradavex.Model.Attributes.View
{
    /// <summary>
    /// This class is a marker for attributes used to hint the framework about the UI
    /// </summary>
    public class ViewAttribute : Attribute
    {
    }
}
