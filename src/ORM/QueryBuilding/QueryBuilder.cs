/*
 * Turns select field lists and condition trees into SQL text appended to a Query. Field lists
 * become the column part of a SELECT. Condition groups are written recursively, nested groups
 * before the group's own conditions, and each single condition is left to ConditionBuilder.
 */
using System;
using Dradavex.ORM.Queries.Objects;
using Dradavex.ORM.Objects;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.Model.Enumerations;
using Dradavex.Common;

namespace Dradavex.ORM.QueryBuilding
{
    public static class QueryBuilder
    {

        /// <summary>
        /// Every field, including the last, is followed by ", ", so the caller has to handle the
        /// trailing separator. Collection fields have no column and are written as a constant
        /// string value, which still gives one output column per field. Any other object type
        /// throws.
        /// </summary>
        public static void ConvertToQuery(Query query, SelectFieldCollection selectFields)
        {
            foreach (SelectField field in selectFields)
            {
                switch (field.Info.ObjectType)
                {
                    case ObjectType.BaseObject:
                    case ObjectType.BaseType:
                        query.AppendFormat("{0}.{1}, ", field.Parent.Tablename, field.Columnname);
                        break;
                    case ObjectType.BaseObjectCollection:
                        query.AppendFormat("'[BASEOBJECTCOLLECTION]', ");
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        #region ConvertToQuery Conditions
        /// <summary>
        /// Writes nested groups first, each in parentheses so its own operator binds inside it,
        /// then this group's own conditions in parentheses, all joined by this group's operator.
        /// Nested groups without any condition write nothing and are left out.
        /// </summary>
        public static void ConvertToQuery(Query query, ConditionGroup conditionGroup)
        {
            string operation = GetOperationString(conditionGroup);
            var conditionGroups = conditionGroup.ConditionGroups.FindAll(group => group.IsValid);

            // For an And group holding an Or group with conditions a and b, plus its own
            // conditions c and d, the output is ( ( a OR b ) ) AND ( c AND d ).
            for (int i = 0; i < conditionGroups.Count; i++)
            {
                if (i > 0)
                {
                    query.Append(operation);
                }
                query.Append("( ");
                ConvertToQuery(query, conditionGroups[i]);
                query.Append(" )");
            }
            // separate condigroups have to be seperated by the operator too
            if (conditionGroups.Count > 0 && conditionGroup.Conditions.Count > 0)
            {
                query.Append(operation);
            }

            if (conditionGroup.Conditions.Count > 0)
            {
                query.Append("( ");
                for (int i = 0; i < conditionGroup.Conditions.Count; i++)
                {
                    if (i > 0)
                    {
                        query.Append(operation);
                    }
                    ConditionBuilder.ConvertToQuery(query, conditionGroup.Conditions[i]);
                }
                query.Append(" )");
            }
        }


        /// <summary>
        /// The spaces on both sides let the operator sit directly between appended fragments; any
        /// operation type other than And or Or throws.
        /// </summary>
        private static string GetOperationString(ConditionGroup conditionGroup)
        {
            switch (conditionGroup.OperationType)
            {
                case OperationType.And:
                    return " AND ";
                case OperationType.Or:
                    return " OR ";
                default:
                    throw new NotImplementedException();
            }
        }

 
        #endregion
    }
}
