/*
 * Base class for jobs. Init must run first, because it sets the session, the worker row and the
 * log file that every later step uses. Start calls the overridable DoWork and turns any exception
 * into a failed result with Error set. It then writes one WorkersLog row in its own transaction
 * and raises WorkerEvent.
 */
using Common.SimpleLogger;
using Meltalix.DB.Model;
using NHibernate;
using System;
using System.IO;

namespace Meltalix.Business.Worker
{
    public class WorkerCore
    {
        protected ContextApp context;
        protected Workers workerData;
        private WorkerResult result;

        public event WorkerEventHandler WorkerEvent;

        public ISession Session { get; private set; }
        public Logger Log { get; private set; }
        public string WorkerName { get; private set; }
        public string ConnectionName { get; private set; }
        public string Error { get; protected set; }

        public void Init(ContextApp context, ISession session, bool autoRun, int idWorker, string workerName, string connectionName)
        {
            this.context = context;
            Session = session;
            WorkerName = workerName;
            ConnectionName = connectionName;
            // Get returns null for an unknown id, and the log row is then saved without a worker.
            workerData = session.Get<Workers>(idWorker);
            // The log file is named after the worker and kept in the program folder, so workers
            // with the same name share one file.
            Log = new Logger(Path.Combine(AppContext.BaseDirectory, workerName + ".log"));
            if (autoRun)
            {
                // With autoRun, the result of Start goes only to WorkerEvent subscribers, so they
                // must attach before Init.
                Start();
            }
        }

        /// <summary>
        /// The base version only logs and returns a failed result. Subclasses override it with the
        /// real work.
        /// </summary>
        public virtual WorkerResult DoWork()
        {
            Log.Info("Start: " + WorkerName);
            return new WorkerResult();
        }

        public WorkerResult Start()
        {
            try
            {
                result = DoWork();
            }
            catch (Exception ex)
            {
                // Only the message is kept, not the exception type or stack trace.
                Error = ex.Message;
                result = new WorkerResult();
            }
            // The log row is written after failures too. If saving it throws, the exception leaves
            // Start and WorkerEvent is not raised.
            AddDBLog();
            WorkerEvent?.Invoke(this, result);
            return result;
        }

        /// <summary>
        /// Needs an earlier Start, because it reads the stored result.
        /// </summary>
        public void AddDBLog()
        {
            using (ITransaction transaction = Session.BeginTransaction())
            {
                Session.Save(new WorkersLog { Worker = workerData, Data = DateTime.Now, Success = result.Success, Error = Error });
                transaction.Commit();
            }
        }
    }
}
