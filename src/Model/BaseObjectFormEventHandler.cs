/*
 * Void callback delegate that takes a Windows Forms Form and a BaseObject.
 */
using System.Windows.Forms;
using Dradavex.Model.Objects;

namespace Dradavex.Model
{
    public delegate void BaseObjectFormEventHandler(Form f, BaseObject item);
}
