/*
 * Exercises the WinForms view layer against two small in-memory entities: a room with a text, a
 * number and a boolean field, and a stay with a link, a list of rooms and an amount. Nested
 * subclasses expose protected members of the controls, such as saving, refreshing, the search box
 * and mouse moves, so the tests can drive them directly. Key raises a key press through
 * reflection, and Shown puts a control on a visible form and pumps messages. Tests that build
 * views from field metadata, or that store form placement, first make a fresh active configuration
 * from a new file. Search results are awaited with TestHome.PumpUntil.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dradavex.Config;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom;
using Dradavex.View.Controls.Generic;
using Dradavex.View.Controls.WithLabel;
using Dradavex.View.Handlers.ViewHandlers;
using Dradavex.View.WinForms.Generic;
using Xunit;
using static Dradavex.Tests.TestHelpers;
using ListControl = Dradavex.View.Controls.Generic.ListControl;
using FieldInfo = Dradavex.Model.Metadata.FieldInfo;

namespace Dradavex.Tests
{
    /// <summary>
    /// The rules the screens rest on: labelled inputs track their changes, an edit form is made
    /// from an entity's fields and writes back into it, a list's search leaves out what does not
    /// match. Controls need a display: run under xvfb-run.
    /// </summary>
    public class ViewTests
    {
        /// <summary>
        /// Three fields of three kinds, in the order text, number, boolean; the handler test
        /// expects one view handler per field in this same order, so adding or reordering
        /// properties changes its expected array.
        /// </summary>
        public class ViewTestRoom : BaseObject
        {
            private string _name;
            private int _beds;
            private bool _smoking;

            [IsRequired, DefaultListColumn]
            public string Name { get { return _name; } set { SetFieldValue(ref _name, value, "Name"); } }

            [DefaultListColumn]
            public int Beds { get { return _beds; } set { SetFieldValue(ref _beds, value, "Beds"); } }

            public bool Smoking { get { return _smoking; } set { SetFieldValue(ref _smoking, value, "Smoking"); } }

            /// <summary>
            /// Name is the short string, so a room with no name gives back null here.
            /// </summary>
            public override string ToShortString() { return Name; }
        }

        /// <summary>
        /// Typed room collection, used both as a stay's Rooms and as the data of the search list.
        /// </summary>
        public class ViewTestRooms : BaseObjectTypedCollection<ViewTestRoom> { }

        /// <summary>A record with a link picked through F2, a list of records and an amount.</summary>
        public class ViewTestStay : BaseObject
        {
            private ViewTestRoom _room;
            private decimal _price;

            [BaseObjectType(View = BaseObjectTypeView.TextBox)]
            public ViewTestRoom Room { get { return _room; } set { SetFieldValue(ref _room, value, "Room"); } }

            /// <summary>
            /// A plain auto-property; the collection initializers in the tests add to this instance
            /// rather than replace it.
            /// </summary>
            public ViewTestRooms Rooms { get; set; } = new ViewTestRooms();

            public decimal Price { get { return _price; } set { SetFieldValue(ref _price, value, "Price"); } }

            /// <summary>
            /// Counts calls to SelectRelationItem so the F2 test can check one selection per key
            /// press.
            /// </summary>
            public int SelectionFormsShown;
            /// <summary>
            /// What SelectRelationItem returns; null is what a cancelled selection gives.
            /// </summary>
            public ViewTestRoom SelectionFormAnswer;

            /// <summary>
            /// Takes the place of the selection form: counts the call and returns
            /// SelectionFormAnswer, ignoring parent and fieldInfo.
            /// </summary>
            public override BaseObject SelectRelationItem(Form parent, FieldInfo fieldInfo)
            {
                SelectionFormsShown++;
                return SelectionFormAnswer;
            }

            /// <summary>
            /// Empty string, not null, when no room is linked.
            /// </summary>
            public override string ToShortString() { return Room == null ? "" : Room.Name; }
        }

        /// <summary>
        /// The constructor calls InitializeControl and then RefreshView, so the controls exist and
        /// hold the item's values before a test looks at them.
        /// </summary>
        private class RoomEditForm : EditForm
        {
            public RoomEditForm(BaseObject item) : base(item, false)
            {
                InitializeControl();
                RefreshView();
            }

            /// <summary>
            /// Writes the controls back into the item given to the constructor and reports success
            /// as true.
            /// </summary>
            public bool Save() { return SaveControl(_item); }

            public void Reload() { RefreshView(); }
        }

        /// <summary>
        /// Creation and edit screens do nothing, so RefreshView can be tested without dialogs.
        /// </summary>
        private class RoomList : OneToManyControl
        {
            public RoomList(BaseObject parent, FieldInfo field) : base(parent, field) { }
            protected override BaseObject ShowCreationScreen(bool persistToDatabase) { return null; }
            protected override void ShowEditScreen(BaseObject item, bool persistToDatabase) { }
        }

        /// <summary>
        /// The selection screen returns null, so no dialog opens.
        /// </summary>
        private class RoomLinks : ManyToManyListControl
        {
            public RoomLinks(BaseObjectCollection selected) : base(selected) { }
            protected override BaseObjectCollection ShowSelectionScreen() { return null; }
        }

        /// <summary>
        /// Raises the protected OnMouseMove at a given point with no button pressed.
        /// </summary>
        private class Header : SectionHeaderControl
        {
            public void MoveMouse(Point p) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0)); }
        }

        /// <summary>
        /// OnKeyDown is protected on Control, so it is reached through reflection; this runs the
        /// control's key handling without a keyboard.
        /// </summary>
        private static void Key(Control control, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// The control is placed on a new visible form and the message queue is pumped once, so it
        /// is created and laid out before the test uses it.
        /// </summary>
        private static T Shown<T>(T control) where T : Control
        {
            var form = new Form();
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return control;
        }

        /// <summary>
        /// Exposes the list's protected search control so a test can set its text.
        /// </summary>
        private class SearchableList : ListControl
        {
            public SearchControl Search { get { return ucSearch; } }
        }

        /// <summary>
        /// HookConfig ties the form to the room type; the placement test shows that a new form of
        /// this class then opens with the last one's closing size and location.
        /// </summary>
        private class PlacedForm : Dradavex.View.WinForms.FormBase
        {
            protected override void InitializeEvents() { HookConfig(typeof(ViewTestRoom)); }
        }

        [Fact]
        public void LabelledInputHasChangesAfterAnEditUntilAccepted()
        {
            // With OnChangeSetForeColorRed the label turns red while an edit is not yet accepted.
            var input = new TextBoxWithLabel { OnChangeSetForeColorRed = true };
            int raised = 0;
            input.ValueChanged += () => raised++;

            // A value set in code is the baseline, not an edit, so HasChanges stays false.
            input.Value = "Smith";
            Assert.False(input.HasChanges);

            // Typing into the inner text box counts as an edit.
            input.InnerControl.Text = "Smyth";
            Assert.True(input.HasChanges);
            Assert.Equal(Color.Red, input.Label.ForeColor);

            input.AcceptChanges();
            Assert.False(input.HasChanges);
            Assert.Equal("Smyth", input.Value);
            Assert.Equal(2, raised);
        }

        [Fact]
        public void DateAndNumberInputsTakeWhatTheyAreGiven()
        {
            // The drop-down sets the picked day and keeps the time of day the picker held.
            var picker = Shown(new DateTimePickerEx());
            ((DateTimePicker)picker).Value = DateTime.Today + ((DateTimePicker)picker).Value.TimeOfDay;
            // The extended picker's Value leaves out the time part, so it reads back as today at
            // midnight.
            Assert.Equal(DateTime.Today, picker.Value);

            var noEmpty = new DateTimePickerEx { AllowNull = false };
            Assert.NotEqual(" ", noEmpty.CustomFormat);

            var nights = new IntegerUpDownWithLabel { MaximumValue = 9999 };
            // Values above MaximumValue are clamped: 12000 reads back as 9999.
            nights.Value = 12000;
            Assert.Equal(9999, nights.Value);
        }

        [Fact]
        public void EditFormMadeFromTheFieldsWritesTheEnteredValuesIntoTheEntity()
        {
            // Each such test starts from a new config file, so settings from earlier tests are not
            // carried over.
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            var handlers = new ViewHandlerCollection(typeof(ViewTestRoom));
            // One handler per property in declaration order: string, int, bool.
            Assert.Equal(new[] { typeof(TextViewHandler), typeof(NumberViewHandler), typeof(BooleanViewHandler) },
                         handlers.Select(h => h.GetType()).ToArray());

            var room = new ViewTestRoom { Name = "Single", Beds = 1 };
            var form = new RoomEditForm(room);
            var controls = All(form).ToList();
            // An exact type match picks the plain TextBox and leaves out any subclass of it on the
            // form.
            var name = controls.OfType<TextBox>().Single(c => c.GetType() == typeof(TextBox));
            Assert.Equal("Single", name.Text);

            // The spaces around the text are trimmed on save, so the entity receives "Double".
            name.Text = "  Double ";
            controls.OfType<NumericUpDown>().Single().Value = 2;
            controls.OfType<CheckBox>().Single().Checked = true;
            Assert.True(form.Save());

            Assert.Equal("Double", room.Name);
            Assert.Equal(2, room.Beds);
            Assert.True(room.Smoking);
            form.Dispose();
        }

        [Fact]
        public void EditFormShowsLinksListsAndAmountsAndPicksALinkOncePerF2()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            ViewTestRoom single = new ViewTestRoom { Name = "Single" }, twin = new ViewTestRoom { Name = "Twin" };
            var stay = new ViewTestStay { Price = 250m, Rooms = { single, twin }, SelectionFormAnswer = twin };
            var form = new RoomEditForm(stay);
            form.Reload();
            // The decimal price shows in the only NumericUpDown, and the Rooms list appears as a
            // text box holding the collection's short string.
            Assert.Equal(250m, All(form).OfType<NumericUpDown>().Single().Value);
            Assert.Contains(All(form).OfType<TextBox>(), box => box.Text == stay.Rooms.ToShortString());

            // The link declared with the TextBox view becomes a TextBoxSelectObjectControl.
            var picker = All(form).OfType<TextBoxSelectObjectControl>().Single();
            int changes = 0;
            picker.SelectionChanged += () => changes++;
            // F2 calls the stay's SelectRelationItem once, takes its answer as the selection and
            // raises SelectionChanged once.
            Key(picker.Control, Keys.F2);
            Assert.Equal(1, stay.SelectionFormsShown);
            Assert.Same(twin, picker.SelectedItem);
            Assert.Equal(1, changes);

            // A cancelled selection form gives back the record's own value, here none.
            stay.SelectionFormAnswer = null;
            Key(picker.Control, Keys.F2);
            Assert.Same(twin, picker.SelectedItem);
            form.Dispose();
        }

        [Fact]
        public void ListsRefreshedAgainShowEachItemOnceAndDownOnAnEmptyListSelectsNothing()
        {
            var stay = new ViewTestStay { Rooms = { new ViewTestRoom { Name = "Single" }, new ViewTestRoom { Name = "Twin" } } };
            // The Rooms field's metadata is looked up by name in the stay's entity info.
            var rates = new RoomList(stay, Dradavex.Model.Metadata.EntityInfo.GetInfo(typeof(ViewTestStay)).FieldInfos.Find(f => f.Name == "Rooms"));
            rates.RefreshView(stay.Rooms);
            // Refreshing twice with the same list must replace the rows, not append them: two
            // items, not four.
            rates.RefreshView(stay.Rooms);
            Assert.Equal(2, rates.ItemCount);

            var links = new RoomLinks(stay.Rooms);
            links.RefreshView(stay.Rooms);
            links.RefreshView(stay.Rooms);
            Assert.Equal(2, All(links).OfType<ListView>().Single().Items.Count);

            var types = Shown(new DropDownSelectObjectControl());
            types.GetItems += () => new ViewTestRooms();
            // Down on a list with no items leaves the selection null.
            Key(types.Control, Keys.Down);
            Assert.Null(types.SelectedItem);

        }

        [Fact]
        public void AClickableHeaderShowsTheHandOverItsText()
        {
            var header = Shown(new Header { IsClickable = true, Text = "Rates" });
            // Refresh forces a paint before the mouse moves.
            header.Refresh();
            // A point 5 pixels right and 5 below the top padding lies over the header text.
            header.MoveMouse(new Point(5, header.PaddingTop + 5));
            Assert.Equal(Cursors.Hand, header.Cursor);
        }

        [Fact]
        public void ListSearchLeavesOutItemsThatDoNotMatch()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            var rooms = new ViewTestRooms
            {
                new ViewTestRoom { Name = "Single", Beds = 1 },
                new ViewTestRoom { Name = "Double", Beds = 2 },
                new ViewTestRoom { Name = "Double deluxe", Beds = 2 }
            };
            var list = new SearchableList();
            list.LoadData(typeof(ViewTestRoom), rooms, null);
            Assert.Equal(3, list.ShownObjects.Count);

            // Every word must match somewhere in the row: "deluxe" in the name and "2" in the beds
            // leave only Double deluxe, since Double has 2 beds but no "deluxe".
            list.Search.SearchText = "deluxe 2";
            // The filter is not applied at once, so messages are pumped until the count reaches
            // one.
            Assert.True(TestHome.PumpUntil(() => list.ShownObjects.Count == 1));
            Assert.Equal("Double deluxe", ((ViewTestRoom)list.ShownObjects[0]).Name);

            // Clearing the text brings every item back.
            list.Search.SearchText = "";
            Assert.True(TestHome.PumpUntil(() => list.ShownObjects.Count == 3));
        }

        [Fact]
        public void FormComesBackWithTheSizeAndPlaceItWasClosedWith()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            var form = new PlacedForm();
            form.Show();
            // Size and location are set after Show, so the values read back by the next form come
            // from the closed one.
            form.Size = new Size(420, 310);
            form.Location = new Point(40, 50);
            form.Close();

            var again = new PlacedForm();
            again.Show();
            Assert.Equal(new Size(420, 310), again.Size);
            Assert.Equal(new Point(40, 50), again.Location);
            again.Close();
        }
    }
}
