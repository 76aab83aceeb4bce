/*
 * Maps the kind of a field's type to how its report column is aligned and sized.
 * GetReportColumnSettings is the entry point, passing the field's metadata to the inherited
 * Handle. Each override returns a new, unchangeable settings pair. Dates, colours and booleans are
 * centred and fit. Numbers, decimals and currency are right-aligned and fit. Text-like kinds,
 * enumerations, object references, collections and multi-selections are left-aligned with Max
 * sizing.
 */
using System.Windows.Forms;
using Dradavex.Common.Handlers;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;

namespace Dradavex.Reporting
{
    public class ReportColumnTypeHandler : AbstractTypeHandler<ReportColumnTypeHandler.ReportColumnSettings>
    {
        /// <summary>
        /// These are the two sizing modes the handlers choose between; the code here only picks
        /// one.
        /// </summary>
        public enum ColumnSizeType
        {
            Max,
            Fit
        }

        /// <summary>
        /// Holds an alignment and a sizing mode that are set once in the constructor and only read
        /// afterwards.
        /// </summary>
        public class ReportColumnSettings
        {
            private readonly HorizontalAlignment _horizontalAlignment;
            private readonly ColumnSizeType _columnSizeType;

            public HorizontalAlignment HorizontalAlignment
            {
                get { return _horizontalAlignment; }
            }

            public ColumnSizeType ColumnSizeType
            {
                get { return _columnSizeType; }
            }

            public ReportColumnSettings(HorizontalAlignment horizontalAlignment, ColumnSizeType columnSizeType)
            {
                _horizontalAlignment = horizontalAlignment;
                _columnSizeType = columnSizeType;
            }
        }


        public ReportColumnSettings GetReportColumnSettings(FieldInfo fieldInfo)
        {
            // Delegates to the inherited Handle, passing the field's metadata unchanged.
            return Handle(fieldInfo);
        }

        protected override ReportColumnSettings HandleDateType(TypeAttribute typeAttribute)
        {
            // Dates are centred and fit.
            return new ReportColumnSettings(HorizontalAlignment.Center,ColumnSizeType.Fit);
        }

        protected override ReportColumnSettings HandleCurrencyType(TypeAttribute typeAttribute)
        {
            // Currency is right-aligned and fit.
            return new ReportColumnSettings(HorizontalAlignment.Right, ColumnSizeType.Fit);
        }

        protected override ReportColumnSettings HandleBaseObjectType(TypeAttribute typeAttribute)
        {
            // Object references are left-aligned with Max sizing.
            return new ReportColumnSettings(HorizontalAlignment.Left,ColumnSizeType.Max);
        }

        /// <summary>
        /// Yes/No values are centred and sized to fit.
        /// </summary>
        protected override ReportColumnSettings HandleBooleanType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Center, ColumnSizeType.Fit);
        }

        /// <summary>
        /// Numbers are right-aligned like currency.
        /// </summary>
        protected override ReportColumnSettings HandleDecimalType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Right, ColumnSizeType.Fit);
        }

        protected override ReportColumnSettings HandleNumberType(TypeAttribute typeAttribute)
        {
            // Plain numbers get the same right-aligned, fit settings as decimals and currency.
            return new ReportColumnSettings(HorizontalAlignment.Right, ColumnSizeType.Fit);
        }

        protected override ReportColumnSettings HandleColorType(TypeAttribute typeAttribute)
        {
            // Colours are centred and fit, like dates and booleans.
            return new ReportColumnSettings(HorizontalAlignment.Center, ColumnSizeType.Fit);
        }

        /// <summary>
        /// Text of any kind is left-aligned and takes the remaining width, like object references.
        /// </summary>
        protected override ReportColumnSettings HandleTextType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Left, ColumnSizeType.Max);
        }

        protected override ReportColumnSettings HandleMemoType(TypeAttribute typeAttribute)
        {
            // Memo, text section, URL and location fields get the same left-aligned Max settings
            // as text.
            return new ReportColumnSettings(HorizontalAlignment.Left, ColumnSizeType.Max);
        }

        protected override ReportColumnSettings HandleTextSectionType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Left, ColumnSizeType.Max);
        }

        protected override ReportColumnSettings HandleUrlType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Left, ColumnSizeType.Max);
        }

        protected override ReportColumnSettings HandleLocationType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Left, ColumnSizeType.Max);
        }

        protected override ReportColumnSettings HandleEnumerationType(TypeAttribute typeAttribute)
        {
            // Enumerations are left-aligned with Max sizing, not centred like the other short
            // values.
            return new ReportColumnSettings(HorizontalAlignment.Left, ColumnSizeType.Max);
        }

        protected override ReportColumnSettings HandleBaseObjectCollectionType(TypeAttribute typeAttribute)
        {
            // Collections and multi-selections are left-aligned with Max sizing, like single
            // object references.
            return new ReportColumnSettings(HorizontalAlignment.Left, ColumnSizeType.Max);
        }

        protected override ReportColumnSettings HandleMultiSelectionType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Left, ColumnSizeType.Max);
        }
    }
}
