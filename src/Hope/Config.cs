/*
 * Keeps the user's settings as static properties that read and write named entries through
 * Configurator: window layout, usage counters, calendar save, export and print choices, storage
 * paths and calendar display. Each getter passes Configurator a default, so a missing entry reads
 * as that default. Each setter first reads the current value through its own getter and writes
 * only when the new value differs, so assigning the default to an unset key leaves the key absent.
 * The three path settings remove their key on null or empty input, which brings the computed
 * default back, and the one enum setting is stored as text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Config;
using Dradavex.View.Controls.Custom;

namespace Dradavex.Hope
{
	public class Config
	{
		#region general
		/// <summary>
		/// Defaults to Point.Empty, the point (0, 0), when no location is stored.
		/// </summary>
		public static Point MainFormLocation
		{
			get { return Configurator.GetPoint( "MainForm.Location", Point.Empty ); }
			set
			{
				// The getter is read before each write, so a value equal to the stored one, or to
				// the default while nothing is stored, causes no write; e.g. assigning Point.Empty
				// on a fresh config leaves the key absent.
				if ( MainFormLocation != value )
				{
					Configurator.Set( "MainForm.Location", value );
				}
			}
		}

		public static Size MainFormSize
		{
			// Size.Empty, 0 by 0, is the default, the same value a missing entry reads as.
			get { return Configurator.GetSize( "MainForm.Size", Size.Empty ); }
			set
			{
				if ( MainFormSize != value )
				{
					Configurator.Set( "MainForm.Size", value );
				}
			}
		}

		public static bool IsMainFormMaximized
		{
			get { return Configurator.GetBool( "MainForm.IsMaximized", false ); }
			set
			{
				if ( IsMainFormMaximized != value )
				{
					Configurator.Set( "MainForm.IsMaximized", value );
				}
			}
		}

		public static bool WelcomeFormShowOnNextStart
		{
			// Defaults to true, so a fresh config counts as showing the welcome form; only a
			// stored false turns it off.
			get { return Configurator.GetBool( "WelcomeForm.ShowOnNextStart", true ); }
			set
			{
				if ( WelcomeFormShowOnNextStart != value )
				{
					Configurator.Set( "WelcomeForm.ShowOnNextStart", value );
				}
			}
		}

		/// <summary>
		/// Each counter starts at 0 and has no increment of its own: one step is a read followed by
		/// an assignment, e.g. read 4, assign 5, and assigning the same number writes nothing.
		/// </summary>
		public static int NumberOfReservationsCreatedWithCalendar
		{
			get { return Configurator.GetInt( "NumberOfReservationsCreatedWithCalendar", 0 ); }
			set
			{
				if ( NumberOfReservationsCreatedWithCalendar != value )
				{
					Configurator.Set( "NumberOfReservationsCreatedWithCalendar", value );
				}
			}
		}

		public static int NumberOfReservationsMovedWithCalendar
		{
			get { return Configurator.GetInt( "NumberOfReservationsMovedWithCalendar", 0 ); }
			set
			{
				if ( NumberOfReservationsMovedWithCalendar != value )
				{
					Configurator.Set( "NumberOfReservationsMovedWithCalendar", value );
				}
			}
		}

		public static int NumberOfReservationsStatusChangedWithCalendar
		{
			get { return Configurator.GetInt( "NumberOfReservationsStatusChangedWithCalendar", 0 ); }
			set
			{
				if ( NumberOfReservationsStatusChangedWithCalendar != value )
				{
					Configurator.Set( "NumberOfReservationsStatusChangedWithCalendar", value );
				}
			}
		}

		public static int NumberOfReservationsEnddateChangedWithCalendar
		{
			get { return Configurator.GetInt( "NumberOfReservationsEnddateChangedWithCalendar", 0 ); }
			set
			{
				if ( NumberOfReservationsEnddateChangedWithCalendar != value )
				{
					Configurator.Set( "NumberOfReservationsEnddateChangedWithCalendar", value );
				}
			}
		}

		public static int NumberOfReservationsStartdateChangedWithCalendar
		{
			get { return Configurator.GetInt( "NumberOfReservationsStartdateChangedWithCalendar", 0 ); }
			set
			{
				if ( NumberOfReservationsStartdateChangedWithCalendar != value )
				{
					Configurator.Set( "NumberOfReservationsStartdateChangedWithCalendar", value );
				}
			}
		}
		#endregion general

		#region calendar
		public static string SaveCalendarToDiscInitialDirectoryForDialog
		{
			// Reads as an empty string until a directory is stored.
			get { return Configurator.GetString( "SaveCalendarToDiscInitialDirectoryForDialog", string.Empty ); }
			set
			{
				if ( SaveCalendarToDiscInitialDirectoryForDialog != value )
				{
					Configurator.Set( "SaveCalendarToDiscInitialDirectoryForDialog", value );
				}
			}
		}

		public static string ExportCalendarToDiscInitialDirectoryForDialog
		{
			get { return Configurator.GetString( "ExportCalendarToDiscInitialDirectoryForDialog", string.Empty ); }
			set
			{
				if ( ExportCalendarToDiscInitialDirectoryForDialog != value )
				{
					Configurator.Set( "ExportCalendarToDiscInitialDirectoryForDialog", value );
				}
			}
		}

		public static int[] ExportCalendarToDiscSelectedMonths
		{
			// With nothing stored, the default is a new empty int array built on each read.
			get { return Configurator.GetIntArray( "ExportCalendarToDiscSelectedMonths", new int[0] ); }
			set
			{
				if ( ExportCalendarToDiscSelectedMonths != value )
				{
					Configurator.Set( "ExportCalendarToDiscSelectedMonths", value );
				}
			}
		}

		public static Color ExportCalendarToDiscOccupiedColor
		{
			// Red is the color read back while none is stored.
			get { return Configurator.GetColor( "ExportCalendarToDiscOccupiedColor", Color.Red ); }
			set
			{
				if ( ExportCalendarToDiscOccupiedColor != value )
				{
					Configurator.Set( "ExportCalendarToDiscOccupiedColor", value );
				}
			}
		}

		public static bool ExportCalendarToDiscMergeAdjendingReservations
		{
			get { return Configurator.GetBool( "ExportCalendarToDiscMergeAdjendingReservations", true ); }
			set
			{
				if ( ExportCalendarToDiscMergeAdjendingReservations != value )
				{
					Configurator.Set( "ExportCalendarToDiscMergeAdjendingReservations", value );
				}
			}
		}

		public static bool SaveCalendarShowGuestNames
		{
			get { return Configurator.GetBool( "SaveCalendarShowGuestNames", true ); }
			set
			{
				if ( SaveCalendarShowGuestNames != value )
				{
					Configurator.Set( "SaveCalendarShowGuestNames", value );
				}
			}
		}

		public static bool PrintCalendarShowGuestNames
		{
			get { return Configurator.GetBool( "PrintCalendarShowGuestNames", true ); }
			set
			{
				if ( PrintCalendarShowGuestNames != value )
				{
					Configurator.Set( "PrintCalendarShowGuestNames", value );
				}
			}
		}

		public static string PrintCalendarPrinterName
		{
			// Empty string when no printer name is stored.
			get { return Configurator.GetString( "PrintCalendarPrinterName", string.Empty ); }
			set
			{
				if ( PrintCalendarPrinterName != value )
				{
					Configurator.Set( "PrintCalendarPrinterName", value );
				}
			}
		}

		public static bool PrintCalendarLandscape
		{
			get { return Configurator.GetBool( "PrintCalendarLandscape", true ); }
			set
			{
				if ( PrintCalendarLandscape != value )
				{
					Configurator.Set( "PrintCalendarLandscape", value );
				}
			}
		}
		#endregion calendar

		#region database
		public static string DatabaseLocation
		{
			// The default argument is evaluated on every read, before Configurator looks at the
			// key, so FileHelper is called even when a location is stored.
			get { return Configurator.GetString( "DatabaseLocation", FileHelper.CreateApplicationDataLocation() ); }
			set
			{
				if ( DatabaseLocation != value )
				{
					// Null or empty removes the entry instead of storing a blank path, so the next
					// read returns the computed default again.
					if ( string.IsNullOrEmpty( value ) )
					{
						Configurator.Remove( "DatabaseLocation" );
					}
					else
					{
						Configurator.Set( "DatabaseLocation", value );
					}
				}
			}
		}

		public static string DatabaseBackupLocation
		{
			// Default comes from the same FileHelper call given a Backups subfolder argument, and
			// it is also evaluated on every read.
			get { return Configurator.GetString( "DatabaseBackupLocation", FileHelper.CreateApplicationDataLocation( @"Backups" ) ); }
			set
			{
				if ( DatabaseBackupLocation != value )
				{
					// Same rule as DatabaseLocation: clearing removes the key and brings the
					// default back.
					if ( string.IsNullOrEmpty( value ) )
					{
						Configurator.Remove( "DatabaseBackupLocation" );
					}
					else
					{
						Configurator.Set( "DatabaseBackupLocation", value );
					}
				}
			}
		}
		#endregion database

		#region general
		public static string ReportDataLocation
		{
			// Default is a Reports folder under Application.StartupPath, the folder of the running
			// executable.
			get { return Configurator.GetString( "ReportDataLocation", Path.Combine( Application.StartupPath, "Reports" ) ); }
			set
			{
				if ( ReportDataLocation != value )
				{
					// Clearing removes the key, so reads fall back to the Reports folder beside
					// the executable.
					if ( string.IsNullOrEmpty( value ) )
					{
						Configurator.Remove( "ReportDataLocation" );
					}
					else
					{
						Configurator.Set( "ReportDataLocation", value );
					}
				}
			}
		}

		public static bool ShowRoomTypeOnCalendar
		{
			get { return Configurator.GetBool( "ShowRoomTypeOnCalendar", true ); }
			set
			{
				if ( ShowRoomTypeOnCalendar != value )
				{
					Configurator.Set( "ShowRoomTypeOnCalendar", value );
				}
			}
		}

		public static string CalendarFontName
		{
			// Arial is the default font name; CalendarFontSize below defaults to 8.
			get { return Configurator.GetString( "CalendarFontName", "Arial" ); }
			set
			{
				if ( CalendarFontName != value )
				{
					Configurator.Set( "CalendarFontName", value );
				}
			}
		}

		public static int CalendarFontSize
		{
			get { return Configurator.GetInt( "CalendarFontSize", 8 ); }
			set
			{
				if ( CalendarFontSize != value )
				{
					Configurator.Set( "CalendarFontSize", value );
				}
			}
		}

		public static bool ShowMoreInformationQuestionMarks
		{
			get { return Configurator.GetBool( "ShowMoreInformationQuestionMarks", true ); }
			set
			{
				if ( ShowMoreInformationQuestionMarks != value )
				{
					Configurator.Set( "ShowMoreInformationQuestionMarks", value );
				}
			}
		}

		public static bool ShowTwitterMessage
		{
			get { return Configurator.GetBool( "ShowTwitterMessage", true ); }
			set
			{
				if ( ShowTwitterMessage != value )
				{
					Configurator.Set( "ShowTwitterMessage", value );
				}
			}
		}

		public static string HideTwitterMessage
		{
			// Empty-string default; unlike the path settings, an empty value is stored as given
			// rather than removed.
			get { return Configurator.GetString( "HideTwitterMessage", "" ); }
			set
			{
				if ( HideTwitterMessage != value )
				{
					Configurator.Set( "HideTwitterMessage", value );
				}
			}
		}

		public static string UserEmailAddress
		{
			// Empty string until an address is stored; the setter stores any text as given,
			// without checking its form.
			get { return Configurator.GetString( "UserEmailAddress", "" ); }
			set
			{
				if ( UserEmailAddress != value )
				{
					Configurator.Set( "UserEmailAddress", value );
				}
			}
		}
		#endregion general

		/// <summary>
		/// Kept under the key LockedState, which differs from the property name, and defaults to
		/// Off.
		/// </summary>
		public static ToggleToolStripButton.ToggleState CalendarLockedState
		{
			get { return GetEnum( "LockedState", ToggleToolStripButton.ToggleState.Off ); }
			set
			{
				if ( CalendarLockedState != value )
				{
					// Stored as the member's name text, e.g. Off, which GetEnum parses back on the
					// next read.
					Configurator.Set( "LockedState", value.ToString() );
				}
			}
		}

		/// <summary>
		/// Reads the key as a string with the default's name as fallback, then converts it with
		/// Enum.Parse; T must be an enum, and stored text that is neither a member name nor a
		/// number makes Enum.Parse throw.
		/// </summary>
		private static T GetEnum<T>( string key, T defaultValue )
		{
			return (T) Enum.Parse( typeof( T ), Configurator.GetString( key, defaultValue.ToString() ) );
		}
	}
}
