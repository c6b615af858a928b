using System;
using System.Configuration;

namespace Obneza.HsHotelDAL
{
    /// <summary>
    /// Reads and writes the program's XML configuration file (MealBusiness.exe.config).
    /// </summary>
    public static class XmlConfigurationFileRW
    {
        /// <summary>
        /// The connection string of the accounting package's database; empty until one is saved.
        /// </summary>
        public static string GJPConnectionString
        {
            get
            {
                ConnectionStringSettings setting = OpenConfiguration().ConnectionStrings.ConnectionStrings["GJPConnectionString"];
                return setting == null ? string.Empty : setting.ConnectionString;
            }
            set
            {
                Configuration configuration = OpenConfiguration();
                configuration.ConnectionStrings.ConnectionStrings.Remove("GJPConnectionString");
                configuration.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings("GJPConnectionString", value, "System.Data.SqlClient"));
                configuration.Save();
            }
        }

        /// <summary>
        /// The program's own database connection (the one every TableAdapter uses).
        /// </summary>
        public static ConnectionStringSettings HsHotelDALConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["HsHotelDALConnectionString"]; }
        }

        private static Configuration OpenConfiguration()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// The value of a "key=value" line of an INI file (in any section); empty when the file or
        /// the key is missing.
        /// </summary>
        public static string IniReadValue(string key, string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return string.Empty;
            }
            foreach (string line in System.IO.File.ReadAllLines(path))
            {
                int equals = line.IndexOf('=');
                if (equals > 0 && line.Substring(0, equals).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(equals + 1).Trim();
                }
            }
            return string.Empty;
        }
    }
}
