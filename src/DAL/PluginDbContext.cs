/*
 * Entity Framework context stored in a SQL Server Compact file under the host's data storage
 * directory. Each construction builds the connection string from a chain of static properties: the
 * host storage root, a subfolder named after this assembly, and a file named after the executing
 * assembly with an .sdf extension. It then creates the database file if it does not exist yet.
 */
using System.IO;
using System.Data.Entity;
using System.Reflection;

namespace Resto.Front.Api.SOP597.DAL
{
    [DbConfigurationType(typeof(DBContextConfig))]
    internal class PluginDbContext : DbContext
    {
        private const string ConnectionStringFormat = "Persist Security Info = False; Data Source = {0}; File Mode = 'Read Write'; " +
                                                      "Max Database Size = 2048; SSCE:Default Lock Timeout=300000; Flush interval = 1";

        private static string _storageFolderPath;
        private static string ConnectionString => string.Format(ConnectionStringFormat, DatabaseFileFullPath);
        private static string DatabaseFileFullPath => Path.Combine(StorageFolderPath, DbFileName);
        /// <summary>
        /// Only the combined path is cached. The directory is created on every read, which does
        /// nothing if it already exists, so the folder is present before the file is opened.
        /// </summary>
        private static string StorageFolderPath
        {
            get
            {
                if (string.IsNullOrEmpty(_storageFolderPath))
                {
                    _storageFolderPath = Path.Combine(RootFolderName, SubFolderName);
                }
                Directory.CreateDirectory(_storageFolderPath);
                return _storageFolderPath;
            }
        }
        private static string SubFolderName => typeof(PluginDbContext).Assembly.GetName().Name;
        private static string DbFileName => Assembly.GetExecutingAssembly().GetName().Name + ".sdf";
        private static string RootFolderName => PluginContext.Integration.GetDataStorageDirectoryPath();

        public PluginDbContext() : base(ConnectionString)
        {
            // Only the first construction creates the file; later constructions find it already
            // there.
            Database.CreateIfNotExists();
        }
    }
}
