/*
 * Creates and edits the child items of a one-to-many field through the generic edit dialog,
 * passing on whether the changes are saved to the database.
 */
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic;

namespace Dradavex.Hope.Controls
{
    public class OneToManyGenericControl : OneToManyControl
    {
        public OneToManyGenericControl(BaseObject parent, FieldInfo fieldInfo):base(parent, fieldInfo)
        {
        }

        protected override BaseObject ShowCreationScreen(bool persistToDatabase)
        {
            var item = BaseObject.Create(_selectedItems.GetSingleType());

            var info = EntityInfo.GetInfo(item.GetType());
            // Before the dialog opens, the new item is linked back to its parent through the first
            // field whose declared type equals the parent's runtime type. Cancelling the dialog
            // returns null instead of the item.
            var parentInfo = info.FieldInfos.Find(fieldInfo => fieldInfo.CSharpType == _parent.GetType());
            parentInfo.SetValue<BaseObject>(item, _parent);

            var result = Forms.FormLoader.ShowEditGeneric(FindForm(), item, persistToDatabase);

            if (result == DialogResult.Cancel) return null;

            return item;
        }

        protected override void ShowEditScreen(BaseObject item, bool persistToDatabase)
        {
            Forms.FormLoader.ShowEditGeneric(FindForm(), item, persistToDatabase);
        }
    }
}
