/*
 * Tests scan import. GetClientFiles, run over all clients, should move pdf and png scans into each
 * folder's Done subfolder and record them as new sales documents. It should skip locked files and
 * other extensions and report folders that don't exist. AddScanFileDoc should record a file
 * without moving it.
 */
using Common.Enums;
using Meltalix.DB.Model;
using Meltalix.EVA.Helpers;
using NHibernate;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Meltalix.EVA.Tests
{
    public class ScanImportTests
    {
        [Fact]
        public void GetClientFiles_MovesScansIntoDoneAndRecordsThem()
        {
            using TempDb db = new TempDb();
            string scans = Directory.CreateDirectory(Path.Combine(db.Dir, "scan")).FullName;
            // Four files: two to import, a txt file expected to be ignored, and a jpg that stays
            // locked below.
            foreach (string name in new[] { "a.pdf", "b.png", "c.txt", "d.jpg" })
            {
                File.WriteAllText(Path.Combine(scans, name), name);
            }
            // A folder that is never created, used for the missing-folder message.
            string missing = Path.Combine(db.Dir, "brak");
            Kontrahenci firma = db.Add(new Kontrahenci { OptimaLogin = "FIRMA1", ScanSale = scans });
            db.Add(new Kontrahenci { OptimaLogin = "FIRMA2", ScanSale = missing });
            List<string> messages = new List<string>();
            ClientFilesWorker worker = new ClientFilesWorker();
            // Collects the messages in the order they are raised.
            worker.ImportFileEvent += e => messages.Add(e.Message);

            string locked = Path.Combine(scans, "d.jpg");
            // This open stream with FileShare.None makes any exclusive open fail, so d.jpg should
            // be reported and left in place.
            using (new FileStream(locked, FileMode.Open, FileAccess.Read, FileShare.None))
            using (ISession session = db.Factory.OpenSession())
            {
                worker.GetClientFiles(session);
            }

            // Exact list and order: the progress message, then the locked file, then FIRMA2's
            // missing folder.
            Assert.Equal(new[]
            {
                "Trwa przenoszenie klienta [3]",
                "Plik jest w użyciu [" + locked + "], pomijam go",
                "Nie znaleniono katalogu: [" + missing + "], dla firmy: [FIRMA2]"
            }, messages);
            // Only the ignored txt file and the locked jpg are left in the scan folder.
            Assert.Equal(new[] { "c.txt", "d.jpg" }, Directory.GetFiles(scans).Select(Path.GetFileName).OrderBy(n => n));
            using (ISession session = db.Factory.OpenSession())
            {
                List<DaneFaktury> rows = session.Query<DaneFaktury>().ToList();
                // One record for each moved file, pdf and png.
                Assert.Equal(new[] { ".pdf", ".png" }, rows.Select(row => Path.GetExtension(row.PdfName)).OrderBy(e => e));
                Assert.All(rows, row =>
                {
                    Assert.Equal(DaneFakturyStatus.NOWY, row.Status);
                    Assert.Equal(TypRejestruView.Sprzedazy, row.TypeDoc);
                    Assert.Equal(firma.Id, row.Kontrahent.Id);
                    // PdfName holds the new full path inside Done, and the file must exist there.
                    Assert.Equal(Path.Combine(scans, "Done"), Path.GetDirectoryName(row.PdfName));
                    Assert.True(File.Exists(row.PdfName));
                });
            }
        }

        [Fact]
        public void AddScanFileDoc_RecordsFileWhereItIs()
        {
            using TempDb db = new TempDb();
            Kontrahenci firma = db.Add(new Kontrahenci { OptimaLogin = "FIRMA1" });
            string file = Path.Combine(db.Dir, "skan.pdf");
            File.WriteAllText(file, "skan");

            using (ISession session = db.Factory.OpenSession())
            {
                ScanDocumentCreator.AddScanFileDoc(firma, session, file, TypRejestruView.Sprzedazy, 0);
                // Flush writes the saved row before the session closes, since no transaction
                // commits it.
                session.Flush();
            }

            using (ISession session = db.Factory.OpenSession())
            {
                DaneFaktury row = session.Query<DaneFaktury>().Single();
                Assert.Equal((file, firma.Id, DaneFakturyStatus.NOWY), (row.PdfName, row.Kontrahent.Id, row.Status));
            }
            // The file is still where it was.
            Assert.True(File.Exists(file));
        }

    }
}
