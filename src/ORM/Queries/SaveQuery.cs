/*
 * Saves a BaseObject with a parameterized INSERT when it is new, or an UPDATE when it is not, and
 * writes only the properties the object reports as changed. Updates use ConcurrencyId as an
 * optimistic lock: the WHERE clause requires the stored value to match, the row receives that
 * value plus one, and Execute raises the in-memory value only after a successful update. Color
 * properties are written as ARGB integers. IsHidden is not taken from the changed fields; inserts
 * write it only for recyclable entities.
 */
using System.Collections.Generic;
using Dradavex.ORM.Metadata;
using Dradavex.Model.Objects;
using Dradavex.ORM.Queries.Objects;
using Dradavex.Model.Metadata;
using Dradavex.ORM.Objects;
using Dradavex.Model.Enumerations;
using System.Drawing;

namespace Dradavex.ORM.Queries
{
  internal class SaveQuery : AbstractQuery
  {
    private readonly BaseObject _item;

    public static Query CreateQueryInsert(DBEntityInfo info, BaseObject baseObject)
    {
      ValueFieldCollection valueFields = GetDirtyFields(info, baseObject);

      Query query = new Query();
      query.AppendFormat("INSERT INTO {0} (", info.Tablename);
      query.AppendFormat("{0}ID, ConcurrencyId", info.Tablename);

      if (info.Info.HasRecyclable)
      {
        query.Append(", IsHidden");
      }

      foreach (ValueField valueField in valueFields)
      {
        query.AppendFormat(", {0}", valueField.Columnname);
      }
      query.AppendFormat(") VALUES (@{0}ID, @ConcurrencyId", info.Tablename);
      query.AddParameter(string.Format("@{0}ID", info.Tablename), baseObject.Id);
      query.AddParameter("@ConcurrencyId", baseObject.ConcurrencyId);

      if (info.Info.HasRecyclable)
      {
        query.Append(", @IsHidden");
        query.AddParameter("@IsHidden", baseObject.IsHidden);
      }

      foreach (ValueField valueField in valueFields)
      {
        query.AppendFormat(", @{0}", valueField.Columnname);
        // A Color cannot go into a parameter as is, so its ARGB integer is stored instead.
        if (valueField.Info.PropertyInfo.PropertyType == typeof(Color))
        {
          query.AddParameter(string.Format("@{0}", valueField.Columnname), ((Color)valueField.Value).ToArgb());
        }
        else
        {
          query.AddParameter(string.Format("@{0}", valueField.Columnname), valueField.Value);
        }
      }
      query.Append(");");
      return query;
    }

    public static Query CreateQueryUpdate(DBEntityInfo info, BaseObject baseObject)
    {
      ValueFieldCollection valueFields = GetDirtyFields(info, baseObject);

      Query query = new Query();
      query.AppendFormat("UPDATE {0} SET ", info.Tablename);
      foreach (ValueField valueField in valueFields)
      {
        query.AppendFormat("{0} = @{0}, ", valueField.Columnname);
        if (valueField.Info.PropertyInfo.PropertyType == typeof(Color))
        {
          query.AddParameter(string.Format("@{0}", valueField.Columnname), ((Color)valueField.Value).ToArgb());
        }
        else
        {
          query.AddParameter(string.Format("@{0}", valueField.Columnname), valueField.Value);
        }
      }
      query.Append("ConcurrencyId = @ConcurrencyIdNew");
      query.AddParameter("@ConcurrencyIdNew", (baseObject.ConcurrencyId + 1));
      // If another save has already raised the stored ConcurrencyId, no row matches and Execute
      // returns false.
      query.AppendFormat(" WHERE {0}ID = @{0}ID AND ConcurrencyId = @ConcurrencyIdOld;", info.Tablename);
      query.AddParameter(string.Format("@{0}ID", info.Tablename), baseObject.Id);
      query.AddParameter("@ConcurrencyIdOld", baseObject.ConcurrencyId);
      return query;
    }

    private static ValueFieldCollection GetDirtyFields(DBEntityInfo info, BaseObject baseObject)
    {
      ValueFieldCollection valueFields = new ValueFieldCollection();
      AddDirtyFields(baseObject, info.Info.GetFields(ObjectType.BaseObject | ObjectType.BaseType), valueFields);

      return valueFields;
    }

    private static void AddDirtyFields(BaseObject baseObject, IEnumerable<FieldInfo> infoFields, ICollection<ValueField> valueFields)
    {
      foreach (FieldInfo fieldInfo in infoFields)
      {
        // IsHidden is skipped here because inserts add it explicitly, and updates never write it
        // from this class.
        if (fieldInfo.Name == "IsHidden")
        {
          continue;
        }

        if (baseObject.HasChanged(fieldInfo.Name))
        {
          valueFields.Add(new ValueField(fieldInfo.PropertyInfo, fieldInfo.GetValue<object>(baseObject)));
        }
      }
    }

    /// <summary>
    /// Builds the table metadata from the object's runtime type.
    /// </summary>
    public SaveQuery(BaseObject item, ORMGeneric orm)
      : this(new DBEntityInfo(item.GetType()), item, orm)
    {
    }

    public SaveQuery(DBEntityInfo info, BaseObject item, ORMGeneric orm)
      : base(info, orm)
    {
      this._item = item;
    }

    public override bool Execute()
    {
      // IsNew is captured before running the statement, so the increment below follows the kind of
      // statement actually built.
      bool isNew = _item.IsNew;
      Query query;
      if (isNew)
      {
        query = CreateQueryInsert(_info, _item);
      }
      else
      {
        query = CreateQueryUpdate(_info, _item);
      }

      // Success means at least one affected row; for an update, zero means the ConcurrencyId did
      // not match or the row is gone.
      bool result = _orm.ConnectionManager.Execute(query) > 0;
      if (result && !isNew)
      {
        // Keeps the in-memory value equal to the stored one after an update; inserts store the
        // current value unchanged.
        _item.ConcurrencyId++;
      }

      return result;
    }
  }
}
