/*
 * Shows a fixed-size dialog listing the given actions. Each entry is a copy of the caller's
 * ActionData whose click handler wraps the original. The wrapper marks the dialog OK and closes it
 * before running the caller's action, so that action runs with the dialog already closed. Escape
 * closes the dialog without running any action.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Custom.Objects;
using Dradavex.View.Icons;

namespace Dradavex.View.WinForms
{
    /// <summary>
    /// A small dialog offering a choice between actions. Clicking one closes the dialog first and
    /// then runs that action alone.
    /// </summary>
    public class ActionForm : FormBase
    {
        private readonly ActionListControl ucActions;

        public ActionForm(List<ActionData> actions)
        {
            ucActions = new ActionListControl { Dock = DockStyle.Fill, Width = 260 };
            foreach (var action in actions)
            {
                // Copy of the loop variable, so each wrapper calls its own action even where
                // foreach shares one variable across iterations.
                var chosen = action;
                ucActions.AddAction(new ActionData
                {
                    HeaderText = chosen.HeaderText,
                    InfoText = chosen.InfoText,
                    ClickAction = () =>
                    {
                        // DialogResult is set before Close so the caller sees OK. An entry whose
                        // ClickAction is null still closes with OK.
                        DialogResult = DialogResult.OK;
                        Close();
                        if (chosen.ClickAction != null)
                            chosen.ClickAction();
                    }
                });
            }
            Controls.Add(ucActions);

            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The height is 30 pixels of margin plus 50 per action: three actions give a 270 x 180
            // client area.
            ClientSize = new System.Drawing.Size(270, 30 + 50 * actions.Count);
        }

        protected override void InitializeForm()
        {
            Icon = IcoVault.SelectionList_16x16;
        }

        protected override void InitializeEvents()
        {
            KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }
    }
}
