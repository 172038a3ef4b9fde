/*
 * Imports scanned documents for each client, using one database transaction per client: files in
 * the client's document folder are moved into its done folder and recorded as sale-register
 * invoice entries. A failure on any file rolls back that client's transaction, clears the session
 * and moves the files already moved back to their source paths. Processing then continues with the
 * next client. Progress and problems are reported through ImportFileEvent.
 */
using Common.Enums;
using Meltalix.Business.Wrappers;
using Meltalix.DB;
using Meltalix.DB.Model;
using Meltalix.EVA.Events;
using Meltalix.EVA.Langs;
using NHibernate;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meltalix.EVA.Helpers
{
    public class ClientFilesWorker
    {
        public event ImportFileDelegate ImportFileEvent;

        /// <summary>
        /// Pipe-separated search patterns, which GetFiles splits and searches one at a time.
        /// </summary>
        readonly private string files_ext = "*.pdf|*.jpg|*.jpeg|*.tif|*.tiff|*.bmp|*.png";

        public void GetClientFiles(ISession session)
        {
            foreach (var k in DataLoaders.LoadKontrahenci(session))
            {
                ClientPathGenerator gen = new ClientPathGenerator(k, k.ScanSale, false);
                // Maps each file that is about to be moved to its original full path, so a failed
                // import can undo the moves.
                Dictionary<FileInfo, string> moved = new Dictionary<FileInfo, string>();
                using (var transaction = session.BeginTransaction())
                {
                    try
                    {
                        ImportFiles(gen, k, session, moved);
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        session.Clear();
                        // FileInfo.MoveTo updates FullName to the new location, so an entry whose
                        // FullName differs from its saved path was actually moved. For example, a
                        // file already moved into the done folder before a later file failed is
                        // moved back to its source path.
                        foreach (var file in moved.Where(f => f.Key.FullName != f.Value))
                        {
                            file.Key.MoveTo(file.Value);
                        }
                        DoImportFile("Błąd importu [" + k.OptimaLogin + "] " + ex.Message);
                    }
                }
            }
        }
        private void ImportFiles(ClientPathGenerator gen, Kontrahenci k, ISession session, Dictionary<FileInfo, string> moved)
        {
            string[] files;
            if (Directory.Exists(gen.DocumentPath))
            {
                files = GetFiles(gen.DocumentPath, files_ext, SearchOption.TopDirectoryOnly);
            }
            else
            {
                DoImportFile(string.Format(Langs.EVA.BrakKataloguDlaKlienta, gen.DocumentPath, gen.Kontrahent.OptimaLogin));
                // A missing document folder is reported and the client is skipped; the empty
                // transaction still commits.
                return;
            }

            if (!Directory.Exists(gen.DoneDirFull))
            {
                Directory.CreateDirectory(gen.DoneDirFull);
            }

            if (files.Length > 0)
            {
                DoImportFile(string.Format(Langs.EVA.PrzenoszenieKlienta, files.Length, gen.Kontrahent.OptimaLogin));
            }

            for (int i = 0; i < files.Length; i++)
            {
                var _fi = new FileInfo(files[i]);
                // Files held open by another process are reported and left in place.
                if (Common.Functions.FileFunctions.IsLocked(_fi))
                {
                    DoImportFile(string.Format(Langs.EVA.PlikJestWUzyciu, _fi.FullName));
                    continue;
                }

                // The file is recorded before AddScanDoc moves it, so a failure after the move can
                // still be reversed.
                moved.Add(_fi, _fi.FullName);
                ScanDocumentCreator.AddScanDoc(k, session, _fi, gen.DoneDirFull, TypRejestruView.Sprzedazy, i);
            }
        }

        /// <summary>
        /// Returns the top-level matches for each pattern in turn, so the results are grouped by
        /// pattern in filter order rather than sorted.
        /// </summary>
        public string[] GetFiles(string SourceFolder, string Filter, System.IO.SearchOption searchOption)
        {
            // ArrayList will hold all file names
            ArrayList alFiles = new ArrayList();

            // Create an array of filter string
            string[] MultipleFilters = Filter.Split('|');

            // for each filter find mathing file names
            foreach (string FileFilter in MultipleFilters)
            {
                // add found file names to array list
                alFiles.AddRange(Directory.GetFiles(SourceFolder, FileFilter, searchOption));
            }

            // returns string array of relevant file names
            return (string[])alFiles.ToArray(typeof(string));
        }

        private void DoImportFile(string msg)
        {
            OnImportFile(new ImportFileEvent(msg));
        }
        private void OnImportFile(ImportFileEvent e)
        {
            ImportFileEvent?.Invoke(e);
        }

    }
}
