/*
 * List of months; GetMonth returns the first item with the given number, or null if none matches.
 */
using System.Collections.Generic;

namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
	public class MonthItemCollection : List<MonthItem>
	{
		public MonthItem GetMonth( int monthNumber )
		{
			return Find( item => item.MonthNumber == monthNumber );
		}
	}
}
