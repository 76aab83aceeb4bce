/*
 * The Parameters that a Query binds to its command, in the order they were added.
 */
using System.Collections.Generic;

namespace Dradavex.ORM.Queries.Objects {
	public class ParameterCollection : List<Parameter> {
	}
}
