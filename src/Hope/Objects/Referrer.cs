/*
 * Defines the referrer model object, a named source of reservations, and its typed collection.
 * Name is required and unique. The reservation count is read from the database rather than stored,
 * and the overview screen gets a dedicated action list.
 */
using Dradavex.Hope.Controls.ActionLists;
using Dradavex.Hope.Database;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.ORM;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Objects;
using System.Diagnostics;
using System.Reflection;
using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;

namespace Dradavex.Hope.Objects
{
	[DefaultObject("Id=a8761b17-3c50-4bee-a6f4-f04d3de426d8; Name=[GoogleAdwords]")]
	[Recyclable]
	[DefaultObject("Id=acc0fcd6-9d96-4747-b3d4-4f86881ed53d; Name=[SearchEngine]")]
	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	[DebuggerDisplay("Referrer: Name={Name}")]
	public class Referrer : BaseObjectGeneric
	{

		private string _name;
		[IsRequired, IsUnique, DefaultSort, DefaultListColumn]
		public string Name
		{
			get {return _name;}
			set { SetFieldValue(ref _name, value, "Name"); }
		}


		[DefaultListColumn, NoColumn, ReadOnlyView]
		public int NumberOfReservations
		{
			// Each read runs a DBService query for this Id, so the count is never cached.
			get	{return DBService.Instance.GetReservationsForReferrer(Id).Count;}
		}

		public override Control GetActionListControl(ScreenType screenType)
		{
			if (screenType == ScreenType.Overview)
				return new ReferrerOverviewActionListControl();

			return base.GetActionListControl(screenType);
		}

		public override string ToShortString()
		{
			// Returns the name as it is, which is null while no name is set.
			return _name;
		}
	}


	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class Referrers : BaseObjectTypedCollection<Referrer>
	{
		
	}
}
