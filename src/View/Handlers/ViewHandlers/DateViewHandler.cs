/*
 * Binds a date field of a BaseObject to a labelled DateTimePickerEx. CreateView builds the
 * control, disabled when read-only; RefreshView copies the field into it, OnSaveView writes it
 * back, and ClearView blanks the display.
 */
using System;
using System.Windows.Forms;
using Dradavex.Model.Attributes.Type;
using Dradavex.View.Controls.WithLabel.Base;
using Dradavex.View.WinForms;
using Dradavex.View.Controls.Custom;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public class DateViewHandler : ViewHandler
    {
        public DateViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute) : base(fieldInfo, @readonly, typeAttribute) { }

        /// <summary>
        /// Casts the base class's _view, so it works only after CreateView has run.
        /// </summary>
        DateTimePickerEx View { get { return ((WithLabelBase<DateTimePickerEx, DateTime?>)_view).InnerControl; } }

        protected override bool HasValue { get {return View.Value.HasValue; } }

        protected override void CreateView()
        {
            _view = new WithLabelBase<DateTimePickerEx, DateTime?>(_fieldInfo.Info);
            _view.Enabled = !_isReadonly;
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            // The field is read as a non-nullable DateTime, so the picker always receives a value
            // here.
            DateTime dt = _fieldInfo.Info.GetValue<DateTime>(baseObject);
            View.Value = dt;
            return true;
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            if (View.Value != null)
            {
                // Only the date part is saved and any time of day is dropped. An empty picker
                // stores null through the nullable setter.
                _fieldInfo.Info.SetValue<DateTime>(baseObject, View.Value.Value.Date);
            }
            else
            {
                _fieldInfo.Info.SetValue<DateTime?>(baseObject, View.Value);
            }
            return true;
        }

        public override bool ClearView()
        {
            // A single space as the custom format shows an empty box while leaving the value
            // itself untouched.
            View.CustomFormat = " ";
            return true;
        }
    }
}
