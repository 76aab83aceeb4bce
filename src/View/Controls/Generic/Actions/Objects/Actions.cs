/*
 * Describes an action as fixed data: its text, image, delegate to run, dependency state, type and
 * hot key. A plain list type collects these actions.
 */
using System;
using System.Collections.Generic;
using Dradavex.Model;
using System.Windows.Forms;
using System.Drawing;

namespace Dradavex.View.Controls.Generic.Actions.Objects
{
    /// <summary>
    /// Every field is readonly and set only in the constructor, so an Action never changes after it
    /// is built.
    /// </summary>
    public class Action
    {
        readonly string _text;
        readonly EmptyEventHandler _method;
        readonly DependencyState _state;
        readonly ActionType _actionType;
        readonly HotKey _hotKey;
        readonly Image _image;

        public ActionType ActionType { get { return _actionType; } }
		public DependencyState State { get { return _state; } }
		public string Text { get { return _text; } }
		public EmptyEventHandler Method { get { return _method; } }
        public HotKey HotKey { get { return _hotKey; } }
        public Image Image { get { return _image; } }

        public Action(string text, Image image, EmptyEventHandler method, DependencyState state, ActionType actionType, HotKey hotkey)
        {
            _image = image;
            _actionType = actionType;
		    _state = state;
		    _text = text;
		    _method = method;
            _hotKey = hotkey;
	    }
    }

    /// <summary> 
    /// List of action-methods. Typecasting this list to a BindingList&lt;Action&gt; leads
    /// to possible problems with List.Contains method. 
    /// </summary>
    public class Actions : List<Action>
    {
    }
}
