using System;

namespace Dradavex.Common
{

    /// <summary>
    /// Obtains information regarding the current operating system type.
    /// </summary>
    public static class OSInfo
    {
        /// <summary>
        /// Holds the current operating system type (if
        /// it has been determined.)
        /// </summary>
        private static OSType? _osType;


        /// <summary>
        /// Retrieves the <see cref="OSType"/> for the current
        /// operating system.
        /// </summary>
        public static OSType OsType
        {
            get
            {
                // Detection runs once and the result is cached for the life of the process.
                if (!_osType.HasValue)
                {
                    LoadOSType();
                }
                return _osType.Value;
            }
        }


        /// <summary>
        /// Discovers the current operating environment's
        /// <see cref="OSType"/>.
        /// </summary>
        private static void LoadOSType()
        {
            // Starts from Unknown, so any platform or version not matched below stays Unknown.
            _osType = OSType.Unknown;
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform == PlatformID.Win32NT)
            {
                // Major version 5 with minor 0 is mapped to Windows2000, and any other minor under
                // 5 to WindowsXp. Only 6.1 maps to Windows7; other 6.x versions stay Unknown.
                if (os.Version.Major == 5)
                {
                    if (os.Version.Minor == 0)
                    {
                        _osType = OSType.Windows2000;
                    }
                    else
                    {
                        _osType = OSType.WindowsXp;
                    }
                }
                else if (os.Version.Major == 6 &&
                        os.Version.Minor == 1) {
                    _osType = OSType.Windows7;
                }
            }
        }

    }

}
