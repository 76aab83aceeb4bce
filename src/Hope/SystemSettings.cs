using Dradavex.Config;

namespace Dradavex.Hope
{
	/// <summary>
	/// Settings the user does not edit in the options form; read through Configurator like Config,
	/// each getter supplying the default used when the key is absent.
	/// </summary>
	public static class SystemSettings
	{
		public static bool HighGraphicalQuality
		{
			get { return Configurator.GetBool( "HighGraphicalQuality", true ); }
		}

		public static bool CheckForNewVersionOnStartup
		{
			get { return Configurator.GetBool( "CheckForNewVersionOnStartup", true ); }
		}

		/// <summary>
		/// Zero turns the automatic backup off.
		/// </summary>
		public static int DatabaseBackupFrequencyInDays
		{
			get { return Configurator.GetInt( "DatabaseBackupFrequencyInDays", 1 ); }
		}

		public static int MaximumNumberOfBackups
		{
			get { return Configurator.GetInt( "MaximumNumberOfBackups", 10 ); }
		}
	}
}
