/*
 * Hosts a child control, supplied by a subclass, that displays one selected object kept in the
 * child's Tag, with a search image and an optional eraser image beside it. Selecting, creating and
 * showing objects are handed to event handlers that receive the hosting form. The select and
 * create handlers return the chosen object, or null to keep the current one. In this code every
 * change of value goes through RefreshViewSelection, which switches the images, context menus and
 * child display between the empty and filled states. InitializeChild runs only on the first
 * RefreshView call, and only user actions raise SelectionChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Dradavex.View.Icons;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.Model.Attributes.Type;
using Dradavex.Internationalization;

namespace Dradavex.View.Controls.Generic.Base
{
	public class SelectObjectControl : Control
	{
		#region Events

		/// <summary>
		/// F2 and the search image depend on this handler, which returns the chosen object or null.
		/// </summary>
		public event ReturnBaseObjectFormEventHandler SelectItem;
		/// <summary>
		/// Throws instead of returning null when nothing is subscribed, so a missing handler shows
		/// up on first use.
		/// </summary>
		protected BaseObject OnSelectItem()
		{
			if (SelectItem != null)
				return SelectItem(FindForm());
			throw new NotImplementedException("Hook into SelectItem event");
		}

		public event BaseObjectFormEventHandler ShowItem;
		/// <summary>
		/// AfterShowItem fires only after a ShowItem handler has run; with no handler this throws.
		/// </summary>
		protected void OnShowItem(BaseObject item)
		{
			if (ShowItem != null)
			{
				ShowItem(FindForm(), item);
				OnAfterShowItem();
			}
			else
				throw new NotImplementedException("Hook into ShowItem event");
		}

		public event EmptyEventHandler AfterShowItem;
		private void OnAfterShowItem()
		{
			if (AfterShowItem != null)
				AfterShowItem();
		}

		/// <summary>
		/// Subscribing here makes IsAllowToAdd true, which adds the "New" menu entry and lets
		/// RefreshViewSelection build a main action image even when MainAction is None.
		/// </summary>
		public event ReturnBaseObjectFormEventHandler CreateItem;
		protected BaseObject OnCreateItem()
		{
			if (CreateItem != null)
				return CreateItem(FindForm());
			throw new NotImplementedException("Hook into CreateItem event");
		}

		/// <summary>
		/// Raised by keys, the eraser, menus and forms, but not by RefreshView or ClearView, so
		/// values set in code are not echoed back.
		/// </summary>
		public event EmptyEventHandler SelectionChanged;
		protected void OnSelectionChanged()
		{
			if (SelectionChanged != null)
				SelectionChanged();
		}
		#endregion

		#region Variables
		private const Int32 SpaceBetweenControlAndSelectionImage = 3;
		private Boolean _hideEraserImage = false;

		private PictureBox _mainActionImage;
		private PictureBox _deleteValueImage;

		private MainAction _mainAction = MainAction.None;

		private readonly PictureBox _imgSelect = new PictureBox();
		protected Control _control;

		/// <summary>
		/// Makes InitializeChild run only once, on the first RefreshView call.
		/// </summary>
		private Boolean _isChildInitialized = false;
		#endregion

		#region Properties
		/// <summary>
		/// Extra room on the right that InitializeDeleteValueImage keeps clear before placing the
		/// eraser.
		/// </summary>
		protected virtual Int32 EraserOffsetWidth
		{
			get { return 0; }
		}

		/// <summary>
		/// Null means empty. The value is whatever RefreshViewSelection last stored in the child's
		/// Tag.
		/// </summary>
		public BaseObject SelectedItem
		{
			get { return (BaseObject)_control.Tag; }
		}

		private Boolean IsAllowToAdd
		{
			get { return this.CreateItem != null; }
		}

		public MainAction MainAction
		{
			get { return _mainAction; }
			set { _mainAction = value; }
		}

		public Boolean HideEraser
		{
			get { return _hideEraserImage; }
			set { _hideEraserImage = value; }
		}
		#endregion

		#region Constructor
		public SelectObjectControl()
			: base()
		{
			InitializeControl();
		}

		#region Initialize
		/// <summary>
		/// The virtual CreateChildControl runs here, before any subclass constructor body, so
		/// overrides can rely only on field initializers.
		/// </summary>
		private void InitializeControl()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.Size = new Size(269, 20);
			TabStop = false;
			BackColor = Color.Transparent;

			_control = CreateChildControl();
			InitializeSelectButton();
			// The control is two pixels taller than the child's own height.
			Height = _control.Height + 2;

			_control.BackColor = System.Drawing.Color.White;
			_control.Dock = DockStyle.Fill;
			this.Controls.Add(_control);
			// Docking lays out children from back to front, so bringing the Fill child to the
			// front makes it take only the width left over by the right-docked images and spacers.
			_control.BringToFront();
			_control.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				switch (e.KeyCode)
				{
					case Keys.Delete:
					case Keys.Back:
						// Clearing by key raises SelectionChanged, as the eraser image and the menu do.
						RefreshViewSelection(null);
						OnSelectionChanged();
						break;
					case Keys.F2:
						SelectItemThruSelectionForm();
						break;
					case Keys.F3:
						ShowDetailsForSelectedItem();
						break;
				}
			};
			// Underlining signals that the selected text can be clicked to open its details.
			_control.MouseEnter += delegate
			{
				if (SelectedItem != null)
					_control.Font = new Font(_control.Font, FontStyle.Underline);
			};
			// Only the area over the text counts as clickable, so the hand cursor and underline
			// turn off beyond it.
			_control.MouseMove += delegate(object sender, MouseEventArgs e)
			{
				if (SelectedItem != null && IsClickable(e.Location))
				{
					Cursor = Cursors.Hand;
					_control.Font = new Font(_control.Font, FontStyle.Underline);
				}
				else
				{
					Cursor = Cursors.Default;
					_control.Font = new Font(_control.Font, FontStyle.Regular);
				}
			};
			_control.MouseLeave += delegate
			{
				if (SelectedItem != null)
				{
					_control.Font = new Font(_control.Font, FontStyle.Regular);
					Cursor = Cursors.Default;
				}
			};
			// A left click on the text does the same as F3.
			_control.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left && IsClickable(e.Location))
					ShowDetailsForSelectedItem();
			};
		}

		/// <summary>
		/// The spacer, the image and the spacer are all docked right, so the search image sits
		/// between two gaps of SpaceBetweenControlAndSelectionImage pixels.
		/// </summary>
		private void InitializeSelectButton()
		{
			_imgSelect.Image = PngVault.Search_16x16;
			_imgSelect.Dock = DockStyle.Right;
			_imgSelect.Size = _imgSelect.Image.Size;
			_imgSelect.TabIndex = 1;
			_imgSelect.Cursor = Cursors.Hand;
			_imgSelect.SizeMode = PictureBoxSizeMode.CenterImage;
			_imgSelect.Click += new EventHandler(delegate { SelectItemThruSelectionForm(); });
			_imgSelect.TabStop = false;

			this.Controls.Add(new Panel() { Size = new Size(SpaceBetweenControlAndSelectionImage, 20), Dock = DockStyle.Right });
			this.Controls.Add(_imgSelect);
			this.Controls.Add(new Panel() { Size = new Size(SpaceBetweenControlAndSelectionImage, 20), Dock = DockStyle.Right });
		}

		/// <summary>
		/// Example: at width 269 with EraserOffsetWidth 0, and assuming both images are 16 pixels
		/// wide, left = 269 - 0 - 16 - 6 - 16 - 4 = 227. The right anchor keeps that distance on
		/// resize.
		/// </summary>
		private void InitializeDeleteValueImage()
		{
			//Magic number 6=padding 
			Int32 left = this.Width - EraserOffsetWidth - _imgSelect.Width - SpaceBetweenControlAndSelectionImage * 2 - PngVault.Eraser_Small.Width - 4;
			_deleteValueImage = ImageHelper.CreatePictureBox(PngVault.Eraser_Small, new Point(left, 4), delegate { RefreshViewSelection(null); OnSelectionChanged(); });
			_deleteValueImage.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			this.Controls.Add(_deleteValueImage);
		}

		/// <summary>
		/// For Create, the subclass supplies only the size. For other actions the subclass builds
		/// the image and may return null, in which case nothing is added.
		/// </summary>
		private void InitializeMainActionImage()
		{
			switch (_mainAction)
			{
				case MainAction.Create:
					_mainActionImage = ImageHelper.CreatePictureBox(PngVault.Plus_15x15, new Point(1, 2), GetMainActionPictureSize(), delegate { this.SelectItemThruCreateForm(); });
					break;
				default:
					_mainActionImage = CreateMainActionImage(_mainAction);
					break;
			}
			if (_mainActionImage != null)
				this.Controls.Add(_mainActionImage);
		}

		/// <summary>
		/// The base versions throw, so a subclass must override the child hooks. It needs the two
		/// image hooks only when a main action image is built.
		/// </summary>
		protected virtual Control CreateChildControl()
		{
			throw new NotImplementedException();
		}

		protected virtual void RefreshChildControl(BaseObject item)
		{
			throw new NotImplementedException();
		}

		protected virtual void ClearChildControl()
		{
			throw new NotImplementedException();
		}

		protected virtual Size GetMainActionPictureSize()
		{
			throw new NotImplementedException();
		}

		protected virtual PictureBox CreateMainActionImage(MainAction mainAction)
		{
			throw new NotImplementedException();
		}

		protected virtual void InitializeChild()
		{
		}
		#endregion

		/// <summary>
		/// The eraser is placed here instead of in the constructor so that a HideEraser value set
		/// after construction still takes effect and the final Width is used for its position.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			if (!_hideEraserImage)
				InitializeDeleteValueImage();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Example: text measuring 40 pixels wide makes X from 0 to 41 clickable.
		/// </summary>
		private Boolean IsClickable(Point location)
		{
			SizeF size = TextRenderer.MeasureText(_control.Text, _control.Font);
			return location.X < size.Width + 2;
		}
		#endregion

		#region Public
		public void RefreshView(BaseObject item)
		{
			if (!_isChildInitialized)
			{
				InitializeChild();
				_isChildInitialized = true;
			}
			RefreshViewSelection(item);
		}

		/// <summary>
		/// The main action image is built lazily, at the first refresh where MainAction is set or a
		/// create handler exists.
		/// </summary>
		protected void RefreshViewSelection(BaseObject item)
		{
			if (_mainActionImage == null && (_mainAction != MainAction.None || IsAllowToAdd))
				InitializeMainActionImage();
			if (item != null)
			{
				if (_mainActionImage != null)
				{
					_mainActionImage.Hide();
					_mainActionImage.ContextMenuStrip = null;
				}
				// The item is stored before RefreshChildControl so the hook can already read
				// SelectedItem.
				_control.Tag = item;
				RefreshChildControl(item);
				if (_deleteValueImage != null)
				{
					_deleteValueImage.Show();
					_deleteValueImage.BringToFront();
				}
				// A filled value gets Detail and Clear entries. The empty state below gives the
				// main action image only the New entry and drops the child's menu.
				_control.ContextMenuStrip = CreateContextMenu(false, true, true);
			}
			else
			{
				if (_deleteValueImage != null)
					_deleteValueImage.Hide();
				if (_mainActionImage != null)
				{
					_mainActionImage.ContextMenuStrip = CreateContextMenu(true, false, false);
					_mainActionImage.Show();
					_mainActionImage.BringToFront();
				}
				_control.Tag = null;
				ClearChildControl();
				_control.ContextMenuStrip = null;
			}
		}

		/// <summary>
		/// A new strip is built on each call. The New entry also needs a CreateItem handler.
		/// </summary>
		private ContextMenuStrip CreateContextMenu(Boolean addNew, Boolean addDetail, Boolean addClear)
		{
			ContextMenuStrip cmts = new ContextMenuStrip();

			if (addNew && IsAllowToAdd)
			{
				ToolStripMenuItem create = new ToolStripMenuItem(Translator.Get(ControlText.SelectObject, "New"));
				create.Click += delegate(Object sender, EventArgs e) { this.SelectItemThruCreateForm(); };
				cmts.Items.Add(create);
			}
			if (addDetail)
			{
				ToolStripMenuItem details = new ToolStripMenuItem(Translator.Get(ControlText.SelectObject, "Detail"));
				details.Click += delegate(Object sender, EventArgs e) { this.ShowDetailsForSelectedItem(); };
				cmts.Items.Add(details);
			}
			if (addClear)
			{
				ToolStripMenuItem clear = new ToolStripMenuItem(Translator.Get(ControlText.SelectObject, "Clear"));
				clear.Click += delegate(Object sender, EventArgs e) { this.RefreshViewSelection(null); this.OnSelectionChanged(); };
				cmts.Items.Add(clear);
			}
			return cmts;
		}

		private void SelectItemThruCreateForm()
		{
			// A cancelled form gives null and keeps the current value.
			BaseObject item = OnCreateItem();
			if (item == null)
				return;
			RefreshViewSelection(item);
			OnSelectionChanged();
		}

		private void SelectItemThruSelectionForm()
		{
			BaseObject item = OnSelectItem();
			if (item == null)
				return;
			RefreshViewSelection(item);
			OnSelectionChanged();
		}

		/// <summary>
		/// Redisplays the item after the details handler returns so edits made there show up,
		/// without raising SelectionChanged.
		/// </summary>
		private void ShowDetailsForSelectedItem()
		{
			if (SelectedItem != null)
			{
				OnShowItem(SelectedItem);
				RefreshViewSelection(SelectedItem);
			}
		}

		/// <summary>
		/// Empties the display without raising SelectionChanged.
		/// </summary>
		public void ClearView()
		{
			RefreshViewSelection(null);
		}

		#endregion
	}
}
