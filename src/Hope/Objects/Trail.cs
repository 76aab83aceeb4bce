/*
 * Builds audit records: each Trail holds an object id, a type string, a creation time, a
 * ChangeType and the Changes text, and every setter goes through SetFieldValue under the
 * property's name. SetChanges stores the change type and then picks one of four builders. Each
 * builder turns the given object's fields, as listed by its EntityInfo metadata, into an XML
 * changeset string. All four use one layout: a changeset root whose type attribute names the
 * change, and one change element per included field. They differ only in which fields they include
 * and whether values go in oldvalue, newvalue or both.
 */
using System;
using System.Linq;
using Dradavex.Common;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.ORM;
using System.Xml;

namespace Dradavex.Hope.Objects
{
    public class Trail : BaseObjectGeneric
    {
        /// <summary>
        /// Returns String.Empty for null and otherwise the object's own ToString result.
        /// </summary>
        public static string ConvertToString(object o)
        {
            return o != null ? o.ToString() : String.Empty;
        }

        private string _changes;
        public string ObjectId
        {
            get { return _objectId; }
            // The name passed to SetFieldValue matches the property name, as it does in every
            // setter here; keep the two in step when renaming.
            set { this.SetFieldValue(ref _objectId, value, "ObjectId"); }
        }
        private string _objectId;
        public ChangeType ChangeType
        {
            get { return _changeType; }
            set { this.SetFieldValue(ref _changeType, value, "ChangeType"); }
        }
        private ChangeType _changeType;

        public string Type
        {
            get { return _type; }
            set { this.SetFieldValue(ref _type, value, "Type"); }
        }
        private string _type;

        public DateTime Created
        {
            get { return _created; }
            set { this.SetFieldValue(ref _created, value, "Created"); }
        }
        private DateTime _created;

        [MemoType]
        public string Changes
        {
            get { return _changes; }
            set { this.SetFieldValue(ref _changes, value, "Changes"); }
        }

        /// <summary>
        /// Assigns ChangeType first and then fills Changes from the matching builder. The create
        /// and update builders read DirtyFields, so the object's pending edits must still be
        /// recorded when this runs. For a value outside the four cases, NotImplementedException is
        /// thrown after ChangeType has already been assigned, and Changes is left as it was.
        /// </summary>
        public void SetChanges(ChangeType changeType, BaseObject baseObject)
        {
            ChangeType = changeType;

            switch (changeType)
            {
                case ChangeType.Create:
                    Changes = GetChangesCreate(baseObject);
                    break;

                case ChangeType.Delete:
                    Changes = GetChangesDelete(baseObject);
                    break;

                case ChangeType.Revert:
                    Changes = GetChangesRevert(baseObject);
                    break;

                case ChangeType.Update:
                    Changes = GetChangesUpdate(baseObject);
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Writes every metadata field with its current value as oldvalue, without consulting
        /// DirtyFields.
        /// </summary>
        private string GetChangesDelete(BaseObject item)
        {
            var xmlDoc = new XmlDocument();
            var xmlChangeset = xmlDoc.AppendChild(XmlHelper.CreateElement(xmlDoc, "changeset"));
            xmlChangeset.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "type", "delete"));

            var valueHandler = new ValueHandler { BaseObjectReturnsId = true };
            var entityInfo = EntityInfo.GetInfo(item.GetType());

            foreach (var fieldInfo in entityInfo.FieldInfos)
            {
                var xmlChange = xmlChangeset.AppendChild(XmlHelper.CreateElement(xmlDoc, "change"));
                xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "fieldname", fieldInfo.Name));
                xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "oldvalue", valueHandler.ConvertValueToString(fieldInfo.GetValue(item), fieldInfo)));
            }
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Walks the fields the same way as the delete builder, but puts the current values into
        /// newvalue attributes instead of oldvalue.
        /// </summary>
        private string GetChangesRevert(BaseObject item)
        {
            var xmlDoc = new XmlDocument();
            var xmlChangeset = xmlDoc.AppendChild(XmlHelper.CreateElement(xmlDoc, "changeset"));
            xmlChangeset.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "type", "revert"));

            var valueHandler = new ValueHandler { BaseObjectReturnsId = true };
            var entityInfo = EntityInfo.GetInfo(item.GetType());

            foreach (var fieldInfo in entityInfo.FieldInfos)
            {
                var xmlChange = xmlChangeset.AppendChild(XmlHelper.CreateElement(xmlDoc, "change"));
                xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "fieldname", fieldInfo.Name));
                xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "newvalue", valueHandler.ConvertValueToString(fieldInfo.GetValue(item), fieldInfo)));
            }
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Emits a change element for every field, not only the changed ones. Dirty fields carry
        /// the old value stored in DirtyFields plus the current value. The others carry just the
        /// current value, in oldvalue. For example, with Name edited and Age untouched, Name gets
        /// both oldvalue and newvalue, while Age gets only oldvalue.
        /// </summary>
        private string GetChangesUpdate(BaseObject item)
        {
            var xmlDoc = new XmlDocument();
            var xmlChangeset = xmlDoc.AppendChild(XmlHelper.CreateElement(xmlDoc, "changeset"));
            xmlChangeset.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "type", "update"));

            var valueHandler = new ValueHandler { BaseObjectReturnsId = true };
            var entityInfo = EntityInfo.GetInfo(item.GetType());

            foreach (var fieldInfo in entityInfo.FieldInfos)
            {
                var xmlChange = xmlChangeset.AppendChild(XmlHelper.CreateElement(xmlDoc, "change"));
                xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "fieldname", fieldInfo.Name));

                // A field whose metadata name is not a key in DirtyFields is treated as unchanged
                // and takes the else branch.
                if (item.DirtyFields.ContainsKey(fieldInfo.Name))
                {
                    xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "oldvalue", valueHandler.ConvertValueToString(item.DirtyFields[fieldInfo.Name].OldValue, fieldInfo)));
                    xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "newvalue", valueHandler.ConvertValueToString(fieldInfo.GetValue(item), fieldInfo)));
                }
                else
                    xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "oldvalue", valueHandler.ConvertValueToString(fieldInfo.GetValue(item), fieldInfo)));
            }
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Includes only the fields present in DirtyFields, each with its current value as
        /// newvalue. If nothing is dirty, the result is a changeset root with no change elements.
        /// </summary>
        private string GetChangesCreate(BaseObject item)
        {
            var xmlDoc = new XmlDocument();
            var xmlChangeset = xmlDoc.AppendChild(XmlHelper.CreateElement(xmlDoc, "changeset"));
            xmlChangeset.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "type", "create"));

            var valueHandler = new ValueHandler { BaseObjectReturnsId = true };
            var entityInfo = EntityInfo.GetInfo(item.GetType());

            foreach (var fieldInfo in entityInfo.FieldInfos)
            {
                if (!item.DirtyFields.ContainsKey(fieldInfo.Name))
                    continue;

                var xmlChange = xmlChangeset.AppendChild(XmlHelper.CreateElement(xmlDoc, "change"));
                xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "fieldname", fieldInfo.Name));
                xmlChange.Attributes.Append(XmlHelper.CreateAttribute(xmlDoc, "newvalue", valueHandler.ConvertValueToString(fieldInfo.GetValue(item), fieldInfo)));
            }
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Uses the Type text as the short form, which is null until Type is set.
        /// </summary>
        public override string ToShortString()
        {
            return Type;
        }
    }
}
