/*
 * Builds the NHibernate session factory for a SQLite file and creates the schema only when that
 * file does not exist yet.
 */
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using Meltalix.DB.Model;
using Microsoft.Data.Sqlite;
using NHibernate;
using NHibernate.Tool.hbm2ddl;
using System.IO;

namespace Meltalix.DB
{
    public static class SessionFactoryBuilder
    {
        public static ISessionFactory Build(string connectionString)
        {
            // Checked before configuring, because the schema export below opens the database and
            // would create the file. A relative Data Source resolves against the current
            // directory.
            bool isNew = !File.Exists(new SqliteConnectionStringBuilder(connectionString).DataSource);
            return Fluently.Configure()
                .Database(MsSqliteConfiguration.Standard.ConnectionString(connectionString))
                .Mappings(m => m.FluentMappings.AddFromAssemblyOf<Kontrahenci>())
                .ExposeConfiguration(c =>
                {
                    if (isNew)
                    {
                        // Create(false, true) runs the DDL on the database without printing it. An
                        // existing file is never altered here, so a schema change needs a new
                        // file.
                        new SchemaExport(c).Create(false, true);
                    }
                })
                .BuildSessionFactory();
        }
    }
}
