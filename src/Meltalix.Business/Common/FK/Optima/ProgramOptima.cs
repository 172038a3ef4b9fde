/*
 * Adapts OptimaApp to IProgramFKClass. The constructor logs in, so a wrong company, operator or
 * password throws from new. The load methods then read the logged-in company's name, NIP and
 * invoices, and tag every result with the EVA id the caller passes.
 */
using Data;
using Data.Interfaces;
using Optima;
using System.Collections.Generic;
using System.Linq;

namespace Common.FK.Optima
{
    public class ProgramOptima : IProgramFKClass
    {
        private readonly OptimaApp app = new OptimaApp();

        public ProgramOptima(string user, string password, string company)
        {
            app.Login(user, password, company);
        }

        public SynchroData LoadSynchroData(string evaApiId)
        {
            return new SynchroData { EvaApiId = evaApiId, Nazwa = app.Firma.Nazwa, Nip = app.Firma.Nip };
        }

        public List<SynchroInvoice> LoadSynchroInvoices(string evaApiId)
        {
            // Makes one SynchroInvoice per company invoice, in the company's order, and each gets
            // the same evaApiId.
            return app.Firma.Faktury.Select(f => new SynchroInvoice
            {
                EvaApiId = evaApiId,
                Numer = f.Numer,
                Data = f.Data,
                Netto = f.Netto,
                Vat = f.Vat,
                Brutto = f.Brutto
            }).ToList();
        }

        public void Wyloguj()
        {
            app.Logout();
        }
    }
}
