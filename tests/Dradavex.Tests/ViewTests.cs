using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dradavex.Config;
using Dradavex.Model.Attributes;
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

namespace Dradavex.Tests
{
    /// <summary>
    /// The rules the screens rest on: labelled inputs track their changes, an edit form is made
    /// from an entity's fields and writes back into it, a list's search leaves out what does not
    /// match. Controls need a display: run under xvfb-run.
    /// </summary>
    public class ViewTests
    {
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

            public override string ToShortString() { return Name; }
        }

        public class ViewTestRooms : BaseObjectTypedCollection<ViewTestRoom> { }

        private class RoomEditForm : EditForm
        {
            public RoomEditForm(BaseObject item) : base(item, false)
            {
                InitializeControl();
                RefreshView();
            }

            public bool Save() { return SaveControl(_item); }
        }

        private class SearchableList : ListControl
        {
            public SearchControl Search { get { return ucSearch; } }
        }

        private class PlacedForm : Dradavex.View.WinForms.FormBase
        {
            protected override void InitializeEvents() { HookConfig(typeof(ViewTestRoom)); }
        }

        [Fact]
        public void LabelledInputHasChangesAfterAnEditUntilAccepted()
        {
            var input = new TextBoxWithLabel { OnChangeSetForeColorRed = true };
            int raised = 0;
            input.ValueChanged += () => raised++;

            input.Value = "Smith";
            Assert.False(input.HasChanges);

            input.InnerControl.Text = "Smyth";
            Assert.True(input.HasChanges);
            Assert.Equal(Color.Red, input.Label.ForeColor);

            input.AcceptChanges();
            Assert.False(input.HasChanges);
            Assert.Equal("Smyth", input.Value);
            Assert.Equal(2, raised);
        }

        [Fact]
        public void EditFormMadeFromTheFieldsWritesTheEnteredValuesIntoTheEntity()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            var handlers = new ViewHandlerCollection(typeof(ViewTestRoom));
            Assert.Equal(new[] { typeof(TextViewHandler), typeof(NumberViewHandler), typeof(BooleanViewHandler) },
                         handlers.Select(h => h.GetType()).ToArray());

            var room = new ViewTestRoom { Name = "Single", Beds = 1 };
            var form = new RoomEditForm(room);
            var controls = All(form).ToList();
            var name = controls.OfType<TextBox>().Single(c => c.GetType() == typeof(TextBox));
            Assert.Equal("Single", name.Text);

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

            list.Search.SearchText = "deluxe 2";
            Assert.True(TestHome.PumpUntil(() => list.ShownObjects.Count == 1));
            Assert.Equal("Double deluxe", ((ViewTestRoom)list.ShownObjects[0]).Name);

            list.Search.SearchText = "";
            Assert.True(TestHome.PumpUntil(() => list.ShownObjects.Count == 3));
        }

        [Fact]
        public void FormComesBackWithTheSizeAndPlaceItWasClosedWith()
        {
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            var form = new PlacedForm();
            form.Show();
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
