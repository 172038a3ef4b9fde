/*
 * Sends each EVA-enabled client's data from the accounting program to the EVA service. Synchronize
 * logs into the EVA API once, then for each client logs into the accounting program with the
 * stored credentials, uploads the client data and invoices, and logs out. An error for one client
 * is reported through EvaSynchroEvent and does not stop the others. SendOneClient uses the
 * credentials that only the user-and-password constructor sets.
 */
using Common.Enums;
using Meltalix.Business;
using Meltalix.Business.ExternalApi;
using Meltalix.DB;
using Meltalix.DB.Model;
using Meltalix.EVA.Events;
using Meltalix.Lang;
using NHibernate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Meltalix.EVA
{
    public class SynchroItem
    {
        public event EvaSynchroDelegate EvaSynchroEvent;

        private ContextApp context;

        public SynchroItem(string user, string pwd, ContextApp context) : this(context)
        {
            // An empty or null user is rejected before the program type is loaded.
            if (string.IsNullOrEmpty(user))
            {
                throw new Exception(MainLang.ProgramFkNoUser);
            }
            AppLoader.LoadProgramFkTyp();
            user_fk = user;
            pass_fk = pwd;
        }

        private readonly string user_fk = string.Empty;
        private readonly string pass_fk = string.Empty;

        public SynchroItem(ContextApp context)
        {
            this.context = context;
        }

        public void Synchronize()
        {
            using (EvaAPI api = new EvaAPI(context.Licencja.ServiceEvaUrl))
            {
                api.Login(ContextApp.EvaApiUser, ContextApp.EvaApiPassword);
                List<Kontrahenci> Firmy = DataLoaders.LoadKontrahenci(context.DbSession, true).Where(q => q.EvaEnable).ToList();
                int i = 1;
                foreach (Kontrahenci k in Firmy)
                {
                    try
                    {
                        SendOneClient(k, api);
                    }
                    catch (Exception ex)
                    {
                        SynchroEvent("Błąd SendOne [" + k.OptimaLogin + "] " + ex.Message);
                    }
                    finally {
                        // This runs even after a failure, so every client advances the counter;
                        // for example, the third of five reports 3/5.
                        SynchroEvent(string.Format(Langs.EVA.ZakonczonoWysylkeDanychFirmy, k.OptimaLogin, string.Format("{0}/{1}", i, Firmy.Count)) );
                        i++;
                    }
                }
            }
            // Closing the session and dropping the context means an instance synchronizes only
            // once.
            context.DbSession.Close();
            context = null;
            
        }

        public void SendOneClient(Kontrahenci k, EvaAPI api)
        {
            Data.Interfaces.IProgramFKClass program = Common.FK.Core.ProgramFkLogger.Login(ContextApp.PROGRAM_TYP, context, user_fk, pass_fk, k.OptimaLogin);

            SynchroOneClient(k, api, program);

            if (program != null)
            {
                program.Wyloguj();
            }

        }

        public void SynchroOneClient(Kontrahenci k, EvaAPI api, Data.Interfaces.IProgramFKClass program)
        {
            // Clients without an EVA identifier are reported and skipped, and SendOneClient still
            // logs out afterwards.
            if (string.IsNullOrEmpty(k.EvaApiId))
            {
                SynchroEvent(string.Format(Langs.EVA.DlaKlientaBrakIdentyfikatoraEvaApi, k.OptimaLogin));
                return;
            }
            SynchroEvent(MainLang.ZalogowanoDoKlienta + ": " + k.OptimaLogin);

            // Client data is sent before invoices, and both are keyed by the client's EVA
            // identifier.
            api.AddClientData(program.LoadSynchroData(k.EvaApiId));
            api.AddInvoicesData(program.LoadSynchroInvoices(k.EvaApiId));
            

        }


        private void SynchroEvent(string msg)
        {
            OnSynchroEvent(new EvaSynchroEvent(msg));
        }

        private void OnSynchroEvent(EvaSynchroEvent e)
        {
            EvaSynchroEvent?.Invoke(e);
        }

    }
}
