/*
 * Creates new invoice-data records for scanned files in the given NHibernate session. Saving does
 * not commit, so the caller's transaction decides whether the records persist.
 */
using Common.Enums;
using Meltalix.DB.Model;
using NHibernate;
using System;
using System.IO;

namespace Meltalix.EVA.Helpers
{
    public class ScanDocumentCreator
    {
        public static void AddScanDoc(Kontrahenci k, ISession session, FileInfo _fi,
            string done_dir, TypRejestruView typ_rej, int i)
        {
            // The name is scan_, the current day as ddMMyyyy, the time down to milliseconds and
            // the batch index, and it keeps the source extension.
            string dest_file = Path.Combine(done_dir, string.Format("scan_{0}_{1}_{2}{3}", DateTime.Now.ToString("ddMMyyyy"), DateTime.Now.ToString("hhmmssfff"), i, _fi.Extension));
            _fi.MoveTo(dest_file);
            DaneFaktury df = new DaneFaktury
            {
                DataSkanowania = DateTime.Now,
                PdfName = dest_file,
                Kontrahent = k,
                Status = DaneFakturyStatus.NOWY,
                TypeDoc = typ_rej
            };

            session.Save(df);

        }
        /// <summary>
        /// Unlike AddScanDoc, this does not move the file; dest_file is stored exactly as given.
        /// </summary>
        public static void AddScanFileDoc(Kontrahenci k, ISession session, string dest_file,
            TypRejestruView typ_rej, int i)
        {
            DaneFaktury df = new DaneFaktury
            {
                DataSkanowania = DateTime.Now,
                PdfName = dest_file,
                Kontrahent = k,
                Status = DaneFakturyStatus.NOWY,
                TypeDoc = typ_rej
            };

            session.Save(df);

        }
    }
}
