/*
 * Describes one month by its number plus long and short display texts, as a read-only value whose
 * equality and hash use all three fields, so two separately built items with equal fields match in
 * lookups.
 */
using System;

namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
	public class MonthItem : IEquatable<MonthItem>
	{
		private readonly string _longText;
		private readonly int _monthNumber;
		private readonly string _shortText;
		public string LongText { get { return _longText; } }
		public string ShortText { get { return _shortText; } }
		public int MonthNumber { get { return _monthNumber; } }

		public MonthItem( int monthNumber, string longText, string shortText )
		{
			_longText = longText;
			_shortText = shortText;
			_monthNumber = monthNumber;
		}

		/// <summary>
		/// Texts are compared with the static object.Equals, which treats two nulls as equal and a
		/// single null as unequal.
		/// </summary>
		public bool Equals( MonthItem monthItem )
		{
			if ( monthItem == null )
			{
				return false;
			}

			if ( !Equals( _longText, monthItem._longText ) )
			{
				return false;
			}

			if ( !Equals( _shortText, monthItem._shortText ) )
			{
				return false;
			}

			if ( _monthNumber != monthItem._monthNumber )
			{
				return false;
			}

			return true;
		}

		public override bool Equals( object obj )
		{
			if ( ReferenceEquals( this, obj ) )
			{
				return true;
			}

			// A non-MonthItem object casts to null and so compares unequal.
			return Equals( obj as MonthItem );
		}

		/// <summary>
		/// Mixes the fields with factor 29: with text hashes a and b and month 3 the result is 841a
		/// + 29b + 3, wrapping on overflow; both texts must be non-null here.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = _longText.GetHashCode();
			hash = 29*hash + _shortText.GetHashCode();
			hash = 29*hash + _monthNumber;

			return hash;
		}
	}
}
