/*
 * Typed collection of RoomType objects, adding nothing to its base class.
 */
using System.Reflection;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Objects {
	[Obfuscation(ApplyToMembers = true, Feature = "renaming")]
	public class RoomTypes : BaseObjectTypedCollection<RoomType>
	{
	}
}
