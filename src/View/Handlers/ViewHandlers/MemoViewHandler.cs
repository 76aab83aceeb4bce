/*
 * Edits a long text field in a labeled multi-line text box with a vertical scroll bar and an
 * 8000-character limit, with the span set to 4 and byte.MaxValue. RefreshView puts the stored text
 * into the box, or clears it when the field is null. OnSaveView writes the box's text back
 * unchanged, so an emptied box stores an empty string, not null.
 */
using System.Windows.Forms;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public class MemoViewHandler : ViewHandler
    {
        private TextBox View
        {
            get { return ((WithLabelBase<TextBox, string>)_view).InnerControl; }
        }

        public MemoViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute)
            : base(fieldInfo, @readonly, typeAttribute)
        {
            _span.SetSpan(4, byte.MaxValue);
        }

        protected override bool HasValue
        {
            get { return View.Text.Length > 0; }
        }

        protected override void CreateView()
        {
            _view = new WithLabelBase<TextBox, string>(_fieldInfo.Info);
            View.ReadOnly = _isReadonly;
            View.ScrollBars = ScrollBars.Vertical;
            View.Multiline = true;
            // MaxLength limits typing and pasting only; text assigned in RefreshView is not cut to
            // this length.
            View.MaxLength = 8000;
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            var memoText = _fieldInfo.Info.GetValue<string>(baseObject);
            if (memoText != null)
            {
                // Stored text may hold bare line feeds; the multi-line box needs the platform
                // newline to break lines. A line feed after a carriage return is left as it is.
                memoText = System.Text.RegularExpressions.Regex.Replace(memoText, "(?<!\r)\n", System.Environment.NewLine);
                // Example: "a\nb\r\nc" is shown as "a\r\nb\r\nc". Saving writes that form back, so
                // bare line feeds do not survive a save.
                View.Text = memoText;
            }
            else
                ClearView();
            return true;
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            _fieldInfo.Info.SetValue(baseObject, View.Text);
            return true;
        }

        public override bool ClearView()
        {
            View.Clear();
            return true;
        }
    }
}
