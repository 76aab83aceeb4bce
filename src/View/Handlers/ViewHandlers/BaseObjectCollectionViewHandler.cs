/*
 * Shows a BaseObjectCollection field as a read-only text box inside a labelled wrapper.
 * RefreshView writes the collection's short string, or clears the box when the field is null.
 * HasValue follows whether the text is non-empty. Saving is not supported: OnSaveView throws.
 */
using System;
using System.Windows.Forms;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public class BaseObjectCollectionViewHandler : ViewHandler
    {
        private TextBox View
        {
            // The cast holds only for the wrapper built in CreateView.
            get { return ((WithLabelBase<TextBox, BaseObjectCollection>)_view).InnerControl; }
        }

        public BaseObjectCollectionViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute) : base(fieldInfo, @readonly, typeAttribute)
        {
        }


        protected override bool HasValue
        {
            // A collection whose short string is empty counts as having no value.
            get { return View.Text.Length > 0; }
        }

        protected override void CreateView()
        {
            _view = new WithLabelBase<TextBox, BaseObjectCollection>(_fieldInfo.Info);

            View.ReadOnly = true;

            View.MaxLength = 255;
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            // A null collection clears the box instead of showing text.
            var entities = _fieldInfo.Info.GetValue<BaseObjectCollection>(baseObject);

            if (entities != null)
            {
                View.Text = entities.ToShortString();
            }
            else
            {
                ClearView();
            }

            // Reports success in both branches.
            return true;
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            // This handler is display-only.
            throw new NotSupportedException();
        }

        public override bool ClearView()
        {
            View.Clear();
            return true;
        }
    }
}
