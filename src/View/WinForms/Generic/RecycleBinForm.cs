/*
 * Shows the deleted items of one type in a recycle-bin list and offers View and Revert actions on
 * them. The virtual GetItems, ShowItem and RevertItem do nothing or return null here, so derived
 * forms supply the data and behaviour, while this form wires them to actions, keys and the list.
 * Reverting goes through every selected item, warns about each failure, then reloads the list
 * through GetItems.
 */
using System;
using System.Windows.Forms;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Generic.Actions.Objects;
using Dradavex.View.Icons;
using Dradavex.View.WinForms.Objects;
using Action = Dradavex.View.Controls.Generic.Actions.Objects.Action;

namespace Dradavex.View.WinForms.Generic
{
  public class RecycleBinForm : FormBase
  {
    #region Constructors, Destructors

    // Required by VisualStudio Form Editor
    public RecycleBinForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The type is kept for the window title, the config hook and GetName; this() runs the designer
    /// layout first.
    /// </summary>
    public RecycleBinForm(Type type) : this()
    {
      _type = type;
    }

    #endregion

    #region Methods

    protected virtual BaseObjectCollection GetItems()
    {
      return null;
    }

    protected virtual void ShowItem(BaseObject item)
    {
    }

    protected virtual ResultStatus RevertItem(BaseObject item)
    {
      // A null result counts as success, because the revert loop only warns when a result exists
      // and has failed.
      return null;
    }

    #endregion

    #region Privates, Protected

    protected readonly Type _type = null;

    private void ShowItem()
    {
      ShowItem(ucItems.SelectedObject);
    }

    private void RevertItemAndReloadView()
    {
      for (int i = ucItems.SelectedObjects.Count - 1; i >= 0; i--)
      {
        ResultStatus result = RevertItem(ucItems.SelectedObjects[i]);
        if (result != null && result.HasFailed)
          MessageBox.Show(this, result.GetMessage(), Translator.Get(ValidationText.ValidationFailed),
                          MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      // Reloads once after all reverts and selects nothing, so reverted items leave the list only
      // if GetItems no longer returns them.
      RefreshView();
    }

    #endregion

    #region FormBase

    protected override void InitializeForm()
    {
      Icon = IcoVault.RecycleBin_16x16;
    }

    protected override void InitializeEvents()
    {
      // Setup actions
      ActionGroup recycleActions = new ActionGroup();
      // View needs exactly one selected item and uses F2; Revert, below, works on any selection
      // and uses F3.
      recycleActions.Actions.Add(new Action(Translator.Get(ButtonText.View),
                                            PngVault.View_16x16, ShowItem,
                                            DependencyState.SingleObjectSelected, ActionType.Default,
                                            new HotKey(Keys.F2)));
      recycleActions.Actions.Add(new Action(Translator.Get(ButtonText.Revert),
                                            PngVault.Revert_16x16, RevertItemAndReloadView,
                                            DependencyState.ObjectSelected, ActionType.Default, new HotKey(Keys.F3)));
      ucItems.ActionControl.AddActions(recycleActions);

      // Setup event handlers for the controls
      ucItems.ItemSelected += new EmptyEventHandler(ShowItem);
      btnClose.Click += delegate { Close(); };

      HookConfig(_type);
    }

    protected override void InitializeTexts()
    {
      btnClose.Text = Translator.Get(ButtonText.Close);
      Text = Translator.Get(GenericFormText.RecycleBin, _type, CountType.Plural);
    }

    protected override void InitializeColors()
    {
      _backGradient = Gradient.CreateGradient(Gradient.GradientType.RecycleBin);
    }

    protected override bool RefreshView()
    {
      return RefreshView(null);
    }

    private bool RefreshView(BaseObject selectedItem)
    {
      ucItems.LoadData(_type, GetItems(), selectedItem);
      return true;
    }

    protected override bool CloseView()
    {
      return true;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      // Enter opens the selected item; every other key goes to the action panel so the F2 and F3
      // hotkeys can fire.
      switch (e.KeyCode)
      {
        case Keys.Enter:
          ShowItem();
          break;
        default:
          ucItems.ActionControl.ProcessKey(e);
          break;
      }
    }

    protected override string GetName()
      {
          // Includes the type name so each listed type gets its own name; for example, a type
          // named Customer gives RecycleBinForm.Customer.
          return String.Format("RecycleBinForm.{0}", _type.Name);
      }

    #endregion

    #region Designer generated Code

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components;
    private Button btnClose;
    private Dradavex.View.Controls.Generic.RecycleBinControl ucItems;
    private Label lblLine;

    private void InitializeComponent()
    {
      this.btnClose = new System.Windows.Forms.Button();
      this.ucItems = new Dradavex.View.Controls.Generic.RecycleBinControl();
      this.lblLine = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // btnClose
      // 
      this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnClose.Location = new System.Drawing.Point(472, 269);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(75, 25);
      this.btnClose.TabIndex = 1;
      this.btnClose.TabStop = false;
      this.btnClose.Text = "Close";
      this.btnClose.UseVisualStyleBackColor = true;
      // 
      // ucItems
      // 
      this.ucItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ucItems.BackColor = System.Drawing.Color.Transparent;
      this.ucItems.Location = new System.Drawing.Point(12, 13);
      this.ucItems.Name = "ucItems";
      this.ucItems.Size = new System.Drawing.Size(533, 229);
      this.ucItems.TabIndex = 0;
      // 
      // lblLine
      // 
      this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
      this.lblLine.Location = new System.Drawing.Point(6, 255);
      this.lblLine.Name = "lblLine";
      this.lblLine.Size = new System.Drawing.Size(547, 1);
      this.lblLine.TabIndex = 103;
      this.lblLine.Text = "label1";
      // 
      // RecycleBinForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.ClientSize = new System.Drawing.Size(557, 305);
      this.Controls.Add(this.lblLine);
      this.Controls.Add(this.ucItems);
      this.Controls.Add(this.btnClose);
      this.Name = "RecycleBinForm";
      this.Text = "GenericListRecycleForm";
      this.ResumeLayout(false);

    }

    #endregion
  }
}
