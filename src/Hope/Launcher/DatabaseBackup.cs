using System;
using System.Collections.Generic;
using System.IO;
using Dradavex.Hope.Database;

namespace Dradavex.Hope.Launcher
{
    public static class DatabaseBackup
    {
        public static void Run()
        {
            // A frequency of zero turns scheduled backups off, and pruning is skipped too.
            if (SystemSettings.DatabaseBackupFrequencyInDays == 0)
                return;

            string filemask = "Altavex_{0}.bak";
            string filename = string.Format(filemask, DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            string folder = Config.DatabaseBackupLocation;

            if(!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            bool createBackup = true;

            // The mask only matches names this method writes, so other files in the folder are
            // never listed or deleted.
            var backupFiles = new List<string>(Directory.GetFiles(folder, "Altavex_????????_??????.bak"));
            if (backupFiles.Count > 0)
            {
                // The timestamp is zero-padded year-first, so sorting the names orders them oldest
                // to newest.
                backupFiles.Sort();
                string mostRecentBackUp = backupFiles[backupFiles.Count - 1];
                // Skips the eight-character "Altavex_" prefix to keep the 15-character
                // "yyyyMMdd_HHmmss" stamp.
                string dateString = Path.GetFileNameWithoutExtension(mostRecentBackUp).Substring(8, 15);
                DateTime lastBackupDate;

                //Check if the backup as made in the current frequency window
                if (DateTime.TryParseExact(dateString, "yyyyMMdd_HHmmss", null, System.Globalization.DateTimeStyles.None, out lastBackupDate) &&
                    lastBackupDate.AddDays(SystemSettings.DatabaseBackupFrequencyInDays) > DateTime.Now)
                    createBackup = false;
            }

            // A name that fails to parse counts as outdated, so a new backup is made.
            if (createBackup)
            {
                Dradavex.Hope.Database.DBService.BackupDatabase(folder, filename);
                // The new file goes last, so the oldest files come first for pruning.
                backupFiles.Add(Path.Combine(folder, filename));
            }

            //Clean backup files if too many exists
            for (int i = 0; i < backupFiles.Count - SystemSettings.MaximumNumberOfBackups; i++ )
            {
                try
                {
                    File.Delete(backupFiles[i]);
                }
                catch (Exception)
                {
                    //Possibly we removed a file while backing up. Don't bother, we'll delete it either way.
                }
                
            }
        }
    }
}
