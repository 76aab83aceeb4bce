using System.Collections.Generic;
using Dradavex.View.Core.Interfaces;
using Dradavex.Model.Attributes.Value;
using Dradavex.View.Handlers.ViewHandlers.Helper;
using Dradavex.View.UIGenericWinforms;
using Dradavex.Model.Metadata;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.Common.Reflection;
using Dradavex.Common.Exceptions;
using Dradavex.Model.Attributes.Type;

namespace Dradavex.View.Handlers.ViewHandlers
{
    /// <summary>
    /// Collection of ViewHandlers
    /// </summary>
    public class ViewHandlerCollection : List<ViewHandler>
    {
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
