/*
 * Defines the payment method record, a named object on BaseObjectGeneric, and its typed
 * collection. Three DefaultObject attributes pair the Id constants with bracketed names, and the
 * attributes on Name mark it required, unique, the default sort and the default list column.
 */
using System.Diagnostics;
using System.Reflection;
using Dradavex.Model.Objects;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.View;

namespace Dradavex.Hope.Objects
{
	[DebuggerDisplay( "PaymentMethod: Name={Name}" )]
	[DefaultObject( "Id=" + Cash + "; Name=[Cash]" )]
	[DefaultObject( "Id=" + Visa + "; Name=[Visa]" )]
	[DefaultObject( "Id=" + Mastercard + "; Name=[Mastercard]" )]
	[Recyclable]
	[Obfuscation( ApplyToMembers = true, Feature = "renaming" )]
	public class PaymentMethod : BaseObjectGeneric
	{
		/// <summary>
		/// These constants are the Ids given to the default records by the attributes above, so
		/// changing one changes the Id of that default.
		/// </summary>
		public const string Visa = "7997fa55-4ad8-4dfc-ba72-05a88cb31c03";
		public const string Mastercard = "8ab59641-475c-4272-bebc-c7a00fc6fabf";
		public const string Cash = "18e36af0-87d9-4950-b61e-cd9510a2f5db";
		private string _name;

		[DefaultSort]
		[DefaultListColumn]
		[IsRequired]
		[IsUnique]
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
	public class PaymentMethods : BaseObjectTypedCollection<PaymentMethod>
	{
	}
}
