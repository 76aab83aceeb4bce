/*
 * The base for per-field editors. It stores the field, wrapped in UIFieldInfo, along with the
 * read-only flag and the type attribute, and takes row and column span from any SpanAttribute.
 * Callers get the control from GetControlView, then use RefreshView, SaveView and ClearView on an
 * object; subclasses supply the view and these steps. ViewSpan tracks which spans were set on
 * purpose, so that a subclass's later SetSpan defaults do not override them.
 */
using System;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Internationalization;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Metadata;
using System.Drawing;
using Dradavex.Model.Objects;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Icons;
using Dradavex.View.Controls.WithLabel;
using Dradavex.View.Metadata;
using Dradavex.View.WinForms;

namespace Dradavex.View.Handlers.ViewHandlers
{
    public abstract class ViewHandler
    {
        protected Control _view;
        protected TypeAttribute _typeAttribute;
        protected UIFieldInfo _fieldInfo;
        protected bool _isReadonly;

        public ViewSpan Span
        {
            get { return _span; }
        }

        protected virtual bool HasLabel
        {
            get { return true; }
        }

        protected abstract bool HasValue { get; }

        public virtual int PaddingRight
        {
            get { return 22; }
        }

        public ViewHandler(FieldInfo fieldInfo, bool isReadonly, TypeAttribute typeAttribute)
        {
            _typeAttribute = typeAttribute;
            _fieldInfo = new UIFieldInfo(fieldInfo);
            _isReadonly = isReadonly;
            // Only positive values are applied. A zero leaves the default of 1 and the flag unset,
            // so SetSpan can still fill it in.
            if (_fieldInfo.HasSpan)
            {
                SpanAttribute span = _fieldInfo.GetSpan();
                if (span.Row > 0)
                {
                    _span.Row = span.Row;
                }
                if (span.Column > 0)
                {
                    _span.Column = span.Column;
                }
            }
        }

        /// <summary>
        /// CreateView runs on every call, so each call builds and returns a new control.
        /// </summary>
        public Control GetControlView(int labelWidth)
        {
            CreateView();
            _view.Dock = DockStyle.Fill;
            return _view;
        }

        protected abstract void CreateView();

        public abstract bool RefreshView(BaseObject baseObject);

        public bool SaveView(BaseObject baseObject)
        {
            return OnSaveView(baseObject);
        }

        protected abstract bool OnSaveView(BaseObject baseObject);

        public abstract bool ClearView();

        protected readonly Color RequiredColor = Color.LightCoral;

        protected virtual bool HasLookupIcon
        {
            get { return false; }
        }

        /// <summary>
        /// This field initializer runs before the constructor body, so the constructor can safely
        /// write into _span.
        /// </summary>
        protected ViewSpan _span = new ViewSpan();

        public class ViewSpan
        {
            private bool _isRowSet;
            private bool _isColumnSet;

            public byte Row
            {
                get { return _row; }
                internal set
                {
                    _row = value;
                    _isRowSet = true;
                }
            }

            public byte Column
            {
                get { return _column; }
                internal set
                {
                    _column = value;
                    _isColumnSet = true;
                }
            }

            public bool IsRowSet
            {
                get { return _isRowSet; }
            }

            public bool IsColumnSet
            {
                get { return _isColumnSet; }
            }

            /// <summary>
            /// Fills only the dimensions not already set, whether by a SpanAttribute or by an
            /// earlier SetSpan call.
            /// </summary>
            public void SetSpan(byte rowSpan, byte columnSpan)
            {
                if (!IsRowSet)
                {
                    Row = rowSpan;
                }
                if (!IsColumnSet)
                {
                    Column = columnSpan;
                }
            }

            /// <summary>
            /// Caps the span at the number of available columns; for example, a column span of 255
            /// with maxColumn 4 returns 4.
            /// </summary>
            public byte GetColumnSpan(byte maxColumn)
            {
                if (_column > maxColumn)
                {
                    return maxColumn;
                }
                return _column;
            }

            /// <summary>
            /// A span of 1 in both directions is the default when nothing is set.
            /// </summary>
            private byte _row = 1;
            private byte _column = 1;
        }
    }
}
