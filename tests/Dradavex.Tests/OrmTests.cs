/*
 * Runs the ORM layer on a new database file from the test home in each test, with the small Orm*
 * entity classes at the end as the whole schema. Database.Create makes an empty file, optionally
 * runs setup SQL, and then calls UpdateDatabase over this assembly. Tests then save, read, hide,
 * revert and query entities through ORMGeneric and check the schema with raw SQL through Scalar.
 * The entities cover each column kind, required and unique fields, a recyclable type, a reference
 * and two many-to-many collections.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Linq;
using Dradavex.Internationalization;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Objects;
using Dradavex.ORM;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Xunit;

namespace Dradavex.Tests
{
    public class OrmTests
    {
        /// <summary>
        /// The program's own start-up path (DBService.UpdateDatabase) on a fresh file, with this
        /// assembly's entity classes as the schema.
        /// </summary>
        public class Database : ORMGeneric
        {
            /// <summary>
            /// Kept so that Scalar and the engine can open the same file.
            /// </summary>
            public readonly string ConnectionString;

            /// <summary>
            /// Private: instances come only from Create, which also builds the schema.
            /// </summary>
            private Database(string connectionString) : base(new SqlCeConnection(connectionString))
            {
                ConnectionString = connectionString;
            }

            /// <summary>The SQL, when given, runs on the empty file before the first update.</summary>
            public static Database Create(string sql = null)
            {
                var db = new Database("Data Source=" + TestHome.NewFile("altavex.sdf"));
                // SqlCeEngine creates the empty file that the connection points to.
                new SqlCeEngine(db.ConnectionString).CreateDatabase();
                // Runs before the first update, so a test can leave a table behind that the update
                // must then adapt.
                if (sql != null) db.Scalar(sql);
                db.Update();
                return db;
            }

            public void Update()
            {
                // Builds the schema from the entity types in the test assembly, where OrmGuest
                // lives.
                UpdateDatabase(typeof(OrmGuest).Assembly);
            }

            /// <summary>
            /// Left empty, so saves and deletes here notify no listener.
            /// </summary>
            protected override void NotifyChanges(ChangeType changeType, BaseObject baseObject)
            {
            }

            /// <summary>
            /// Opens a separate connection for each call and returns the first column of the first
            /// row. It serves both setup SQL and schema checks.
            /// </summary>
            public object Scalar(string sql)
            {
                using (var connection = new SqlCeConnection(ConnectionString))
                {
                    connection.Open();
                    IDbCommand command = connection.CreateCommand();
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }

        public OrmTests()
        {
            Assert.NotNull(TestHome.Folder);
        }

        private static OrmGuest NewGuest(string name)
        {
            return new OrmGuest { Name = name, Visits = 1 };
        }

        private static string[] Names(BaseObjectCollection items)
        {
            return items.Select(item => item.ToShortString()).OrderBy(name => name).ToArray();
        }

        [Fact]
        public void UpdateDatabaseCreatesTheSchemaAndASecondRunChangesNothing()
        {
            using (var db = Database.Create())
            {
                // The many-to-many Tags collection gets its own join table, named after both
                // types.
                Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM sqlite_master WHERE name = 'OrmGuestOrmTag'"));
                var guest = NewGuest("Ann");
                db.Save(guest);
                // Read after a save; a second update that altered anything would change it.
                object schemaVersion = db.Scalar("PRAGMA schema_version");

                db.Update();
                Assert.Equal(schemaVersion, db.Scalar("PRAGMA schema_version"));
                Assert.Equal("Ann", db.Get<OrmGuest>(guest.Id).Name);
            }
        }

        [Fact]
        public void UpdateAltersAChangedColumnAndRunsOnlyForANewVersion()
        {
            using (var db = Database.Create("CREATE TABLE OrmCountry (OrmCountryId nvarchar(36) NOT NULL, Name nvarchar(100))"))
            {
                // The column made beforehand with 100 characters is widened to 255, and a save
                // then works on it.
                Assert.Equal("nvarchar(255)", db.Scalar("SELECT type FROM pragma_table_info('OrmCountry') WHERE name = 'Name'"));
                Assert.False(db.Save(new OrmCountry { Name = "Wales" }).HasFailed);

                // The stamped version is current, so the next start leaves the schema alone.
                db.Scalar("CREATE TABLE Leftover (Id int)");
                db.Update();
                Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM sqlite_master WHERE name = 'Leftover'"));
            }
        }

        [Fact]
        public void SavedItemReadsBackWithEveryKindOfColumn()
        {
            using (var db = Database.Create())
            {
                var country = new OrmCountry { Name = "Wales" };
                var guest = new OrmGuest
                {
                    Name = "Bob", Notes = "Line one\nLine two", Visits = 7, Discount = 12.5m, Rate = 99.95m,
                    Arrival = new DateTime(2026, 12, 24, 15, 30, 0), IsRegular = true,
                    Colour = Color.FromArgb(255, 10, 20, 30), Country = country,
                };
                // The country is saved first, so the guest's reference points at a stored row.
                Assert.False(db.Save(country).HasFailed);
                Assert.False(db.Save(guest).HasFailed);

                var read = db.Get<OrmGuest>(guest.Id);
                // Get builds a new object from the stored row rather than returning the one saved.
                Assert.NotSame(guest, read);
                // Colours are compared by ToArgb, because Color equality also compares how a
                // colour was created, not only its ARGB value.
                Assert.Equal(new object[] { "Bob", "Line one\nLine two", 7, 12.5m, 99.95m, new DateTime(2026, 12, 24, 15, 30, 0), true, Color.FromArgb(255, 10, 20, 30).ToArgb(), "Wales" },
                    new object[] { read.Name, read.Notes, read.Visits, read.Discount, read.Rate, read.Arrival, read.IsRegular, read.Colour.ToArgb(), read.Country.Name });
            }
        }

        [Fact]
        public void UpdateWithAStaleConcurrencyIdFails()
        {
            using (var db = Database.Create())
            {
                var guest = NewGuest("Cat");
                db.Save(guest);
                // The stale copy keeps the concurrency id from before the next save.
                var stale = db.Get<OrmGuest>(guest.Id);

                guest.Visits = 2;
                Assert.False(db.Save(guest).HasFailed);
                stale.Visits = 3;
                // The message is the one translated text followed by a line break.
                Assert.Equal(Translator.Get(ValidationText.ItemCouldNotBeSavedRefreshAndTryAgain) + "\n", db.Save(stale).GetMessage());
                // The stored value is still the one from the first update.
                Assert.Equal(2, db.Get<OrmGuest>(guest.Id).Visits);
            }
        }

        [Fact]
        public void DeletedRecyclableItemIsHiddenListedAsHiddenAndRevertedBack()
        {
            using (var db = Database.Create())
            {
                var guest = NewGuest("Dan");
                db.Save(guest);
                Assert.False(db.Delete(guest).HasFailed);

                // Hidden items drop out of GetAll but are listed by GetAllHidden until Revert
                // brings them back.
                Assert.DoesNotContain(guest, db.GetAll<OrmGuests>());
                Assert.Contains(guest, db.GetAllHidden<OrmGuests, OrmGuest>());
                Assert.False(db.Revert(guest).HasFailed);
                Assert.Contains(guest, db.GetAll<OrmGuests>());
                Assert.Empty(db.GetAllHidden<OrmGuests, OrmGuest>());
            }
        }

        [Fact]
        public void RequiredAndUniqueFieldsAreValidatedAndExistsLeavesTheItemItselfOut()
        {
            using (var db = Database.Create())
            {
                var guest = NewGuest("Eve");
                Assert.False(db.Save(guest).HasFailed);
                guest.Visits = 5;
                // Saving again passes the unique-name check, because that check leaves the guest
                // itself out.
                Assert.False(db.Save(guest).HasFailed);

                var sameName = new ConditionGroup(OperationType.And, new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(typeof(OrmGuest).GetProperty("Name")), "Eve"));
                Assert.True(db.Exists(typeof(OrmGuest), sameName));
                // NotSelfCondition removes the guest itself, and no other guest is named Eve.
                sameName.Conditions.Add(new NotSelfCondition(guest));
                Assert.False(db.Exists(typeof(OrmGuest), sameName));

                // A second Eve breaks IsUnique and a guest without a name breaks IsRequired, so
                // neither is stored.
                Assert.True(db.Save(NewGuest("Eve")).HasFailed);
                Assert.True(db.Save(new OrmGuest { Visits = 1 }).HasFailed);
                Assert.Equal(1, db.GetCount<OrmGuest>());
            }
        }

        [Fact]
        public void ManyToManyCollectionIsSavedAndReadBack()
        {
            using (var db = Database.Create())
            {
                var quiet = new OrmTag { Name = "quiet" };
                var late = new OrmTag { Name = "late" };
                db.Save(quiet);
                db.Save(late);
                var guest = NewGuest("Fay");
                guest.Tags.Add(quiet);
                guest.Tags.Add(late);
                db.Save(guest);

                var read = db.Get<OrmGuest>(guest.Id);
                // Tags come back in any order, so they are sorted before comparing.
                Assert.Equal(new[] { "late", "quiet" }, read.Tags.Cast<OrmTag>().Select(tag => tag.Name).OrderBy(name => name));

                guest.Tags.Remove(late);
                // Removing a tag and saving deletes its join row.
                Assert.False(db.Save(guest).HasFailed);
                read = db.Get<OrmGuest>(guest.Id);
                Assert.Equal(new[] { "quiet" }, Names(read.Tags));

                read.Tags.Clear();
                // Clearing the collection on the read copy and saving it leaves no links at all.
                Assert.False(db.Save(read).HasFailed);
                Assert.Empty(db.Get<OrmGuest>(guest.Id).Tags);
            }
        }

        [Fact]
        public void EveryItemReadsBackEachOfItsManyToManyCollections()
        {
            using (var db = Database.Create())
            {
                foreach (string name in new[] { "Gil", "Hal" })
                {
                    var guest = NewGuest(name);
                    guest.Tags.Add(new OrmTag { Name = name + " tag" });
                    guest.Visited.Add(new OrmCountry { Name = name + " country" });
                    // The tag and country are saved before the guest that links to them.
                    db.Save(guest.Tags[0]);
                    db.Save(guest.Visited[0]);
                    db.Save(guest);
                }

                // Each guest must get back only its own tag and country, so the collections are
                // loaded per item.
                foreach (OrmGuest guest in db.GetAll<OrmGuests>())
                {
                    Assert.Equal(new[] { guest.Name + " tag" }, Names(guest.Tags));
                    Assert.Equal(new[] { guest.Name + " country" }, Names(guest.Visited));
                }
            }
        }

        [Fact]
        public void ConditionGroupsBindEachValueAndKeepTheirOwnOperator()
        {
            using (var db = Database.Create())
            {
                foreach (int visits in new[] { 1, 3, 5 })
                    db.Save(new OrmGuest { Name = "V" + visits, Visits = visits });
                var hidden = new OrmGuest { Name = "Hidden", Visits = 3 };
                db.Save(hidden);
                // Deleted, so it is hidden and left out of every query below, although its Visits
                // of 3 matches two of them.
                db.Delete(hidden);
                var visitsField = new DBFieldInfo(typeof(OrmGuest).GetProperty("Visits"));
                var nameField = new DBFieldInfo(typeof(OrmGuest).GetProperty("Name"));

                // 2 ≤ Visits ≤ 4 keeps only V3 out of V1, V3 and V5.
                var range = new ConditionGroup(OperationType.And, new ComparisonCondition(ComparisonType.HigherThenOrEqual, visitsField, 2));
                range.Conditions.Add(new ComparisonCondition(ComparisonType.LowerThenOrEqual, visitsField, 4));
                Assert.Equal(new[] { "V3" }, Names(db.GetItems(typeof(OrmGuests), typeof(OrmGuest), range)));

                // The nested And group is joined to Name = V1 by this group's Or, giving V1 and
                // V3.
                var either = new ConditionGroup(OperationType.Or, new ComparisonCondition(ComparisonType.Equal, nameField, "V1"));
                either.ConditionGroups.Add(new ConditionGroup(OperationType.And, new ComparisonCondition(ComparisonType.Equal, visitsField, 3)));
                Assert.Equal(new[] { "V1", "V3" }, Names(db.GetItems(typeof(OrmGuests), typeof(OrmGuest), either)));

                // An empty group restricts nothing, yet the hidden guest is still left out.
                Assert.Equal(new[] { "V1", "V3", "V5" }, Names(db.GetItems(typeof(OrmGuests), typeof(OrmGuest), new ConditionGroup(OperationType.And))));
            }
        }
    }

    /// <summary>
    /// Recyclable: deleting an item of this type hides its row, as the recycle test shows.
    /// </summary>
    [Recyclable]
    public class OrmGuest : BaseObject
    {
        private string _name, _notes;
        private int _visits;
        private decimal _discount, _rate;
        private DateTime _arrival;
        private bool _isRegular;
        private Color _colour;
        private OrmCountry _country;
        /// <summary>
        /// The collections start empty, so Add works on a new guest before any save.
        /// </summary>
        private OrmTags _tags = new OrmTags();
        private OrmCountries _visited = new OrmCountries();

        /// <summary>
        /// Required and unique, which the validation test relies on; ToShortString returns it, and
        /// the Names helper sorts by that.
        /// </summary>
        [IsRequired]
        [IsUnique]
        public string Name { get { return _name; } set { SetFieldValue(ref _name, value, "Name"); } }
        /// <summary>
        /// Stored as a memo type; the round-trip test puts multi-line text in it.
        /// </summary>
        [MemoType]
        public string Notes { get { return _notes; } set { SetFieldValue(ref _notes, value, "Notes"); } }
        public int Visits { get { return _visits; } set { SetFieldValue(ref _visits, value, "Visits"); } }
        public decimal Discount { get { return _discount; } set { SetFieldValue(ref _discount, value, "Discount"); } }
        /// <summary>
        /// CurrencyType marks Rate, while Discount stays a plain decimal; both read back exactly.
        /// </summary>
        [CurrencyType]
        public decimal Rate { get { return _rate; } set { SetFieldValue(ref _rate, value, "Rate"); } }
        public DateTime Arrival { get { return _arrival; } set { SetFieldValue(ref _arrival, value, "Arrival"); } }
        public bool IsRegular { get { return _isRegular; } set { SetFieldValue(ref _isRegular, value, "IsRegular"); } }
        public Color Colour { get { return _colour; } set { SetFieldValue(ref _colour, value, "Colour"); } }
        public OrmCountry Country { get { return _country; } set { SetFieldValue(ref _country, value, "Country"); } }
        public OrmTags Tags { get { return _tags; } set { SetFieldValue(ref _tags, value, "Tags"); } }
        public OrmCountries Visited { get { return _visited; } set { SetFieldValue(ref _visited, value, "Visited"); } }

        public override string ToShortString() { return _name; }
    }

    /// <summary>
    /// Typed collection used as the result type of GetAll, GetAllHidden and GetItems for guests.
    /// </summary>
    public class OrmGuests : BaseObjectTypedCollection<OrmGuest> { }

    public class OrmCountry : BaseObject
    {
        private string _name;
        public string Name { get { return _name; } set { SetFieldValue(ref _name, value, "Name"); } }
        public override string ToShortString() { return _name; }
    }

    public class OrmCountries : BaseObjectTypedCollection<OrmCountry> { }

    public class OrmTag : BaseObject
    {
        private string _name;
        public string Name { get { return _name; } set { SetFieldValue(ref _name, value, "Name"); } }
        public override string ToShortString() { return _name; }
    }

    public class OrmTags : BaseObjectTypedCollection<OrmTag> { }
}
