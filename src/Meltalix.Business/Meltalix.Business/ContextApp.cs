/*
 * The EVA credentials and FK program type are static, so every context shares them, while the
 * licence and database session belong to one instance.
 */
using Common.Enums;
using NHibernate;

namespace Meltalix.Business
{
    public class ContextApp
    {
        public static string EvaApiUser { get; set; }
        public static string EvaApiPassword { get; set; }
        public static ProgramFkTyp PROGRAM_TYP { get; set; }

        public Licencja Licencja { get; set; }
        public ISession DbSession { get; set; }
    }

    public class Licencja
    {
        public string ServiceEvaUrl { get; set; }
    }
}
