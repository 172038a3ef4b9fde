/*
 * Synchronous JSON client for the EVA API. Build it with the base URL, then call Login first so
 * that every later request carries the bearer token. After that it posts client data and invoice
 * lists, and Dispose closes the HttpClient.
 */
using Data;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace Meltalix.Business.ExternalApi
{
    public class EvaAPI : IDisposable
    {
        private readonly HttpClient client;

        public EvaAPI(string url)
        {
            // Trimming and re-adding exactly one slash makes relative paths like "login" extend
            // the URL's path instead of replacing its last segment.
            client = new HttpClient { BaseAddress = new Uri(url.TrimEnd('/') + "/") };
        }

        public void Login(string user, string password)
        {
            string body = Post("login", new { User = user, Password = password });
            // The response must be a JSON object with a Token property, or GetProperty throws
            // KeyNotFoundException.
            string token = JsonDocument.Parse(body).RootElement.GetProperty("Token").GetString();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        public void AddClientData(SynchroData data) => Post("clients", data);

        public void AddInvoicesData(List<SynchroInvoice> invoices) => Post("invoices", invoices);

        private string Post(string path, object data)
        {
            StringContent content = new StringContent(JsonSerializer.Serialize(data), Encoding.UTF8, "application/json");
            // Blocks the calling thread until the response arrives, within HttpClient's default
            // timeout.
            HttpResponseMessage response = client.PostAsync(path, content).GetAwaiter().GetResult();
            // Any non-2xx status throws HttpRequestException with the code in its message, which
            // is how a 401 from a wrong password reaches the worker log.
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
