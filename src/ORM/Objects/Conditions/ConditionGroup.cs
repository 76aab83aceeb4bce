/*
 * Holds a tree of query conditions, in which each group has one fixed operator joining its own
 * conditions and nested groups; QueryBuilder turns the tree into SQL condition text.
 */
using System.Collections.Generic;
using Dradavex.ORM.Objects;
namespace Dradavex.ORM.Objects.Conditions
{
    public class ConditionGroup
    {
        private readonly OperationType _operationType;
        public OperationType OperationType
        {
            get { return _operationType; }
        }

        private readonly List<ConditionGroup> _conditionGroups = new List<ConditionGroup>();
        public List<ConditionGroup> ConditionGroups
        {
            get { return _conditionGroups; }
        }

        private readonly List<Condition> _conditions = new List<Condition>();
        public List<Condition> Conditions
        {
            get { return _conditions; }
        }

        /// <summary>
        /// True when this group or any group below it holds at least one condition. An empty group,
        /// or one holding only empty nested groups, is false, and QueryBuilder leaves it out.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if(_conditions.Count > 0)
                {
                    return true;
                }

                foreach(ConditionGroup child in _conditionGroups)
                {
                    if(child.IsValid)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Starts a group with one condition already in it, as RelationCache does for its single IN
        /// filter.
        /// </summary>
        public ConditionGroup(OperationType operationType, Condition condition)
        {
            _operationType = operationType;
            _conditions.Add(condition);
        }

        public ConditionGroup(OperationType operationType)
        {
            _operationType = operationType;
        }
    }
}
