/*
 * Persistent entities: clients with their Optima login, scan folder and EVA settings, records of
 * scanned documents, workers with FK credentials, and one log row per worker run.
 */
using Common.Enums;
using System;

namespace Meltalix.DB.Model
{
    /// <summary>
    /// Members are virtual so that NHibernate can create proxy subclasses for lazy loading.
    /// </summary>
    public class Kontrahenci
    {
        public virtual int Id { get; set; }
        public virtual string OptimaLogin { get; set; }
        /// <summary>
        /// Folder scanned for sales documents, as the import test sets it.
        /// </summary>
        public virtual string ScanSale { get; set; }
        public virtual bool EvaEnable { get; set; }
        /// <summary>
        /// May be null. The sync test expects a client without an id to be reported and skipped.
        /// </summary>
        public virtual string EvaApiId { get; set; }
        public virtual bool Aktywny { get; set; }
    }

    public class DaneFaktury
    {
        public virtual int Id { get; set; }
        public virtual DateTime DataSkanowania { get; set; }
        public virtual string PdfName { get; set; }
        public virtual Kontrahenci Kontrahent { get; set; }
        public virtual DaneFakturyStatus Status { get; set; }
        public virtual TypRejestruView TypeDoc { get; set; }
    }

    public class Workers
    {
        public virtual int Id { get; set; }
        public virtual string UserFk { get; set; }
        public virtual string PassFk { get; set; }
    }

    public class WorkersLog
    {
        public virtual int Id { get; set; }
        /// <summary>
        /// Null when the worker row was not found at Init.
        /// </summary>
        public virtual Workers Worker { get; set; }
        public virtual DateTime Data { get; set; }
        public virtual bool Success { get; set; }
        public virtual string Error { get; set; }
    }
}
