using System;
using System.Data.SqlClient;

namespace Torritix.Tuning.SQLSvr.ConnectionPoolWrapper
{
    /// <summary>
    /// Reads connection profiles: the SQL Server connection strings that they keep.
    /// </summary>
    public static class TConnectionManager
    {
        /// <summary>
        /// The profile's connection string with its keywords in their canonical names; a
        /// malformed profile raises ArgumentException.
        /// </summary>
        public static string ReverseConnectionString(string aProfile)
        {
            return new SqlConnectionStringBuilder(aProfile).ConnectionString;
        }

        /// <summary>
        /// True when the profile parses and names a data source.
        /// </summary>
        public static bool CheckConnProfile(string aProfile)
        {
            try
            {
                return !string.IsNullOrEmpty(new SqlConnectionStringBuilder(aProfile).DataSource);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
