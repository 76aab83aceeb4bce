/*
 * Holds one ViewHandler for each displayable field of a type and runs clear, refresh and save
 * across all of them. Fields flagged HasNoView get no handler.
 */
using System.Collections.Generic;
using Dradavex.Model.Metadata;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.Model.Attributes.Type;

namespace Dradavex.View.Handlers.ViewHandlers
{
    /// <summary>
    /// Collection of ViewHandlers
    /// </summary>
    public class ViewHandlerCollection : List<ViewHandler>
    {
        public ViewHandlerCollection()
        {
        }

        /// <summary>
        /// One handler for each field of the type that has a view, in the order of the fields.
        /// </summary>
        public ViewHandlerCollection(System.Type type)
        {
            var factory = new ViewHandlerFactory();
            foreach (FieldInfo fieldInfo in EntityInfo.GetInfo(type).FieldInfos)
            {
                if (new View.Metadata.UIFieldInfo(fieldInfo).HasNoView)
                    continue;
                Add(factory.Create(fieldInfo));
            }
        }

        /// <summary>
        /// Stops at the first handler that fails and returns false, leaving the remaining handlers
        /// untouched.
        /// </summary>
        public bool ClearView()
        {
            bool isOk = true;
            foreach (ViewHandler viewHandler in this)
            {
                if (!viewHandler.ClearView()) {
                    isOk = false;
                    break;
                }
            }
            return isOk;
        }

        /// <summary>
        /// Stops at the first failing handler in the same way as ClearView, so later fields keep
        /// their old display.
        /// </summary>
        public bool RefreshView(BaseObject baseObject)
        {
            bool isOk = true;
            foreach (ViewHandler viewHandler in this) {
                if (!viewHandler.RefreshView(baseObject)) {
                    isOk = false;
                    break;
                }
            }
            return isOk;
        }

        /// <summary>
        /// Unlike ClearView and RefreshView, every handler still saves after one fails, so all
        /// fields are written and any single failure makes the result false.
        /// </summary>
        public bool SaveView(BaseObject baseObject)
        {
            bool isOk = true;
            foreach (ViewHandler viewHandler in this)
            {
                if (!viewHandler.SaveView(baseObject)) {
                    isOk = false;
                }
            }
            return isOk;
        }
    }
}
