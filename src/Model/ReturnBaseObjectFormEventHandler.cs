/*
 * Delegate that takes a Form and returns a single BaseObject.
 */
using System.Windows.Forms;
using Dradavex.Model.Objects;

namespace Dradavex.Model
{
    public delegate BaseObject ReturnBaseObjectFormEventHandler(Form f);
}
