/*
 * Puts a drop-down list in place of the selector's child. Its entries come from the GetItems
 * handler and load only when the list first opens or an arrow key is pressed. Choosing an entry
 * stores it through the base RefreshViewSelection, and the list shows the item's short string.
 * Typed characters are swallowed. With MainAction.DropDown, both a transparent picture laid over
 * the list and entering the list open it.
 */
using System;
using Dradavex.Model.Objects;
using System.Windows.Forms;
using System.Drawing;
using Dradavex.Model.Attributes.Type;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Icons;
using Dradavex.View.Controls.Generic.Base;
using Dradavex.Model;

namespace Dradavex.View.Controls.Generic
{
	public class DropDownSelectObjectControl : SelectObjectControl
	{
		#region Events

		public event ReturnBaseObjectCollectionEventHandler GetItems;
		protected BaseObjectCollection OnGetItems()
		{
			if (GetItems != null)
				return GetItems();
			throw new NotImplementedException("Hook into GetItems event");
		}
		#endregion

		#region Variables
		/// <summary>
		/// Moves the eraser 17 pixels further left than the base places it.
		/// </summary>
		protected override Int32 EraserOffsetWidth
		{
			get { return 17; }
		}

		public DropDownEx Control
		{
			get { return (DropDownEx)_control; }
		}
		/// <summary>
		/// The last pointer position over the list. Enter reads it, and before any mouse move it is
		/// (0,0), so entering by keyboard opens the list.
		/// </summary>
		private Point _mouseLocation = Point.Empty;
		#endregion

		#region methods
		#region Initialize
		protected override Control CreateChildControl()
		{
			DropDownEx dd = new DropDownEx();
			dd.Dock = DockStyle.Fill;
			dd.TabIndex = 0;
			dd.SelectedIndexChanged += delegate
			{
				// Any entry that is not a BaseObject, or a cleared selection, leads to the empty
				// state.
				RefreshViewSelection(dd.SelectedItem as BaseObject);
			};
			dd.DropDown += delegate
			{
				bool wasEmpty = dd.Items.Count == 0;
				LoadDropDown();
				// Mono decides whether to open before this handler fills the list, so an empty list
				// opened by its arrow stayed shut; it is opened again once filled.
				if (wasEmpty && dd.Items.Count > 0)
					dd.BeginInvoke((MethodInvoker)delegate { dd.DroppedDown = true; });
			};
			dd.KeyPress += delegate(Object sender, KeyPressEventArgs e)
			{
				//Prevent keypress event on dropdownlist with text.
				e.Handled = true;
			};
			dd.KeyDown += new KeyEventHandler(DropDown_KeyDown);
			return dd;
		}

		/// <summary>
		/// On a closed list, Up and Down load the items, pick an end item when none is selected,
		/// and open the list. On an open list, Escape and Return close it. Other keys pass through.
		/// </summary>
		private void DropDown_KeyDown(Object sender, KeyEventArgs e)
		{
			DropDownEx dd = (DropDownEx)sender;
			if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
			{
				if (!dd.DroppedDown)
				{
					if (dd.Items.Count == 0)
						LoadDropDown();
					if (dd.SelectedIndex == -1 && dd.Items.Count > 0)
					{
						// With nothing selected, Down starts at the first item and Up at the last;
						// the key is used up so the list does not move on past it.
						if (e.KeyCode == Keys.Down)
							dd.SelectedIndex = 0;
						else if (e.KeyCode == Keys.Up)
							dd.SelectedIndex = dd.Items.Count - 1;
						e.Handled = true;
					}
					dd.Focus();
					dd.DroppedDown = true;
					return;
				}
			}
			else if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
			{
				if (dd.DroppedDown)
				{
					dd.DroppedDown = false;
					return;
				}
			}
			e.Handled = false;
		}

		protected override void InitializeChild()
		{
			if (MainAction == MainAction.DropDown)
			{
				Control.MouseMove += delegate(Object sender, MouseEventArgs e)
				{
					_mouseLocation = e.Location;
				};
				Control.Enter += delegate
				{
					// A 20-pixel strip at the right is left out. Example: on a list 200 wide,
					// entering with the pointer at X 180 to 199 does not force the list open.
					Rectangle area = new Rectangle(Control.Width - 20, 0, 20, Height);
					if (!area.Contains(_mouseLocation))
						Control.DroppedDown = true;
				};
			}
		}

		protected override void RefreshChildControl(BaseObject item)
		{
			Control.Text = item.ToShortString();
		}

		protected override void ClearChildControl()
		{
			Control.SelectedItem = null;
			Control.Text = "";
		}

		protected override Size GetMainActionPictureSize()
		{
			// Example: a child of 200×21 gives a 181×17 picture.
			return new Size(_control.Width - 19, _control.Height - 4);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Load dropdownlist with selection.
		/// </summary>
		/// <remarks>Is only loaded when necessary.</remarks>
		private void LoadDropDown()
		{
			// Loads once. Because an empty result leaves Count at 0, GetItems is asked again on
			// the next open.
			if (Control.Items.Count > 0)
				return;
			BaseObjectCollection oc = OnGetItems();
			// A sorted collection turns off the list's own sorting so the given order is kept.
			if (oc.IsSorted)
				Control.Sorted = false;
			Control.BeginUpdate();
			Control.Items.Clear();
			foreach (BaseObject item in oc)
				Control.Items.Add(item);
			Control.EndUpdate();
		}
		#endregion

		protected override PictureBox CreateMainActionImage(MainAction mainAction)
		{
			// Only DropDown is supported here. Any other action throws.
			switch (mainAction)
			{
				case MainAction.DropDown:
					return ImageHelper.CreatePictureBox(JpgVault.EmptyPixel, new Point(1, 2), GetMainActionPictureSize(), delegate
					{
						Control.DroppedDown = true;
					});
				default:
					throw new NotImplementedException("CreateMainActionImage. Invalid MainAction: " + mainAction);
			}

		}
		#endregion
	}
}
