/*
 * Typed collection of RatePeriod objects, adding nothing to its base class.
 */
using System.Reflection;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Objects {
	[Obfuscation(ApplyToMembers = true, Feature = "renaming")]
	public class RatePeriods : BaseObjectTypedCollection<RatePeriod> {

	}
}
