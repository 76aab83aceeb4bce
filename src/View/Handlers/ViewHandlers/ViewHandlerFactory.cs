/*
 * Turns a field's metadata into the view handler that will show and edit it. Create first stores
 * in shared state whether the property carries ReadOnlyViewAttribute. A property without a setter
 * then gets a label handler at once; any other goes to the inherited Handle dispatch. Each
 * Handle*Type override builds one handler kind from the field, that flag and the type attribute.
 * Because the flag is an instance field rewritten by every Create, calls for different fields must
 * not interleave on one factory.
 */
using Dradavex.Common.Handlers;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Metadata;

namespace Dradavex.View.Handlers.ViewHandlers
{
    /// <summary>
    /// Picks the view handler for a field from its type attribute (or, without one, from its C#
    /// type). A field marked ReadOnlyView is shown read-only; one without a setter is only shown.
    /// </summary>
    public class ViewHandlerFactory : AbstractTypeHandler<ViewHandler>
    {
        /// <summary>
        /// Read-only flag for the field now being created. It is set at the start of every Create
        /// and read by the Handle*Type overrides, so it only holds for the most recent call.
        /// </summary>
        private bool _isReadonly;

        public ViewHandler Create(FieldInfo fieldInfo)
        {
            // Taken before the setter check, so the flag is current by the time any override reads
            // it.
            _isReadonly = fieldInfo.PropertyInfo.IsDefined(typeof(ReadOnlyViewAttribute), true);
            // A property without a setter cannot be saved back. It gets a label shown read-only
            // whatever the attribute says, with no type attribute, and the type dispatch below is
            // skipped.
            if (!fieldInfo.PropertyInfo.CanWrite)
                return new LabelViewHandler(fieldInfo, true, null);
            return Handle(fieldInfo);
        }

        protected override ViewHandler HandleBooleanType(TypeAttribute typeAttribute) { return new BooleanViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleDateType(TypeAttribute typeAttribute) { return new DateViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleDecimalType(TypeAttribute typeAttribute) { return new DecimalViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleCurrencyType(TypeAttribute typeAttribute) { return new CurrencyViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        /// <summary>
        /// Location values reuse the plain text handler, as URL values do further down; only the
        /// type attribute passed in differs.
        /// </summary>
        protected override ViewHandler HandleLocationType(TypeAttribute typeAttribute) { return new TextViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleMemoType(TypeAttribute typeAttribute) { return new MemoViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleNumberType(TypeAttribute typeAttribute) { return new NumberViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleBaseObjectCollectionType(TypeAttribute typeAttribute) { return new BaseObjectCollectionViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleMultiSelectionType(TypeAttribute typeAttribute) { return new MultiSelectionViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleBaseObjectType(TypeAttribute typeAttribute) { return new BaseObjectViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleTextType(TypeAttribute typeAttribute) { return new TextViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleUrlType(TypeAttribute typeAttribute) { return new TextViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        /// <summary>
        /// Text sections get the sectioned memo handler, not the plain memo handler used for Memo
        /// types.
        /// </summary>
        protected override ViewHandler HandleTextSectionType(TypeAttribute typeAttribute) { return new MemoSectionViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleColorType(TypeAttribute typeAttribute) { return new ColorViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
        protected override ViewHandler HandleEnumerationType(TypeAttribute typeAttribute) { return new EnumerationViewHandler(_fieldInfo, _isReadonly, typeAttribute); }
    }
}
