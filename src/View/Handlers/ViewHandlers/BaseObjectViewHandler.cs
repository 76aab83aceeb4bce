/*
 * Edits a field that references another object, shown either as a text box or as a drop-down
 * selector with a label. CreateView builds the control from the field's BaseObjectTypeAttribute
 * and wires the create, show and select actions to the object held in _baseObject. RefreshView
 * stores the object being edited and displays its current reference. OnSaveView writes the
 * selected item back to the field. The View property unwraps the inner selector according to the
 * chosen view type, so it can only be used after CreateView has set _view.
 */
using Dradavex.Model;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Controls.Generic.Base;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public class BaseObjectViewHandler : ViewHandler
    {
        BaseObjectTypeView _viewType;
        BaseObject _baseObject;

        public override int PaddingRight
        {
            get { return 0; }
        }

        /// <summary>
        /// The cast must match the wrapper type that CreateView built for the same _viewType.
        /// </summary>
        private SelectObjectControl View
        {
            get
            {
                if (this._viewType == BaseObjectTypeView.DropDown)
                    return ((WithLabelBase<DropDownSelectObjectControl, SelectObjectControl>)_view).InnerControl;
                else
                    return ((WithLabelBase<TextBoxSelectObjectControl, SelectObjectControl>)_view).InnerControl;
            }
        }

        public BaseObjectViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute)
            : base(fieldInfo, @readonly, typeAttribute)
        {
        }

        protected override bool HasValue
        {
            get
            {
                return View.SelectedItem != null;
            }
        }

        protected override void CreateView()
        {
            // Throws if the handler was created with any other attribute type.
            var typeAttr = (BaseObjectTypeAttribute)this._typeAttribute;
            this._viewType = typeAttr.View;

            // Every value other than TextBox falls to the drop-down branch.
            if (this._viewType == BaseObjectTypeView.TextBox)
            {
                this._view = new WithLabelBase<TextBoxSelectObjectControl, SelectObjectControl>(this._fieldInfo.Info);
                ViewHelper.HookEventToSelectDeselectOnEnter((TextBoxSelectObjectControl)View);
            }
            else
            {
                this._view = new WithLabelBase<DropDownSelectObjectControl, SelectObjectControl>(this._fieldInfo.Info);
                ViewHelper.HookEventToSelectDeselectOnEnter((DropDownSelectObjectControl)View);
            }

            View.MainAction = typeAttr.MainAction;
            View.HideEraser = typeAttr.HideEraser;

            // Items for the drop-down are fetched from the current object each time it asks for
            // them.
            if (this._viewType == BaseObjectTypeView.DropDown)
                ((DropDownSelectObjectControl)View).GetItems += () =>
                    _baseObject.GetObjects(this._fieldInfo.Info);

            // Added once with the view; they act on the record of the latest refresh.
            View.CreateItem += (f) => _baseObject.CreateRelationItem(f, this._fieldInfo.Info);
            View.ShowItem += (f, item) => _baseObject.ShowRelationItem(f, this._fieldInfo.Info, item);
            View.SelectItem += (f) => _baseObject.SelectRelationItem(f, this._fieldInfo.Info);
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            _baseObject = baseObject;
            View.RefreshView(this._fieldInfo.Info.GetValue<BaseObject>(baseObject));
            return true;
        }

        /// <summary>
        /// When nothing is selected, a null value is written, which clears the reference.
        /// </summary>
        protected override bool OnSaveView(BaseObject baseObject)
        {
            this._fieldInfo.Info.SetValue<BaseObject>(baseObject, View.SelectedItem);
            return true;
        }

        protected override bool HasLookupIcon
        {
            get
            {
                return true;
            }
        }

        public override bool ClearView()
        {
            View.ClearView();
            return true;
        }
    }
}
