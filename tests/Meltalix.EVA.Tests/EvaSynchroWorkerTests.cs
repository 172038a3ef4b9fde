using Common.Functions;
using Meltalix.Business;
using Meltalix.Business.Worker;
using Meltalix.DB.Model;
using NHibernate;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Xunit;

namespace Meltalix.EVA.Tests
{
    public class EvaSynchroWorkerTests
    {
        // 'haslo1', made with the README's openssl line
        private const string PassFk = "TcBUJuvIouXTgHpyvEqUjw==";

        [Fact]
        public void Decrypt_ReadsValueMadeWithOpenssl()
        {
            // Checks Decrypt against a value encrypted outside the program with the same key and
            // IV.
            Assert.Equal("Tajne hasło", Converters.Decrypt("VmyhO+bq/r9HPAdPXt2aSg=="));
        }

        [Fact]
        public void Start_WithoutFkUser_FailsAndLogsIt()
        {
            using TempDb db = new TempDb();
            // UserFk is left null, which is the case the expected message reports.
            Workers row = db.Add(new Workers { PassFk = PassFk });

            (WorkerResult result, string log) = Run(db, row, "http://127.0.0.1:1/");

            Assert.False(result.Success);
            Assert.Contains("Nie ustawiono użytkownika programu FK", log);
            using (ISession session = db.Factory.OpenSession())
            {
                // Single also proves that exactly one WorkersLog row was written for the run.
                WorkersLog entry = session.Query<WorkersLog>().Single();
                Assert.Equal((row.Id, false), (entry.Worker.Id, entry.Success));
            }
        }

        [Fact]
        public void Start_SendsActiveEvaClientsFromOptima()
        {
            // A random prefix keeps this test's company files apart from files that earlier runs
            // left in the shared OptimaTest folder.
            string company = Guid.NewGuid().ToString("N");
            using TempDb db = new TempDb();
            using EvaApiServer api = new EvaApiServer();
            Workers row = db.Add(new Workers { UserFk = "ADMIN", PassFk = PassFk });
            // Client B's company file has a different password, so its Optima login is expected to
            // fail. That should be logged as a SendOne error without failing the whole run.
            AddClient(db, company + "B", "EVA-B", "inne", true, true);
            // Client C has no EVA id and is expected to be skipped with a message.
            AddClient(db, company + "C", null, "haslo1", true, true);
            // Client A is the only client expected to reach the API.
            AddClient(db, company + "A", "EVA-A", "haslo1", true, true);
            // Client D is active but has EvaEnable false, so it must not be sent.
            AddClient(db, company + "D", "EVA-D", "haslo1", true, false);
            // Client E has EVA enabled but is inactive, so it must not be sent either.
            AddClient(db, company + "E", "EVA-E", "haslo1", false, true);
            ContextApp.EvaApiPassword = EvaApiServer.Password;

            (WorkerResult result, string log) = Run(db, row, api.Url);

            Assert.True(result.Success);
            Assert.Contains("Błąd SendOne [" + company + "B] ", log);
            Assert.Contains("Brak Kaspar API identyfikaotra dla klienta [" + company + "C]", log);
            // Assert.Single fails if B, C, D or E were posted.
            JsonElement client = Assert.Single(api.Get("clients"));
            // The raw JSON also fixes the key order, and shows that Nazwa and Nip come from A's
            // company file.
            Assert.Equal("{\"EvaApiId\":\"EVA-A\",\"Nazwa\":\"Firma " + company + "A\",\"Nip\":\"5250001234\"}", client.GetRawText());
            JsonElement invoice = Assert.Single(api.Get("invoices"));
            // The one invoice from A's company file, tagged with A's EVA id.
            Assert.Equal(("EVA-A", "FV/1/2026", 123.45m), (invoice.GetProperty("EvaApiId").GetString(),
                invoice.GetProperty("Numer").GetString(), invoice.GetProperty("Brutto").GetDecimal()));
        }

        [Fact]
        public void Start_WithWrongEvaApiPassword_SendsNothing()
        {
            string company = Guid.NewGuid().ToString("N");
            using TempDb db = new TempDb();
            using EvaApiServer api = new EvaApiServer();
            Workers row = db.Add(new Workers { UserFk = "ADMIN", PassFk = PassFk });
            AddClient(db, company + "A", "EVA-A", "haslo1", true, true);
            ContextApp.EvaApiPassword = "zle";

            (WorkerResult result, string log) = Run(db, row, api.Url);

            Assert.False(result.Success);
            // The status code should appear in the log, and no client should have been posted.
            Assert.Contains("401", log);
            Assert.Empty(api.Get("clients"));
        }

        private static (WorkerResult, string) Run(TempDb db, Workers row, string url)
        {
            // A unique name gives each run its own log file, so the read below sees only this run.
            string name = "EvaSynchro" + Guid.NewGuid().ToString("N");
            ContextApp.EvaApiUser = EvaApiServer.User;
            // The context uses its own session, apart from the one passed to Init.
            ContextApp context = new ContextApp { Licencja = new Licencja { ServiceEvaUrl = url }, DbSession = db.Factory.OpenSession() };
            using (ISession session = db.Factory.OpenSession())
            {
                IWorker worker = new EvaSynchroWorker();
                worker.Init(context, session, false, row.Id, name, "Meltalix");
                WorkerResult result = worker.Start();
                // Same path that WorkerCore.Init builds for its log file.
                string file = Path.Combine(AppContext.BaseDirectory, name + ".log");
                string log = File.ReadAllText(file);
                // Deleted so that log files don't pile up in the output folder.
                File.Delete(file);
                return (result, log);
            }
        }

        // A client in the DB and its company file in the Optima stand-in's OptimaTest folder.
        private static void AddClient(TempDb db, string company, string evaApiId, string haslo, bool aktywny, bool evaEnable)
        {
            // CreateDirectory does nothing if the folder exists, so every call can do this.
            string dir = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "OptimaTest")).FullName;
            // Operator is ADMIN to match the UserFk the tests give the worker. The single invoice
            // carries the fixed totals that the send test checks.
            File.WriteAllText(Path.Combine(dir, company + ".json"), JsonSerializer.Serialize(new
            {
                Operator = "ADMIN",
                Haslo = haslo,
                Nazwa = "Firma " + company,
                Nip = "5250001234",
                Faktury = new[] { new { Numer = "FV/1/2026", Data = new DateTime(2026, 11, 30), Netto = 100.37m, Vat = 23.08m, Brutto = 123.45m } }
            }));
            db.Add(new Kontrahenci { OptimaLogin = company, EvaApiId = evaApiId, Aktywny = aktywny, EvaEnable = evaEnable });
        }

        // The EVA API stand-in (stubs/EvaApi) started on 127.0.0.1 on a free port.
        private sealed class EvaApiServer : IDisposable
        {
            public const string User = "eva";
            public const string Password = "eva-haslo";
            private readonly Process process;
            private readonly HttpClient http = new HttpClient();

            public string Url { get; }

            public EvaApiServer()
            {
                // Binding to port 0 lets the OS pick a free port. The listener is then stopped so
                // the server process can bind that port.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
                listener.Stop();
                // Starts EvaApi.dll from the test output folder, with the fixed user and password
                // passed as configuration.
                process = Process.Start(new ProcessStartInfo("dotnet", "EvaApi.dll --urls " + Url + " --User " + User + " --Password " + Password)
                {
                    WorkingDirectory = AppContext.BaseDirectory
                });
                // Polls GET clients up to 100 times, 200 ms apart (about 20 seconds), until the
                // server answers. If it never answers, the constructor still returns and later
                // requests fail.
                for (int i = 0; i < 100; i++)
                {
                    try
                    {
                        Get("clients");
                        return;
                    }
                    catch (HttpRequestException)
                    {
                        Thread.Sleep(200);
                    }
                }
            }

            public JsonElement[] Get(string path)
            {
                // Both lists come back as a JSON array of whatever was posted.
                return JsonSerializer.Deserialize<JsonElement[]>(http.GetStringAsync(Url + path).GetAwaiter().GetResult());
            }

            public void Dispose()
            {
                // WaitForExit after Kill makes sure the process is gone before the next test
                // starts another.
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
