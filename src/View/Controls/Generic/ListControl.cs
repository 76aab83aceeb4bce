/*
 * Extends the searchable list base with an action panel docked in its right-hand panel. After each
 * selection change and each data load it reports the list's state to that panel, and it builds the
 * list's context menu from the panel's actions. The panel is exposed so forms can add their own
 * actions.
 */
using System;
using System.Windows.Forms;
using Dradavex.View.Controls.Generic.Actions;
using Dradavex.View.Controls.Generic.Base;

namespace Dradavex.View.Controls.Generic
{
  public class ListControl : ListControlSearchBase
  {
    #region Privates, protected

    #region Controls

    public Actions.ActionControl ActionControl
    {
      get { return ucActions; }
    }

    #endregion

    #region Events

    protected override void SelectionChanged()
    {
      // Sends the number of selected rows, not a flag, on each selection change.
      ucActions.IsObjectSelected(lvItems.SelectedItems.Count);
    }

    protected override void LoadDataAfter()
    {
      // Reports whether loading left at least one row.
      ucActions.IsDataAvailable(lvItems.Items.Count > 0);
    }

    #endregion

    #endregion

    #region ListControlBase

    protected override MenuItem[] GetListBoxContextMenu()
    {
      return ucActions.GetListActionContextMenu();
    }

    #endregion

    protected override string GetName()
    {
        return "ListControl";
    }

    #region Designer generated Code

    private System.ComponentModel.IContainer components = null;
    #region Controls

    public ListControl()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private Dradavex.View.Controls.Generic.Actions.ActionControl ucActions;

    #endregion

    private void InitializeComponent()
    {
      this.ucActions = new Dradavex.View.Controls.Generic.Actions.ActionControl();
      this.pnlRight.SuspendLayout();
      this.pnlTop.SuspendLayout();
      this.pnlContent.SuspendLayout();
      this.SuspendLayout();
      // 
      // ucSearch
      // 
      this.ucSearch.Size = new System.Drawing.Size(368, 20);
      // 
      // lvItems
      // 
      this.lvItems.Size = new System.Drawing.Size(343, 149);
      // 
      // pnlRight
      // 
      this.pnlRight.Controls.Add(this.ucActions);
      this.pnlRight.Location = new System.Drawing.Point(343, 26);
      this.pnlRight.Size = new System.Drawing.Size(85, 149);
      // 
      // pnlTop
      // 
      this.pnlTop.Size = new System.Drawing.Size(428, 26);
      // 
      // pnlContent
      // 
      this.pnlContent.Size = new System.Drawing.Size(343, 149);
      // 
      // ucActions
      // 
      this.ucActions.BackColor = System.Drawing.Color.Transparent;
      this.ucActions.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ucActions.Location = new System.Drawing.Point(0, 0);
      this.ucActions.Name = "ucActions";
      this.ucActions.Size = new System.Drawing.Size(85, 149);
      this.ucActions.TabIndex = 6;
      this.ucActions.TabStop = false;
      // 
      // ListControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Name = "ListControl";
      this.Size = new System.Drawing.Size(428, 175);
      this.pnlRight.ResumeLayout(false);
      this.pnlTop.ResumeLayout(false);
      this.pnlContent.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

  }
}
