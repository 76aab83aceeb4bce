/*
 * Stored room type with a single required, unique name, which is also its short display text.
 */
using System.Diagnostics;
using System.Reflection;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.View;

namespace Dradavex.Hope.Objects {
	[Recyclable]
	[DefaultObject("Id=4E7CE7B6-8B53-43c0-933B-6FFA4A2D33F9; Name=[Single]")]
	[DefaultObject("Id=DB19DBF3-25C0-4ff9-ABE4-12199A5E0C02; Name=[Double]")]
	[DefaultObject("Id=B49F2651-3758-4367-A20E-8D2D29E1C042; Name=[Twin]")]
	[DebuggerDisplay("RoomType: Name={Name}")]
	[Obfuscation(ApplyToMembers = true, Feature = "renaming")]
	public class RoomType : BaseObjectGeneric {

		private string _name;
		/** Properties */
		[IsRequired]
		[IsUnique]
		[DefaultListColumn]
		[DefaultSort]
		public string Name
		{
			get { return _name; }
			set { SetFieldValue(ref _name, value, "Name"); }
		}


		/// <summary>
		/// Returns the bare name, so it yields null while no name is set.
		/// </summary>
		public override string ToShortString() {
			return _name;
		}
	}
}
