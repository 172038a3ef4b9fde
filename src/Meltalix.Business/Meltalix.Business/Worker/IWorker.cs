/*
 * Contract for a logged job. Init binds the context, session and the worker's database row, Start
 * runs the job and returns a WorkerResult, and WorkerEvent passes that result to subscribers.
 */
using Common.SimpleLogger;
using NHibernate;

namespace Meltalix.Business.Worker
{
    public class WorkerResult
    {
        /// <summary>
        /// Stays false unless the job sets it, so new WorkerResult() means failure.
        /// </summary>
        public bool Success { get; set; }
    }

    public delegate void WorkerEventHandler(object sender, WorkerResult result);

    public interface IWorker
    {
        ISession Session { get; }
        Logger Log { get; }
        string WorkerName { get; }
        string Error { get; }
        event WorkerEventHandler WorkerEvent;
        void Init(ContextApp context, ISession session, bool autoRun, int idWorker, string workerName, string connectionName);
        void AddDBLog();
        WorkerResult Start();
    }
}
