/*
 * Drives the generic master-data forms (list, edit, selection, recycle bin) and the mass-create
 * room form as a user would, then checks the database through DBService. The constructor activates
 * a configuration and a translator and runs UpdateDatabase before every test. The helpers show a
 * form and pump Windows messages, find the visible list and a row by the Id in its Tag, select
 * rows, send keys through the form's OnKeyDown and press buttons by their translated text. Each
 * saved object gets a GUID name, so unique-name rules never trip across tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dradavex.Config;
using Dradavex.Hope.Controls.Generic;
using Dradavex.Hope.Database;
using Dradavex.Hope.Forms;
using Dradavex.Hope.Forms.Generic;
using Dradavex.Hope.Objects;
using Dradavex.Hope.Objects.Enumerations;
using Dradavex.Internationalization;
using Dradavex.Model.Objects;
using Xunit;
using static Dradavex.Tests.TestHelpers;

namespace Dradavex.Tests
{
    /// <summary>
    /// The master-data jobs as the main window opens them: the generic list, edit, selection and
    /// recycle-bin forms and the mass-create form over the database in the test HOME. Run under
    /// xvfb-run.
    /// </summary>
    public class MasterDataJobTests
    {
        public MasterDataJobTests()
        {
            Assert.NotNull(TestHome.Folder);
            Configurator.CreateActive(TestHome.NewFile("config.xml"));
            Translator.CreateActive(null);
            // There is no once-only flag here: the update runs for every test.
            DBService.Instance.UpdateDatabase();
        }

        private static string NewName()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static T Shown<T>(T form) where T : Form
        {
            // DoEvents handles the form's queued messages before the test inspects it.
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static ListView List(Form form)
        {
            // The first visible ListView; hidden ones are skipped.
            return All(form).OfType<ListView>().First(l => l.Visible);
        }

        private static ListViewItem Row(Form form, BaseObject item)
        {
            // Null when no row's Tag has the item's Id, which is how the tests check that an item
            // has left a list.
            return List(form).Items.Cast<ListViewItem>().SingleOrDefault(lvi => ((BaseObject)lvi.Tag).Id == item.Id);
        }

        private static void Select(Form form, BaseObject item)
        {
            // Throws if the item has no row. Pumping messages afterwards lets selection-change
            // handlers run.
            Row(form, item).Selected = true;
            Application.DoEvents();
        }

        /// <summary>
        /// A key as the form receives it (its KeyPreview handler).
        /// </summary>
        private static void Key(Form form, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new KeyEventArgs(key) });
        }

        private static void Click(Form form, ButtonText text)
        {
            // Single throws unless exactly one button carries the translated text.
            All(form).OfType<Button>().Single(b => b.Text == Translator.Get(text)).PerformClick();
        }

        [Fact]
        public void ARoomIsSavedFromItsEditFormWithItsAttributesAndRatesAndAnOverlappingRateIsRefused()
        {
            var balcony = Saved(new RoomAttribute { Name = NewName() });
            var wholeYear = Saved(new RatePeriod { Name = NewName() });
            var room = new Room { Name = NewName() };

            // A rate is edited in place: its form validates it and keeps it in memory.
            var rate = new RoomRate { Room = room, RatePeriod = wholeYear, Rate = 80 };
            // With false, the form validates the rate and closes with OK but stores nothing, as
            // the next assertion shows.
            var rateForm = Shown(new GenericEditForm(rate, false));
            Click(rateForm, ButtonText.Save);
            Assert.Equal(DialogResult.OK, rateForm.DialogResult);
            Assert.Null(DBService.Instance.Get<RoomRate>(rate.Id));

            room.RoomRates.Add(rate);
            room.Attributes.Add(balcony);
            // With true, the form stores the room together with its rate and attribute.
            var roomForm = Shown(new GenericEditForm(room, true));
            Click(roomForm, ButtonText.Save);
            Assert.Equal(DialogResult.OK, roomForm.DialogResult);

            Room read = DBService.Instance.Get<Room>(room.Id);
            Assert.Equal(80m, read.RoomRates.Cast<RoomRate>().Single().Rate);
            Assert.Equal(balcony.Id, read.Attributes.Cast<RoomAttribute>().Single().Id);

            var summer = Saved(new RatePeriod { Name = NewName(), StartMonth = MonthType.June, EndMonth = MonthType.August });
            // The summer period overlaps wholeYear, which keeps its default months.
            var overlapping = new RoomRate { Room = read, RatePeriod = summer, Rate = 120 };
            // ValidateItem reports the clash without saving and names the existing period by its
            // short string.
            Assert.Contains(Translator.Get(ValidationText.RatePeriodOverlapsWithExisting, wholeYear.ToShortString()),
                            DBService.Instance.ValidateItem(overlapping).GetMessage());
        }

        [Fact]
        public void CancelInTheSaveQuestionKeepsTheEditsOpen()
        {
            var room = Saved(new Room { Name = NewName() });
            var form = Shown(new GenericEditForm(room, true));
            string edited = NewName();
            // The name box is the one whose text is the current room name.
            All(form).OfType<TextBox>().First(b => b.Text == room.Name).Text = edited;

            // Closing raises exactly one message box. The form stays open, and the typed name is
            // already on the room object.
            Assert.Equal(1, ClosingMessageBoxes(form.Close));
            Assert.True(form.Visible);
            Assert.Equal(edited, room.Name);
            // Save then stores that name.
            Click(form, ButtonText.Save);
            Assert.Equal(edited, DBService.Instance.Get<Room>(room.Id).Name);
        }

        [Fact]
        public void AGuestNeedsANameAndAnEmailAddressOfItsOwnAndIsDeletedFromTheList()
        {
            string email = NewName() + "@example.org";
            var guest = Saved(new Guest { Name = NewName(), Email = email });

            // Both failures come back in one message: the missing name and the e-mail address
            // already used by the first guest.
            string refused = DBService.Instance.Save(new Guest { Email = email }).GetMessage();
            Assert.Contains(Translator.Get(ValidationText.XIsRequired, "Name"), refused);
            Assert.Contains(Translator.Get(ValidationText.XHasToBeUnique, "E-mail", email), refused);

            var list = Shown(new GenericListForm<Guest, Guests>());
            Select(list, guest);
            // Delete on the list deletes the selected guest and removes its row. Nothing is left
            // selected, so Edit is disabled.
            Key(list, Keys.Delete);
            Assert.Null(Row(list, guest));
            Assert.False(All(list).OfType<Button>().Single(b => b.Text == Translator.Get(ButtonText.Edit)).Enabled);
            Assert.Null(DBService.Instance.GetAll<Guests>().FindById(guest.Id));
            list.Close();
        }

        [Fact]
        public void TheListControlDeletesEverySelectedItem()
        {
            var first = Saved(new Guest { Name = NewName() });
            var second = Saved(new Guest { Name = NewName() });
            // A plain form hosts the control so it can be shown. Initialize binds it to Guest and
            // Guests, and RefreshView loads it before it is shown.
            var form = new Form { Size = new System.Drawing.Size(800, 600) };
            var list = new GenericListControl { Dock = DockStyle.Fill };
            form.Controls.Add(list);
            list.Initialize<Guest, Guests>();
            list.RefreshView();
            Shown(form);
            Select(form, first);
            // Selecting the second row keeps the first one selected, so Delete acts on both.
            Select(form, second);
            Click(form, ButtonText.Delete);
            Assert.Null(DBService.Instance.GetAll<Guests>().FindById(first.Id));
            Assert.Null(DBService.Instance.GetAll<Guests>().FindById(second.Id));
            form.Close();
        }

        [Fact]
        public void MassCreateSavesOneRoomPerLineAndKeepsTheFailingLines()
        {
            var taken = Saved(new Room { Name = NewName() });
            string first = NewName(), second = NewName();
            var form = Shown(new MassCreateRoomForm());
            var box = All(form).OfType<TextBox>().Single();
            // A new name, an empty line, a name already taken, another new name, then a trailing
            // line break.
            box.Text = first + "\r\n\r\n" + taken.Name + "\r\n" + second + "\r\n";

            // The save raises one message box, for the taken name.
            Assert.Equal(1, ClosingMessageBoxes(() => Click(form, ButtonText.Save)));

            var names = DBService.Instance.GetAll<Rooms>().Cast<Room>().Select(r => r.Name).ToList();
            Assert.Contains(first, names);
            Assert.Contains(second, names);
            // Empty lines create no room.
            Assert.DoesNotContain(names, name => string.IsNullOrWhiteSpace(name));
            // Only the failing line stays in the box for another try.
            Assert.Equal(taken.Name, box.Text.Trim());
            form.Close();
        }

        [Fact]
        public void TheReferrerListCountsEachReferrersReservations()
        {
            var referrer = Saved(new Referrer { Name = NewName() });
            var room = Saved(new Room { Name = NewName() });
            var guest = Saved(new Guest { Name = NewName() });
            Saved(new Reservation { Room = room, Guest = guest, Referrer = referrer, StartDate = new DateTime(2033, 4, 1), EndDate = new DateTime(2033, 4, 3) });

            var list = Shown(new GenericListForm<Referrer, Referrers>());
            // The row shows the referrer's name and, in the next column, its one reservation.
            Assert.Equal(new[] { referrer.Name, "1" }, Row(list, referrer).SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            list.Close();
        }

        [Fact]
        public void TheRecycleBinListsADeletedItemAndF3RestoresIt()
        {
            var type = Saved(new RoomType { Name = NewName() });
            // Delete hides the room type rather than removing it, so the recycle bin can list it.
            Assert.False(DBService.Instance.Delete(type).HasFailed);

            var bin = Shown(new GenericRecycleBinForm(typeof(RoomType), typeof(RoomTypes)));
            Select(bin, type);
            // F3 restores the item: its row leaves the bin and GetAll returns it again.
            Key(bin, Keys.F3);

            Assert.Null(Row(bin, type));
            Assert.NotNull(DBService.Instance.GetAll<RoomTypes>().FindById(type.Id));
            bin.Close();
        }

        [Fact]
        public void TheSelectionFormsOfferWhatIsNotChosenYetAndDeleteFromWithin()
        {
            var chosen = Saved(new RoomAttribute { Name = NewName() });
            var offered = Saved(new RoomAttribute { Name = NewName() });
            // The already chosen list is passed in, so its attribute is not offered.
            var multiple = Shown(new GenericSelectionForm(typeof(RoomAttribute), typeof(RoomAttributes), new RoomAttributes { chosen }) { MultiSelect = true });
            Assert.Null(Row(multiple, chosen));
            Select(multiple, offered);
            Click(multiple, ButtonText.Select);
            Assert.Equal(DialogResult.OK, multiple.DialogResult);
            // Only the newly picked item comes back.
            Assert.Equal(new[] { offered.Id }, multiple.SelectedItems.Select(i => i.Id));

            // A single-select form over all attributes, where Delete removes the item from within
            // the form.
            var single = Shown(new GenericSelectionForm(typeof(RoomAttribute)));
            Select(single, offered);
            Key(single, Keys.Delete);
            Assert.Null(Row(single, offered));
            single.Close();
        }

        [Fact]
        public void TheDefaultRowsExistAndAListKeepsItsColumnWidthsAcrossStarts()
        {
            // Fixed Ids of rows that UpdateDatabase inserts; Get returns null for any that is
            // absent.
            Assert.NotNull(DBService.Instance.Get<RoomType>("DB19DBF3-25C0-4ff9-ABE4-12199A5E0C02"));
            Assert.NotNull(DBService.Instance.Get<RoomAttribute>("C4557841-75E3-44e8-9D18-86AC02713B18"));
            Assert.NotNull(DBService.Instance.Get<PaymentMethod>(PaymentMethod.Cash));
            Assert.NotNull(DBService.Instance.Get<ReservationStatus>("9DCAD0B8-CFD6-11DE-8C90-3B5C55D89593"));
            Assert.NotNull(DBService.Instance.Get<Holiday>("a8761b17-3c50-4bee-a6f4-f04d3de4ff00"));
            Assert.NotNull(DBService.Instance.Get<Referrer>("acc0fcd6-9d96-4747-b3d4-4f86881ed53d"));
            Assert.NotNull(DBService.Instance.Get<GroupReservationByStatus>("1E4CA5D5-6CCF-452d-968A-4514614BAA98"));

            string settings = TestHome.NewFile("config.xml");
            Configurator.CreateActive(settings);
            var list = Shown(new GenericListForm<Holiday, Holidays>());
            // The new width goes into the active config file when the list closes, and the test
            // waits until the file holds it.
            List(list).Columns[0].Width = 173;
            list.Close();
            Assert.True(TestHome.PumpUntil(() => File.Exists(settings) && File.ReadAllText(settings).Contains("173")));

            // Activating the same file again makes the next form read the saved width back.
            Configurator.CreateActive(settings);
            var again = Shown(new GenericListForm<Holiday, Holidays>());
            Assert.Equal(173, List(again).Columns[0].Width);
            again.Close();
        }
    }
}
