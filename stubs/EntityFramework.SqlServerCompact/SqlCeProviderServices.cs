// Stand-in for the EF6 provider of SQL Server Compact 4.0 (EntityFramework.SqlServerCompact):
// the engine runs on Windows only and no registry serves it here, so every call says so.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;

namespace System.Data.Entity.SqlServerCompact
{
    public sealed class SqlCeProviderServices : DbProviderServices
    {
        public static SqlCeProviderServices Instance { get; } = new SqlCeProviderServices();

        private SqlCeProviderServices()
        {
        }

        private static NotSupportedException NotAvailable()
        {
            return new NotSupportedException("SQL Server Compact 4.0 is a Windows-only engine and is not available here.");
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            throw NotAvailable();
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            throw NotAvailable();
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            throw NotAvailable();
        }
    }
}
