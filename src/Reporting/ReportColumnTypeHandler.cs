using System.Windows.Forms;
using Dradavex.Common.Handlers;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;

namespace Dradavex.Reporting
{
    /// <summary>
    /// Maps a field's type to the alignment and sizing of its report column.
    /// </summary>
    public class ReportColumnTypeHandler : AbstractTypeHandler<ReportColumnTypeHandler.ReportColumnSettings>
    {
        /// <summary>
        /// Max lets the column take the remaining width; Fit sizes it to its content.
        /// </summary>
        public enum ColumnSizeType
        {
            Max,
            Fit
        }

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
            return Handle(fieldInfo);
        }

        /// <summary>
        /// Dates are centred and sized to fit.
        /// </summary>
        protected override ReportColumnSettings HandleDateType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Center,ColumnSizeType.Fit);
        }

        /// <summary>
        /// Currency is right-aligned so amounts line up.
        /// </summary>
        protected override ReportColumnSettings HandleCurrencyType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Right, ColumnSizeType.Fit);
        }

        /// <summary>
        /// Object references are left-aligned and take the remaining width.
        /// </summary>
        protected override ReportColumnSettings HandleBaseObjectType(TypeAttribute typeAttribute)
        {
            return new ReportColumnSettings(HorizontalAlignment.Left,ColumnSizeType.Max);
        }
    }
}
