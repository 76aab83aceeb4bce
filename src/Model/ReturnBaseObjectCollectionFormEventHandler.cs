/*
 * Delegate that takes a Form and returns a BaseObjectCollection.
 */
using System.Windows.Forms;
using Dradavex.Model.Objects;

namespace Dradavex.Model
{
    public delegate BaseObjectCollection ReturnBaseObjectCollectionFormEventHandler(Form f);
}
