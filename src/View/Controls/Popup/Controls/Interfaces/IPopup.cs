/*
 * Popup contract exposing one parameterless ValueSelected event, typed with the shared
 * EmptyEventHandler delegate.
 */
using System.Reflection;
using Dradavex.Model;

namespace Dradavex.View.Controls.Popup.Controls.Interfaces
{
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public interface IPopup
    {
        event EmptyEventHandler ValueSelected;
    }
}
