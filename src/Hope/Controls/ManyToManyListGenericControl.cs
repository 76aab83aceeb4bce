using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic;

namespace Dradavex.Hope.Controls
{
    /// <summary>
    /// The list form of a many-to-many field: adding opens the multi-selection form of the
    /// collection's item type, without the items already listed.
    /// </summary>
    public class ManyToManyListGenericControl : ManyToManyListControl
    {
        public ManyToManyListGenericControl(BaseObjectCollection selectedItems) : base(selectedItems)
        {
        }

        protected override BaseObjectCollection ShowSelectionScreen()
        {
            BaseObjectCollection shown = Items ?? _selectedItems;
            return Forms.FormLoader.ShowMultiSelectionFormGeneric(FindForm(), shown, _selectedItems.GetSingleType(), _selectedItems.GetType());
        }
    }
}
