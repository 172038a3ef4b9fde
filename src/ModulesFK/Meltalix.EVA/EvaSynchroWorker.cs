/*
 * Runs one EVA synchronization as a background worker: DoWork decrypts the stored password, passes
 * the credentials and the shared context to a SynchroItem, and writes its progress messages to the
 * worker log. The IWorker members are explicit implementations that only pass through to the
 * inherited WorkerCore members.
 */
using Common.SimpleLogger;
using Meltalix.Business;
using Meltalix.Business.ExternalApi;
using Meltalix.Business.Worker;
using Meltalix.DB;
using Meltalix.EVA.Events;
using Meltalix.Lang;
using NHibernate;
using System;

namespace Meltalix.EVA
{
    public class EvaSynchroWorker : WorkerCore, IWorker
	{
		public EvaSynchroWorker() : base()
		{
		}

		public override WorkerResult DoWork()
        {
            WorkerResult result = new WorkerResult();

            // The base call sits outside the try, so anything it throws reaches the caller instead
            // of being logged here.
            base.DoWork();
            try
            {
                SynchroItem item = new SynchroItem(workerData.UserFk, Common.Functions.Converters.Decrypt(workerData.PassFk), context);
                item.EvaSynchroEvent += Item_EvaSynchroEvent;
                item.Synchronize();
                // Success is set only when Synchronize returns normally; on any exception the
                // result keeps its default and only the exception message is logged.
                result.Success = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

            return result;
		}

		private void Item_EvaSynchroEvent(EvaSynchroEvent e)
		{
            Log.Info(e.Message);
		}

		#region IWorker
		ISession IWorker.Session => Session;
		Logger IWorker.Log => Log;
		string IWorker.WorkerName => WorkerName;
		string IWorker.Error => Error;
		void IWorker.Init(ContextApp context, ISession session, bool autoRun, int idWorker, string workerName, string connectionName)
		{
			Init(context, session, autoRun, idWorker, workerName, connectionName);
		}

		void IWorker.AddDBLog()
		{
			AddDBLog();
		}

		event WorkerEventHandler IWorker.WorkerEvent
		{
			add
			{
				WorkerEvent += value;
			}

			remove
			{
				WorkerEvent -= value;
			}
		}

		WorkerResult IWorker.Start() => Start();

        #endregion
    }
}
