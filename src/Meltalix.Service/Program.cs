/*
 * Command-line entry point. It opens the database from the Meltalix connection string, then either
 * imports client scan files ("import") or runs one EVA synchronization for a worker id ("synchro
 * <id>"). It returns 0 on success, 1 when the sync fails and 2 for any other arguments.
 */
using Meltalix.Business;
using Meltalix.Business.Worker;
using Meltalix.DB;
using Meltalix.EVA;
using Meltalix.EVA.Helpers;
using NHibernate;
using System;
using System.Configuration;

namespace Meltalix.Service
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // A missing Meltalix connection-string entry throws NullReferenceException before
            // anything runs.
            ISessionFactory factory = SessionFactoryBuilder.Build(ConfigurationManager.ConnectionStrings["Meltalix"].ConnectionString);
            using (ISession session = factory.OpenSession())
            {
                if (args.Length == 1 && args[0] == "import")
                {
                    ClientFilesWorker files = new ClientFilesWorker();
                    // Each import message is printed as it is raised.
                    files.ImportFileEvent += e => Console.WriteLine(e.Message);
                    files.GetClientFiles(session);
                    return 0;
                }
                // args[1] must be an integer, or int.Parse throws.
                if (args.Length == 2 && args[0] == "synchro")
                {
                    // Credentials go into the static ContextApp properties before the worker
                    // starts.
                    ContextApp.EvaApiUser = ConfigurationManager.AppSettings["EvaApiUser"];
                    ContextApp.EvaApiPassword = ConfigurationManager.AppSettings["EvaApiPassword"];
                    // The context gets a second session of its own, separate from the one given to
                    // Init, which the worker's log row uses.
                    ContextApp context = new ContextApp
                    {
                        Licencja = new Licencja { ServiceEvaUrl = ConfigurationManager.AppSettings["ServiceEvaUrl"] },
                        DbSession = factory.OpenSession()
                    };
                    IWorker worker = new EvaSynchroWorker();
                    // autoRun is false, so the Start call below runs the job exactly once and its
                    // result decides the exit code.
                    worker.Init(context, session, false, int.Parse(args[1]), "EvaSynchro", "Meltalix");
                    bool success = worker.Start().Success;
                    Console.WriteLine(success ? "Synchronizacja zakończona" : "Synchronizacja nieudana");
                    return success ? 0 : 1;
                }
            }
            // Reached for any other arguments, after the session is closed.
            Console.WriteLine("Użycie: Meltalix.Service import | synchro <idWorker>");
            return 2;
        }
    }
}
