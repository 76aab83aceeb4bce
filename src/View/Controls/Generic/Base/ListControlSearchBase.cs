/*
 * Adds a search box above the inherited item list and filters rows by the typed text. Each search
 * re-runs ShowData for the current selection and selects the first row if none stayed selected.
 * Keyboard focus moves between the box and the list in both directions through the two controls'
 * focus events. IsItemShown keeps a row only when every space-separated search word occurs in the
 * lowercased text of its displayed columns.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Generic.Base;

namespace Dradavex.View.Controls.Generic.Base
{
    public class ListControlSearchBase : ListControlBase
    {
        protected SearchControl ucSearch;

        private IContainer components = null;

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
            this.ucSearch = new Dradavex.View.Controls.Custom.SearchControl();
            this.pnlTop.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Size = new System.Drawing.Size(297, 113);
            // 
            // pnlRight
            // 
            this.pnlRight.Location = new System.Drawing.Point(228, 26);
            this.pnlRight.Size = new System.Drawing.Size(69, 113);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.ucSearch);
            this.pnlTop.Size = new System.Drawing.Size(297, 26);
            // 
            // pnlContent
            // 
            this.pnlContent.Location = new System.Drawing.Point(0, 26);
            this.pnlContent.Size = new System.Drawing.Size(297, 113);
            // 
            // ucSearch
            // 
            this.ucSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSearch.Location = new System.Drawing.Point(0, 0);
            this.ucSearch.Name = "ucSearch";
            this.ucSearch.SearchOnTimer = true;
            this.ucSearch.Size = new System.Drawing.Size(254, 20);
            this.ucSearch.TabIndex = 2;
            this.ucSearch.WaitIntervalOnType = 250;
            // 
            // ListControlSearchBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ListControlSearchBase";
            this.pnlTop.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public ListControlSearchBase()
            : base()
        {
            InitializeComponent();
            // Re-runs the list fill, which calls IsItemShown for each object.
            ucSearch.Search += (s, e) =>
            {
                ShowData(SelectedObject);

                //select first item because otherwise none is selected after search
                if (SelectedObject == null)
                    if (lvItems.Items.Count > 0)
                    {
                        lvItems.Items[0].Selected = true;
                    }
            };
            // Moving into the list always leaves exactly one focused, visible row when the list
            // has items.
            ucSearch.FocusNextControl += () =>
            {
                lvItems.Focus();
                if (lvItems.Items.Count > 0)
                {
                    if (lvItems.SelectedItems.Count == 0)
                    {
                        lvItems.Items[0].Selected = true;
                    }
                    lvItems.SelectedItems[0].EnsureVisible();
                    lvItems.SelectedItems[0].Focused = true;
                }
            };

            lvItems.FocusPreviousControl += () =>
            {
                ucSearch.Focus();
            };
        }

        #region ListControlBase overrides

        /// <summary>
        /// For the search "ab 12", both "ab" and "12" must each appear somewhere in the row's
        /// joined column values. Empty search text splits into one empty word, and every row
        /// contains the empty string, so all rows show.
        /// </summary>
        protected override bool IsItemShown(BaseObject item)
        {
            var fiList = lvItems.GetColumnFieldInfos();

            //split the parts by space and check that parts are row values
            string[] parts = ucSearch.SearchText.ToLowerInvariant().Split(' ');

            //check if all parts are in one row
            //make one string of all row values
            var sb = new StringBuilder();
            foreach (var fi in fiList)
            {
                var s = GetStringValue(fi, item);
                sb.AppendFormat("{0} ", s);
            }

            string haystack = sb.ToString().ToLowerInvariant();

            foreach (string part in parts)
            {
                if (!haystack.Contains(part))
                    return false;
            }

            return true;
        }
        #endregion
    }
}
