/*
 * Entity Framework configuration that registers the SQL Server Compact 4.0 provider services;
 * PluginDbContext picks it up through its DbConfigurationType attribute.
 */
using System.Data.Entity;
using System.Data.Entity.SqlServerCompact;

namespace Resto.Front.Api.SOP597.DAL
{
    internal class DBContextConfig : DbConfiguration
    {
        public DBContextConfig()
        {
            SetProviderServices("System.Data.SqlServerCe.4.0", SqlCeProviderServices.Instance);
        }
    }
}
