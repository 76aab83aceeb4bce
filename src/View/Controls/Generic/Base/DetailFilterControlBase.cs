using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Objects;

namespace Dradavex.View.Controls.Generic.Base
{
    /// <summary>
    /// Base class for a detailfilter-control. A detailfilter is a control 
    /// that allows users to search objects by date-range, category or attribute
    /// </summary>
    /// <seealso cref="Dradavex.View.Controls.UserControlBase" />
    public partial class DetailFilterControlBase : UserControlBase
    {
        #region Fields

        public delegate List<BaseObject> BaseObjectListEventHandler();
        
        protected FilterControl _parent;
        private Dradavex.Model.BaseObjectsEventHandler RefreshResultsEvent;
        private DetailFilterControlBase.BaseObjectListEventHandler GetResultsAsOnUIEvent;
        private BaseObjectCollection _resultItems = null;
        private bool _hasSearched = false;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Is raised when results need to be fetched.
        /// </summary>
        public event BaseObjectsEventHandler RefreshResults
        {
            // Synchronized locks on this instance, so subscribing and unsubscribing from different
            // threads cannot lose a handler.
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.RefreshResultsEvent += value;
            }
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.RefreshResultsEvent -= value;
            }
        }

        /// <summary>
        /// Method that raises the RefreshResults
        /// </summary>
        protected void OnRefreshResults()
        {
            // Set before the subscriber check, so RefreshView repeats the search later even if
            // nobody was listening at the first call.
            _hasSearched = true;

            // GetResults only runs when someone listens; otherwise the cached results are cleared
            // to null rather than left stale.
            if (this.RefreshResultsEvent != null)
            {
                _resultItems = GetResults();
                this.RefreshResultsEvent(_resultItems);
            }
            else
                _resultItems = null;
        }

        /// <summary>
        /// Is raised to get results as they are now (specially in dropdowns).
        /// </summary>
        public event DetailFilterControlBase.BaseObjectListEventHandler GetResultsAsOnUI
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.GetResultsAsOnUIEvent += value;
            }
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.GetResultsAsOnUIEvent -= value;
            }
        }

        /// <summary>
        /// With no subscriber this returns a new empty list instead of null.
        /// </summary>
        protected List<BaseObject> OnGetResultsAsOnUI()
        {
            if (this.GetResultsAsOnUIEvent != null)
                return this.GetResultsAsOnUIEvent();
            else
                return new List<BaseObject>();
        }
        #endregion

        #region Properties

        public List<BaseObject> SelectedItems { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// SelectedItems is set before InitializeComponent, so it is non-null from construction
        /// until a caller assigns null.
        /// </summary>
        public DetailFilterControlBase()
        {
            SelectedItems = new List<BaseObject>();
            InitializeComponent();
            // Mono draws a link label's right-aligned text past the right of its box, so the Find
            // link was invisible; a box sized to the text and docked right shows it at the right.
            llblFilter.AutoSize = true;
            llblFilter.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Initializes the control.
        /// </summary>
        protected override void InitializeControl()
        {
        }

        /// <summary>
        /// Initializes the events.
        /// </summary>
        protected override void InitializeEvents()
        {
            // Clicking the link does the same as Search and marks the control as having searched.
            llblFilter.Click += (sender, e) =>
            {
                // this event is just here to do things when certain events hapen
                // For now we only need to inform whoever if interested in the REFRESHRESULTS event

                OnRefreshResults();
            };
        }

        /// <summary>
        /// Initializes the texts.
        /// </summary>
        protected override void InitializeTexts()
        {
            // Context to get the texts for this control 
            _controlText = ControlText.DetailFilter;

            // Set up texts here
            llblFilter.Text = GetText("Find");
        }

        /// <summary>
        /// What kind of objects have to be filtered. This property has to be overriden when using the control!
        /// </summary>
        public virtual Type BaseObjectType
        {
            // Derived controls must override this; the base getter always throws.
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Derived controls must override this before a search can run with a RefreshResults
        /// subscriber, or the click throws.
        /// </summary>
        protected virtual BaseObjectCollection GetResults()
        {
            throw new NotImplementedException();
        }

        public virtual void ItemAdd()
        {
            throw new NotImplementedException();
        }

        public virtual void ItemEdit(BaseObject item)
        {
            throw new NotImplementedException();
        }

        public virtual void ItemDelete(BaseObject item)
        {
            throw new NotImplementedException();
        }

        public void Search()
        {
            OnRefreshResults();
        }

        /// <summary>
        /// Does nothing until Search or the link has run once, so an untouched filter never loads
        /// results on its own.
        /// </summary>
        public void RefreshView()
        {
            if (_hasSearched == true)
                OnRefreshResults();
        }

        /// <summary>
        /// The base answers null for every key; derived controls supply their own values.
        /// </summary>
        public virtual object GetValue(String key)
        {
            return null;
        }

        public void SetParent(FilterControl filterControl)
        {
            _parent = filterControl;
        }
        #endregion
    }
}
