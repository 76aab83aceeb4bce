/*
 * Edits an enum-typed field through a labeled drop-down that accepts only listed choices.
 * CreateView adds one item per enum name, each holding the parsed enum value, the name and its
 * integer. The list displays each item's translated text. RefreshView selects the item whose
 * integer equals the stored one, and OnSaveView writes the selected item's integer back.
 */
using System;
using System.Windows.Forms;
using Dradavex.Internationalization;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.WithLabel.Base;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public class EnumerationViewHandler : ViewHandler
    {
        private ComboBox View
        {
            get { return ((WithLabelBase<ComboBox, int>)_view).InnerControl; }
        }

        public EnumerationViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute)
            : base(fieldInfo, @readonly, typeAttribute)
        {
        }

        protected override bool HasValue
        {
            get { return true; }
        }

        protected override void CreateView()
        {
            _view = new WithLabelBase<ComboBox, int>(_fieldInfo.Info);
            View.DropDownStyle = ComboBoxStyle.DropDownList;
            var list = Enum.GetNames(_fieldInfo.Info.CSharpType);
            foreach (var item in list)
            {
                // Enum.GetNames also returns alias names. Two names for the same number give two
                // items with equal IntValue, and RefreshView then selects the first of them.
                object value = Enum.Parse(_fieldInfo.Info.CSharpType, item);
                // Unboxing to int works only for int-backed enums; another underlying type makes
                // this cast throw InvalidCastException.
                View.Items.Add(new DropDownItem { Value = (Enum)value, Text = item, IntValue = (int)value });
            }
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            var value = _fieldInfo.Info.GetValue<int>(baseObject);
            // If no item matches the stored integer, the previous selection stays as it was.
            for (int index = 0; index < View.Items.Count; index++)
            {
                if (((DropDownItem)View.Items[index]).IntValue == value)
                {
                    View.SelectedIndex = index;
                    break;
                }
            }
            return true;
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            // With nothing selected the field is left unchanged rather than set to zero.
            if (View.SelectedItem != null)
                _fieldInfo.Info.SetValue(baseObject, ((DropDownItem)View.SelectedItem).IntValue);
            return true;
        }

        public override bool ClearView()
        {
            View.ResetText();
            return true;
        }

        private class DropDownItem
        {
            public Enum Value { get; set; }
            public string Text { get; set; }
            public int IntValue { get; set; }

            /// <summary>
            /// The combo box displays ToString, so users see the translation of the enum value, not
            /// Text.
            /// </summary>
            public override string ToString()
            {
                return Translator.Get(Value);
            }
        }
    }
}
