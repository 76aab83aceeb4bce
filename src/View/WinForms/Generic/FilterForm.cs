/*
 * A dialog that hosts a FilterControl for the detail filter type T. When it starts, it gives the
 * filter control a new T and then asks the filtered object type for an overview ActionListControl.
 * If one exists, the form widens and places it on the right, wired to the filter's values and
 * selection. Enter reruns the search, and other keys go to the filter control. Closing never asks
 * about saving.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Internationalization;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Controls.Generic.Base;
using Dradavex.View.Icons;

namespace Dradavex.View.WinForms.Generic
{
    /// <summary>
    /// T needs a parameterless constructor because InitializeForm creates one for each form.
    /// </summary>
    public class FilterForm<T> : FormBase where T : DetailFilterControlBase, new()
    {
        private IContainer components;
        private FilterControl ucFilterControl;
        private Label lblLine;
        private Button btnClose;

        public FilterForm() { InitializeComponent(); }

        protected override void InitializeForm()
        {
            this.Icon = IcoVault.Filter_16x16;

            // This must come before LoadActionControl, which reads the BaseObjectType that the
            // detail filter sets.
            ucFilterControl.InitializeDetailFilter(new T());
            LoadActionControl();
        }

        protected override void InitializeColors()
        {
        }

        protected override void InitializeTexts()
        {
            btnClose.Text = Translator.Get(ButtonText.Close);

            this.Text = Translator.Get(GenericFormText.Filter, this.ucFilterControl.BaseObjectType, CountType.Singular);
        }

        protected override void InitializeEvents()
        {
            btnClose.Click += (sender, e) =>
            {
                this.Close();
            };

            this.KeyDown += (sender, e) =>
            {
                // Enter reruns the search; every other key goes to the filter control.
                if (e.KeyCode == Keys.Enter)
                    this.ucFilterControl.RefreshSearch();
                else
                    ucFilterControl.ProcessKey(e);
            };

            HookConfig(typeof(T));
        }

        private void LoadActionControl()
        {
            // A throwaway instance of the filtered type supplies the action list; if the result is
            // null or not an ActionListControl, the form keeps its size.
            var actionListControl = ReflectionHelper.CreateInstance(ucFilterControl.BaseObjectType).GetActionListControl(Model.Enumerations.ScreenType.Overview) as ActionListControl;

            if (actionListControl == null) return;

            actionListControl.Width = 200;
            // The left edge comes from the form's width before widening, so the control lands at
            // the right once the form grows.
            actionListControl.Location = new System.Drawing.Point(this.Width - 16, 12);
            // The height stretches to the bottom of the close button; for example, a button at Y
            // 346 with height 25 gives 371 - 12 = 359.
            actionListControl.Height = btnClose.Location.Y + btnClose.Height - actionListControl.Location.Y;
            actionListControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;

            actionListControl.GetValue += ucFilterControl.GetValue;
            // The action list pulls the current selection and values from the filter control when
            // it needs them, and is notified of each selection change.
            actionListControl.GetBaseObjects += () => { return ucFilterControl.SelectedObjects; };
            ucFilterControl.ItemSelectedChanged += actionListControl.SelectionChanged;

            var originalAnchorFilterControl = ucFilterControl.Anchor;
            var originalAnchorLblLine = lblLine.Anchor;

            // Anchoring only to the left keeps these two controls from stretching while the form
            // widens. The original anchors are restored afterwards, so later resizing stretches
            // them again.
            ucFilterControl.Anchor = lblLine.Anchor = AnchorStyles.Left;
            this.Width += actionListControl.Width + 5;
            ucFilterControl.Anchor = originalAnchorFilterControl;
            lblLine.Anchor = originalAnchorLblLine;

            // Widening moved this right-anchored button right by width + 5. Pulling it back by the
            // action list width leaves it 5 pixels right of its old spot, for example X 573 → 778
            // → 578.
            btnClose.Location = new System.Drawing.Point(btnClose.Location.X - actionListControl.Width, btnClose.Location.Y);

            this.Controls.Add(actionListControl);
        }

        protected override string GetName()
        {
            return "FilterForm";
        }

        /// <summary>
        /// RefreshView is not in use.
        /// </summary>
        protected override bool RefreshView()
        {
            return true;
        }

        /// <summary>
        /// CloseView is not in use as it always closes without caring about saving changes etc.
        /// </summary>
        protected override bool CloseView()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ucFilterControl = new Dradavex.View.Controls.Generic.FilterControl();
            this.lblLine = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ucFilterControl
            // 
            this.ucFilterControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucFilterControl.BackColor = System.Drawing.Color.Transparent;
            this.ucFilterControl.Location = new System.Drawing.Point(12, 13);
            this.ucFilterControl.Name = "ucFilterControl";
            this.ucFilterControl.Size = new System.Drawing.Size(633, 305);
            this.ucFilterControl.TabIndex = 0;
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lblLine.Location = new System.Drawing.Point(6, 332);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(648, 1);
            this.lblLine.TabIndex = 2;
            this.lblLine.Text = "label1";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(573, 346);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 25);
            this.btnClose.TabIndex = 3;
            this.btnClose.TabStop = false;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // FilterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(658, 381);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.ucFilterControl);
            this.Name = "FilterForm";
            this.Text = "FilterForm";
            this.ResumeLayout(false);
        }
    }
}
