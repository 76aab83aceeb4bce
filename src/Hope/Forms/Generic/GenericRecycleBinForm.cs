/*
 * Recycle-bin form for generic objects: it lists hidden items of the given collection and item
 * type from DBService, opens one in the generic viewer and restores one through DBService.Revert.
 */
using System;
using Dradavex.Hope.Database;
using Dradavex.Model.Objects;
using Dradavex.Model;
using Dradavex.View.WinForms.Generic;

namespace Dradavex.Hope.Forms.Generic
{
    public class GenericRecycleBinForm : RecycleBinForm
    {
        private readonly Type _collectionType;

        public GenericRecycleBinForm(Type singleType, Type collectionType) : base(singleType)
        {
            _collectionType = collectionType;
        }

        protected override BaseObjectCollection GetItems()
        {
            return DBService.Instance.GetAllHidden(_collectionType, _type);
        }

        protected override void ShowItem(BaseObject item)
        {
            FormLoader.ShowViewGeneric(this, item);
        }

        protected override ResultStatus RevertItem(BaseObject item)
        {
            return DBService.Instance.Revert(item);
        }
    }
}
