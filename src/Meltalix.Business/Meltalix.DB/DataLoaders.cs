/*
 * Loads clients ordered by Id: all of them by default, or only the active ones.
 */
using Meltalix.DB.Model;
using NHibernate;
using System.Collections.Generic;
using System.Linq;

namespace Meltalix.DB
{
    public static class DataLoaders
    {
        public static List<Kontrahenci> LoadKontrahenci(ISession session, bool onlyActive = false)
        {
            // When onlyActive is false the condition is true for every row, and when it is true
            // only Aktywny rows pass.
            return session.Query<Kontrahenci>().Where(k => k.Aktywny || !onlyActive).OrderBy(k => k.Id).ToList();
        }
    }
}
