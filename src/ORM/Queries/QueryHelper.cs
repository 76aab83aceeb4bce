/*
 * Walks a condition tree and collects the element types of the collection fields it tests, so a
 * query can add one inner join for each type.
 */
using System;
using System.Linq;
using Dradavex.Common.Objects;
using Dradavex.Model.Enumerations;
using Dradavex.ORM.Helpers;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.Model.Metadata;

namespace Dradavex.ORM.Queries {
	public static class QueryHelper {
		public static void FindInnerJoins(ConditionGroup cg, Hash<Type> innerJoinList) {
			// Nested groups are visited first; the collected set is the same in either order.
			for(int i = 0; i < cg.ConditionGroups.Count; i++) {
				FindInnerJoins(cg.ConditionGroups[i], innerJoinList);
			}
			for(int i = 0; i < cg.Conditions.Count; i++) {
				if(cg.Conditions[i] is ComparisonCondition) {
					var cond = (ComparisonCondition)cg.Conditions[i];

					// Only ComparisonCondition and InCondition on a BaseObjectCollection field
					// need a join; all other conditions are skipped.
					if(cond.DBFieldInfo.Info.ObjectType == ObjectType.BaseObjectCollection) {
						var type = cond.DBFieldInfo.Info.GetSingleTypeInfo().Type;
						// The Contains check keeps each type only once, even when several
						// conditions use it.
						if(!innerJoinList.Contains(type)) {
							innerJoinList.Add(type);
						}
					}
				} else if(cg.Conditions[i] is InCondition) {
					var cond = (InCondition)cg.Conditions[i];

					if(cond.DBFieldInfo.Info.ObjectType == ObjectType.BaseObjectCollection) {
						var type = cond.DBFieldInfo.Info.GetSingleTypeInfo().Type;
						if(!innerJoinList.Contains(type)) {
							innerJoinList.Add(type);
						}
					}
				}
			}
		}
	}
}
