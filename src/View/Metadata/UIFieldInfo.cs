/*
 * Wraps a model FieldInfo to answer view questions about its property: which view attributes it
 * declares, and the span or section attribute it carries. Each member reads reflection on the
 * wrapped PropertyInfo again on every call, and nothing is cached.
 */
using System.Diagnostics;
using System.Reflection;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Metadata;
using Dradavex.View.Metadata;

namespace Dradavex.View.Metadata {
    [System.Diagnostics.DebuggerDisplay("UIFieldInfo: Info={Info.Name}")]
    public class UIFieldInfo {
        protected readonly Dradavex.Model.Metadata.FieldInfo _info;
        public Dradavex.Model.Metadata.FieldInfo Info {
            get {
                return this._info;
            }
        }

        public Dradavex.View.Metadata.UIEntityInfo Parent {
            get {
                // Each read builds a new UIEntityInfo, so two reads give distinct wrapper objects.
                return new UIEntityInfo(this._info.Parent);
            }
        }

        public bool HasSpan {
            get {
                // Passing false checks only attributes declared on this property, not those on an
                // overridden base property.
                return this._info.PropertyInfo.IsDefined(typeof(Dradavex.Model.Attributes.View.SpanAttribute), false);
            }
        }

        public bool HasNoView {
            get {
                return this._info.PropertyInfo.IsDefined(typeof(Dradavex.Model.Attributes.View.NoViewAttribute), false);
            }
        }

        public bool HasDefaultListColumn {
            get {
                return this._info.PropertyInfo.IsDefined(typeof(Dradavex.Model.Attributes.View.DefaultListColumnAttribute), false);
            }
        }

        public bool HasSection {
            get {
                return this._info.PropertyInfo.IsDefined(typeof(Dradavex.Model.Attributes.View.SectionAttribute), false);
            }
        }

        public UIFieldInfo(System.Reflection.PropertyInfo propertyInfo) : this(Dradavex.Model.Metadata.FieldInfo.GetInfo(propertyInfo)) {
        }

        public UIFieldInfo(Dradavex.Model.Metadata.FieldInfo fieldInfo) {
            this._info = fieldInfo;
        }

        public Dradavex.Model.Attributes.View.SpanAttribute GetSpan() {
            // Passes true, unlike HasSpan, and takes element 0. If no attribute is found, the
            // empty array makes GetValue(0) throw IndexOutOfRangeException, so check HasSpan
            // first.
            return (Dradavex.Model.Attributes.View.SpanAttribute)this._info.PropertyInfo.GetCustomAttributes(typeof(Dradavex.Model.Attributes.View.SpanAttribute), true).GetValue(0);
        }

        public Dradavex.Model.Attributes.View.SectionAttribute GetSection() {
            // Same pattern as GetSpan; check HasSection before calling.
            return (Dradavex.Model.Attributes.View.SectionAttribute)this._info.PropertyInfo.GetCustomAttributes(typeof(Dradavex.Model.Attributes.View.SectionAttribute), true).GetValue(0);
        }
    }
}
