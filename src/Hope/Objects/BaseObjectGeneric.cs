/*
 * Gives model objects generic UI behaviour for relation fields. Creating, selecting and showing
 * related items go through FormLoader's generic forms, keyed by the field's CSharpType.
 * Multi-valued fields get a control chosen by their attribute, and option lists come from
 * DBService.
 */
using System;
using Dradavex.Common;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Forms;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.ORM;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;

namespace Dradavex.Hope.Objects
{
	[HasNoTable]
	public abstract class BaseObjectGeneric : BaseObject
	{
		public override BaseObject CreateRelationItem(Form parent, FieldInfo fieldInfo)
		{

			return FormLoader.ShowCreateGeneric(parent, fieldInfo.CSharpType);
		}

		public override BaseObject SelectRelationItem(Form parent, FieldInfo fieldInfo)
		{
			// The field's current value on this object is passed to the selection form together
			// with the field's type.
			return FormLoader.ShowSelectionFormGeneric(parent, (BaseObject)fieldInfo.GetValue(this), fieldInfo.CSharpType);
		}

		public override void ShowRelationItem(Form parent, FieldInfo fieldInfo, BaseObject item)
		{
			FormLoader.ShowEditGeneric(parent, item);
		}



		public override Control GetMultiSelectionControl(FieldInfo fieldInfo)
		{
			MultiSelectionTypeAttribute typeAttribute = fieldInfo.GetTypeAttribute<MultiSelectionTypeAttribute>();

			switch (typeAttribute.ViewType)
			{
				case MultiSelectionType.CheckBox:
					return new ManyToManyCheckBoxGenericControl(this, fieldInfo);
				case MultiSelectionType.List:
					return new ManyToManyListGenericControl((BaseObjectCollection)fieldInfo.GetValue(this));
				case MultiSelectionType.OneToMany:
					return new OneToManyGenericControl(this, fieldInfo);
				default:
					// Any other ViewType throws NotImplementedException.
					throw new NotImplementedException();
			}
		}

		public override BaseObjectCollection GetObjects(FieldInfo fieldInfo)
		{
			// Reference fields load every object of the field's type into a generic collection;
			// other fields pass their own type as the collection type, with no element type.
			if (fieldInfo.IsBaseObject()) 
				return Database.DBService.Instance.GetAll(fieldInfo.CSharpType, typeof(BaseObjectCollectionGeneric));

			return Database.DBService.Instance.GetAll(null, fieldInfo.CSharpType);
		}
	}
}
