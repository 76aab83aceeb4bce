/*
 * Adapts the many-to-many checkbox control to the generic forms. Editing and creating items open
 * generic dialogs. Join checks and deletes go through the shared database service, keyed by the
 * item's type, the parent type and the item id. A delete removes the join rows first, then drops
 * the item from the parent's collection, then deletes the item itself, and stops at the first step
 * that fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Model;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic;

namespace Dradavex.Hope.Controls
{
    public class ManyToManyCheckBoxGenericControl : ManyToManyCheckBoxControl
    {
        public ManyToManyCheckBoxGenericControl(BaseObject parent, FieldInfo fieldInfo):base(parent, fieldInfo)
        {
        }

        protected override void ShowEditScreen( BaseObject item )
        {
            Forms.FormLoader.ShowEditGeneric( this.FindForm() , item );
        }

        protected override BaseObject ShowCreateScreen()
        {
            Type type =  _fieldInfo.CSharpType;

            EntityInfo info = EntityInfo.GetInfo( type );
            // A collection-typed field is unwrapped to its element type, so the create dialog
            // builds a single item rather than a collection.
            if ( info.IsBaseObjectCollection() )
            {
                type = info.GetSingleTypeInfo().Type;
            }
            
            BaseObject newItem = Forms.FormLoader.ShowCreateGeneric( this.FindForm() , type );
            return newItem;
        }

        protected override bool HasJoinItems( BaseObject item )
        {
            return Database.DBService.Instance.HasJoinItems( item.GetType() , _parentType , item.Id , null );
        }

        protected override bool DeletedItem( BaseObject item )
        {
            ResultStatus status = Database.DBService.Instance.DeleteJoinItems( item.GetType() , _parentType , item.Id , null );

            // The later steps run only if the join rows were deleted, so a failure there leaves
            // the parent's collection and the item untouched.
            if ( status.HasFailed == false )
            {
                BaseObjectCollection items = (BaseObjectCollection) _fieldInfo.GetValue( _parent );
                items.Remove( item );
                items.ResetCollectionState();
                status = Database.DBService.Instance.Delete<BaseObject>( item );
            }

            if ( status.HasFailed == true )
            {
                MessageBox.Show( this , "Failed" + Environment.NewLine + Environment.NewLine + status.GetMessage() , "I failed you master ..." , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

            return status.HasFailed == false;
        }
    }
}
