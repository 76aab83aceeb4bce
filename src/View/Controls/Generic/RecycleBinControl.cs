/*
 * A searchable list control, built on ListControlSearchBase, with an ActionControl docked in its
 * right panel. The base class's hooks are forwarded to that action control: how many rows are
 * selected, whether loading produced any rows, and which context menu the list shows.
 */
using Dradavex.Internationalization;
using Dradavex.View.Controls.Generic.Base;

namespace Dradavex.View.Controls.Generic
{
    /// <summary>
    /// Summary description for RecycleBinControl.
    /// </summary>
    public class RecycleBinControl : ListControlSearchBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Dradavex.View.Controls.Generic.Actions.ActionControl ucActions;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucActions = new Dradavex.View.Controls.Generic.Actions.ActionControl();
            this.pnlRight.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Size = new System.Drawing.Size(228, 113);
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.ucActions);
            // 
            // pnlContent
            // 
            this.pnlContent.Size = new System.Drawing.Size(228, 113);
            // 
            // ucActions
            // 
            this.ucActions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucActions.Location = new System.Drawing.Point(0, 0);
            this.ucActions.Name = "ucActions";
            this.ucActions.Size = new System.Drawing.Size(69, 113);
            this.ucActions.TabIndex = 0;
            // 
            // RecycleBinControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RecycleBinControl";
            this.pnlRight.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Gives callers the embedded action control so they can work with its actions.
        /// </summary>
        public Dradavex.View.Controls.Generic.Actions.ActionControl ActionControl { get { return this.ucActions; } }

        public RecycleBinControl()
        {
            InitializeComponent();
        }

        protected override void SelectionChanged()
        {
            // Passes the number of selected rows, not just whether any are selected.
            this.ucActions.IsObjectSelected(this.lvItems.SelectedItems.Count);
        }

        protected override void LoadDataAfter()
        {
            // Runs after the base loads data and reports whether the list has any rows.
            this.ucActions.IsDataAvailable(lvItems.Items.Count > 0);
        }

        protected override System.Windows.Forms.MenuItem[] GetListBoxContextMenu()
        {
            // The list's context menu is the one the action control builds.
            return this.ucActions.GetListActionContextMenu();
        }

        protected override string GetName() { return "RecycleBinControl"; }
    }
}
