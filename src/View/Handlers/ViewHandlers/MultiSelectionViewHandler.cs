/*
 * Edits a field that holds a BaseObjectCollection. It shows a section header and, under it, one of
 * three control views chosen by the field's MultiSelectionTypeAttribute. CreateView, reached
 * through GetControlView, builds the two-row table and must run before RefreshView. The first
 * RefreshView then creates the control, because building it needs the object being shown. Saving,
 * clearing and HasValue all delegate to the chosen control view, which then reads or writes the
 * field on that object.
 */
using System;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using System.Windows.Forms;
using Dradavex.View.Controls.Generic;
using System.Collections.Generic;
using Dradavex.Model;
using System.IO;
using Dradavex.Common;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Metadata;
using Dradavex.View.WinForms;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public class MultiSelectionViewHandler : ViewHandler
    {
        private readonly ControlView _controlView;

        private TableLayoutPanel View
        {
            get { return (TableLayoutPanel) _view; }
        }

        /// <summary>
        /// Zero, unlike the base class's 22, so the table reaches the right edge.
        /// </summary>
        public override int PaddingRight
        {
            get { return 0; }
        }

        /// <summary>
        /// The section header takes the place of the usual label.
        /// </summary>
        protected override bool HasLabel
        {
            get { return false; }
        }

        protected override bool HasValue
        {
            // This reads the control that the first RefreshView creates, so it is only meaningful
            // after that call.
            get { return _controlView.HasValue; }
        }

        public MultiSelectionViewHandler(FieldInfo fieldInfo, bool isReadonly, TypeAttribute typeAttribute)
            : base(fieldInfo, isReadonly, typeAttribute)
        {
            // The cast requires the attribute to be a MultiSelectionTypeAttribute; any other type
            // throws InvalidCastException here.
            MultiSelectionTypeAttribute multiSelectionAttribute = (MultiSelectionTypeAttribute)_typeAttribute;
            _controlView = ControlView.Create(multiSelectionAttribute.ViewType);
            // SetSpan fills only the parts that a SpanAttribute has not already set in the base
            // constructor. The column value of byte.MaxValue asks for full width, which
            // GetColumnSpan later clamps, for example to 3 when 3 columns are available.
            _span.SetSpan(multiSelectionAttribute.RowSpan, byte.MaxValue);
        }

        protected override void CreateView()
        {
            // For a parent type Order and a field Lines, this gives "order.lines.htm".
            string moreInfoFilename = string.Format("{0}.{1}.htm", _fieldInfo.Parent.Info.Type.Name,
                                                    _fieldInfo.Info.Name).ToLowerInvariant();
            SectionHeaderControl header = new SectionHeaderControl {
                Text = _fieldInfo.Info.GetTextWithoutAltKey(), 
                Dock = DockStyle.Fill,
                MoreInfoText = File.Exists(FileHelper.GetMoreInformationLocation(moreInfoFilename)) && !_isReadonly ? moreInfoFilename : null
            };

            _view = new TableLayoutPanel();
            View.Margin = new Padding(0);
            View.Padding = new Padding(0);
            // Row 0 sizes to fit the header, and row 1 takes all the remaining height for the
            // selection control.
            View.RowCount = 2;
            View.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            View.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            View.ColumnCount = 1;
            View.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            View.Controls.Add(header, 0, 0);
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            // The control is created only on the first refresh and is reused after that; it is
            // placed in row 1 under the header.
            if (!_controlView.IsControlInitialized)
            {
                _controlView.CreateControl(baseObject, _fieldInfo.Info);
                _controlView.Control.Dock = DockStyle.Fill;
                View.Controls.Add(_controlView.Control, 0, 1);
            }
            // The field's current collection is passed as the selected items.
            BaseObjectCollection values = _fieldInfo.Info.GetValue<BaseObjectCollection>(baseObject);
            return _controlView.RefreshView(baseObject, _fieldInfo.Info, values);
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            return _controlView.SaveView(baseObject, _fieldInfo.Info);
        }

        public override bool ClearView()
        {
            return _controlView.ClearView();
        }

        public abstract class ControlView
        {
            protected Control _control;

            public Control Control
            {
                get { return _control; }
            }

            public bool IsControlInitialized
            {
                get { return _control != null; }
            }

            public abstract bool HasValue { get; }

            public abstract void CreateControl(BaseObject item, FieldInfo fieldInfo);

            public abstract bool RefreshView(BaseObject item, FieldInfo fieldInfo, BaseObjectCollection selectedItems);

            public abstract bool SaveView(BaseObject item, FieldInfo fieldInfo);

            public abstract bool ClearView();

            /// <summary>
            /// This maps each MultiSelectionType to its view class; any other value throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public static ControlView Create(MultiSelectionType viewType)
            {
                switch (viewType)
                {
                    case MultiSelectionType.CheckBox:
                        return new CheckBoxControlView();
                    case MultiSelectionType.List:
                        return new ListControlView();
                    case MultiSelectionType.OneToMany:
                        return new OneToManyControlView();
                    default:
                        throw new ArgumentOutOfRangeException("viewType");
                }
            }
        }

        public class CheckBoxControlView : ControlView
        {
            private ManyToManyCheckBoxControl Control
            {
                get { return (ManyToManyCheckBoxControl) _control; }
            }

            public override bool HasValue
            {
                // For check boxes, having a value means at least one box is ticked.
                get { return Control.SelectedItems.Count > 0; }
            }

            public override void CreateControl(BaseObject item, FieldInfo fieldInfo)
            {
                _control = item.GetMultiSelectionControl(fieldInfo);
            }

            public override bool RefreshView(BaseObject item, FieldInfo fieldInfo, BaseObjectCollection selectedItems)
            {
                // The check box control gets every candidate object from GetObjects as well as the
                // ones currently selected.
                return Control.RefreshView(item.GetObjects(fieldInfo), selectedItems);
            }

            /// <summary>
            /// Syncs the collection with the ticks in place. Walking backwards keeps RemoveAt from
            /// shifting entries that have not been visited yet. Entries that are still ticked keep
            /// their existing instances and are removed from the dictionary, so only new ticks get
            /// added. For example, {A,B} with ticks on B and C becomes {B,C}: A is removed, B
            /// stays, and C is appended. This always returns true.
            /// </summary>
            public override bool SaveView(BaseObject item, FieldInfo fieldInfo)
            {
                Dictionary<string, BaseObject> selectedIds = Control.GetSelectedIds();
                BaseObjectCollection baseObjectCollection = fieldInfo.GetValue<BaseObjectCollection>(item);
                for (int i = baseObjectCollection.Count - 1; i >= 0; i--)
                {
                    if (!selectedIds.ContainsKey(baseObjectCollection[i].Id))
                    {
                        baseObjectCollection.RemoveAt(i);
                    }
                    else
                    {
                        selectedIds.Remove(baseObjectCollection[i].Id);
                    }
                }
                foreach (var pair in selectedIds)
                {
                    baseObjectCollection.Add(pair.Value);
                }
                return true;
            }

            public override bool ClearView()
            {
                return Control.ClearView();
            }
        }

        public class ListControlView : ControlView
        {
            private ManyToManyListControl Control
            {
                get { return (ManyToManyListControl) _control; }
            }

            public override bool HasValue
            {
                // For the list view, having a value means the list holds any items at all.
                get { return Control.Items.Count > 0; }
            }

            public override void CreateControl(BaseObject item, FieldInfo fieldInfo)
            {
                _control = item.GetMultiSelectionControl(fieldInfo);
            }

            public override bool RefreshView(BaseObject item, FieldInfo fieldInfo, BaseObjectCollection selectedItems)
            {
                return Control.RefreshView(selectedItems);
            }

            public override bool SaveView(BaseObject item, FieldInfo fieldInfo)
            {
                // Unlike the check box view, the list control writes into the field's collection
                // itself.
                return Control.SaveView((BaseObjectCollection) fieldInfo.GetValue(item));
            }

            public override bool ClearView()
            {
                return Control.ClearView();
            }
        }

        public class OneToManyControlView : ControlView
        {
            private OneToManyControl Control
            {
                get { return (OneToManyControl)_control; }
            }

            public override bool HasValue
            {
                get { return Control.ItemCount > 0; }
            }

            public override void CreateControl(BaseObject item, FieldInfo fieldInfo)
            {
                _control = item.GetMultiSelectionControl(fieldInfo);
            }

            public override bool RefreshView(BaseObject item, FieldInfo fieldInfo, BaseObjectCollection selectedItems)
            {
                return Control.RefreshView(selectedItems);
            }

            public override bool SaveView(BaseObject item, FieldInfo fieldInfo)
            {
                // The control writes straight into the field's collection object.
                return Control.SaveView((BaseObjectCollection)fieldInfo.GetValue(item));
            }

            public override bool ClearView()
            {
                return Control.ClearView();
            }
        }
    }
}
