using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model;
using Dradavex.Model.Metadata;
using Dradavex.View.Controls.Custom;

namespace Dradavex.View.Controls.WithLabel.Base
{
    /// <summary>
    /// An input control with its label on the left. Text is the label's text; Value goes through
    /// GetValue/SetValue, which subclasses map onto the inner control. The last accepted value is
    /// the baseline for HasChanges: setting Value or calling AcceptChanges moves it, a change in
    /// the inner control (by the user) does not.
    /// </summary>
    public class WithLabelBase<TControl, TValue> : UserControl where TControl : Control, new()
    {
        private readonly LabelEx _label;
        private readonly TControl _innerControl;
        private readonly ToolTip _toolTip = new ToolTip();
        private TValue _value;
        private TValue _acceptedValue;
        private bool _valueChangedEventDisabled;
        private string _popupText;

        public event EmptyEventHandler ValueChanged;

        public WithLabelBase()
        {
            _innerControl = new TControl { Dock = DockStyle.Fill };
            _label = new LabelEx { Dock = DockStyle.Left, Width = 100, TextAlign = ContentAlignment.MiddleLeft };
            Controls.Add(_innerControl);
            Controls.Add(_label);
            Height = 23;

            Initialize();
            RegisterValueChangedEvent((sender, e) => OnValueChanged());
            _acceptedValue = GetValue();
        }

        /// <summary>
        /// Takes the label text and the required mark from the field.
        /// </summary>
        public WithLabelBase(FieldInfo fieldInfo) : this()
        {
            Text = fieldInfo.GetTextWithAltKey();
            IsRequired = fieldInfo.IsRequired;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TControl InnerControl
        {
            get { return _innerControl; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LabelEx Label
        {
            get { return _label; }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        public bool IsRequired
        {
            get { return _label.IsRequired; }
            set
            {
                _label.IsRequired = value;
                _label.Invalidate();
            }
        }

        public int LabelWidth
        {
            get { return _label.Width; }
            set { _label.Width = value; }
        }

        /// <summary>
        /// While set, the label turns red as long as the value differs from the accepted one.
        /// </summary>
        public bool OnChangeSetForeColorRed { get; set; }

        /// <summary>
        /// Tooltip shown over the label and the input control; null shows none.
        /// </summary>
        public string PopupText
        {
            get { return _popupText; }
            set
            {
                _popupText = value;
                _toolTip.SetToolTip(_label, value);
                _toolTip.SetToolTip(_innerControl, value);
            }
        }

        /// <summary>
        /// Setting the value also makes it the accepted value, so a loaded value is no change.
        /// </summary>
        public TValue Value
        {
            get { return GetValue(); }
            set
            {
                SetValue(value);
                AcceptChanges();
            }
        }

        public bool HasChanges
        {
            get { return !Equals(GetValue(), _acceptedValue); }
        }

        public void AcceptChanges()
        {
            _acceptedValue = GetValue();
            UpdateLabelColor();
        }

        public void DisableValueChangedEvent()
        {
            _valueChangedEventDisabled = true;
        }

        public void EnableValueChangedEvent()
        {
            _valueChangedEventDisabled = false;
        }

        protected void OnValueChanged()
        {
            UpdateLabelColor();
            if (_valueChangedEventDisabled)
                return;
            var handler = ValueChanged;
            if (handler != null) handler();
        }

        private void UpdateLabelColor()
        {
            if (OnChangeSetForeColorRed)
                _label.ForeColor = HasChanges ? Color.Red : ForeColor;
        }

        /// <summary>
        /// Runs once in the constructor, before the value-changed event is hooked.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// The base keeps the value itself; subclasses read it from the inner control.
        /// </summary>
        protected virtual TValue GetValue()
        {
            return _value;
        }

        protected virtual void SetValue(TValue value)
        {
            _value = value;
        }

        /// <summary>
        /// Hooks the handler to the inner control's change event; by default its TextChanged.
        /// </summary>
        protected virtual void RegisterValueChangedEvent(EventHandler handler)
        {
            _innerControl.TextChanged += handler;
        }
    }
}
