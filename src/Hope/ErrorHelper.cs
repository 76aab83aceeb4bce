/*
 * Turns exceptions into Error records in a static pending list and, when saving is requested,
 * tries to save the pending records through DBService, newest first, each time one is added.
 * Records saved without failure leave the list, and the rest stay for a later call. UnsavedErrors
 * hands out the list itself. After each attempt, ErrorRaised reports the text of the record just
 * added.
 */
using System;
using System.Collections.Generic;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Logging;

namespace Dradavex.Hope
{
	public static class ErrorHelper
	{
		private static readonly List<Error> _unsavedErrors = new List<Error>();
		public static event Action<string> ErrorRaised;

		private static void OnErrorRaised( string error )
		{
			if ( ErrorRaised != null )
			{
				ErrorRaised( error );
			}
		}

		public static List<Error> UnsavedErrors
		{
			get { return _unsavedErrors; }
		}

		/// <summary>
		/// Captures the current local time and the exception's own fields; the inner exception is
		/// kept as its full ToString text, or null when there is none.
		/// </summary>
		private static Error ConvertToError( Exception ex )
		{
			var error = new Error
			            	{
			            		DateTime = DateTime.Now,
			            		Message = ex.Message,
			            		Stacktrace = ex.StackTrace,
			            		Source = ex.Source,
			            		InnerException = ex.InnerException != null ? ex.InnerException.ToString() : null
			            	};
			return error;
		}

		public static void AddException( Exception exception )
		{
			AddException( exception, true );
		}

		public static void AddException( Exception exception, bool addToDatabase )
		{
			Log.Debug( "AddException: " + exception );
			_unsavedErrors.Add( ConvertToError( exception ) );
			// Taken before any save removes entries, so it is the record just added above.
			Error lastUnsavedError = null;
			if ( _unsavedErrors.Count > 0 )
			{
				lastUnsavedError = _unsavedErrors[_unsavedErrors.Count - 1];
			}

			// Walking backwards keeps RemoveAt from shifting entries not yet visited; with
			// addToDatabase false nothing is saved and all records stay.
			for ( int index = _unsavedErrors.Count - 1; index >= 0; index-- )
			{
				try
				{
					if ( addToDatabase )
					{
						var serviceResult = DBService.Instance.Save( _unsavedErrors[index] );
						if ( !serviceResult.HasFailed )
						{
							_unsavedErrors.RemoveAt( index );
						}
					}
				}
				catch ( Exception ex )
				{
					// The failure is kept once and the rest wait for the next call: another try
					// would fail the same way and add an error each time.
					_unsavedErrors.Add( ConvertToError( ex ) );
					break;
				}
			}

			string firstText = "";
			if ( lastUnsavedError != null )
			{
				// Uses the first of Message, Source and Stacktrace that is not null.
				firstText = lastUnsavedError.Message ?? lastUnsavedError.Source ?? lastUnsavedError.Stacktrace;
			}

			OnErrorRaised( firstText );
		}
	}
}
