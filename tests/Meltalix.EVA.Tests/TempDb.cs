/*
 * A SQLite file with the program's schema in a new temporary folder. The schema is created because
 * the file does not exist yet, and Dispose removes the folder.
 */
using Meltalix.DB;
using Microsoft.Data.Sqlite;
using NHibernate;
using System;
using System.IO;

namespace Meltalix.EVA.Tests
{
    // A SQLite file of the program's schema in a temporary folder, removed afterwards.
    public sealed class TempDb : IDisposable
    {
        /// <summary>
        /// Initialized before the constructor body runs, so the Build call below can use it.
        /// </summary>
        public string Dir { get; } = Directory.CreateTempSubdirectory("meltalix").FullName;
        public ISessionFactory Factory { get; }

        public TempDb()
        {
            Factory = SessionFactoryBuilder.Build("Data Source=" + Path.Combine(Dir, "meltalix.db"));
        }

        /// <summary>
        /// Saves the entity in a short session of its own and returns it with its generated Id, so
        /// tests can use row.Id.
        /// </summary>
        public T Add<T>(T entity)
        {
            using (ISession session = Factory.OpenSession())
            {
                session.Save(entity);
                session.Flush();
            }
            return entity;
        }

        public void Dispose()
        {
            Factory.Dispose();
            // Releases pooled connections that keep the database file open, so that
            // Directory.Delete can remove it.
            SqliteConnection.ClearAllPools();
            Directory.Delete(Dir, true);
        }
    }
}
