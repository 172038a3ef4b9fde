/*
 * Contract for an accounting-program connection: load company data and invoices, then Wyloguj.
 */
using System.Collections.Generic;

namespace Data.Interfaces
{
    public interface IProgramFKClass
    {
        SynchroData LoadSynchroData(string evaApiId);
        List<SynchroInvoice> LoadSynchroInvoices(string evaApiId);
        void Wyloguj();
    }
}
