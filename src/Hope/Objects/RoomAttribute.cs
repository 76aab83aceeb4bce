/*
 * Defines the room attribute record, a named object on BaseObjectGeneric, and its typed
 * collection. Three default records with literal Ids and bracketed names are declared by
 * attribute, and Name is required, unique, the default sort and the default list column.
 */
using System.Diagnostics;
using System.Reflection;
using Dradavex.Model.Objects;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.View;

namespace Dradavex.Hope.Objects
{
	[DebuggerDisplay( "RoomAttribute: Name={Name}" )]
	[DefaultObject( "Id=C4557841-75E3-44e8-9D18-86AC02713B18; Name=[Tv]" )]
	[DefaultObject( "Id=73693CA7-2379-484a-8D8D-E9B4D0FC61F9; Name=[Minibar]" )]
	[DefaultObject( "Id=2D9E8730-16F8-499a-837B-4F83D08CA756; Name=[Smoking]" )]
	[Recyclable]
	[Obfuscation( ApplyToMembers = true, Feature = "renaming" )]
	public class RoomAttribute : BaseObjectGeneric
	{
		private string _name;

		[IsUnique]
		[DefaultSort]
		[DefaultListColumn]
		[IsRequired]
		public string Name
		{
			get { return _name; }
			set { SetFieldValue( ref _name, value, "Name" ); }
		}

		/// <summary>
		/// The short form is just the name, null while none is set.
		/// </summary>
		public override string ToShortString()
		{
			return _name;
		}
	}

	[Obfuscation( ApplyToMembers = true, Feature = "renaming" )]
	public class RoomAttributes : BaseObjectTypedCollection<RoomAttribute>
	{
	}
}
