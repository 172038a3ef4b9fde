// Stand-in for the EVA (Kaspar) API server, which can't be had here.
// Start: dotnet EvaApi.dll --urls http://127.0.0.1:5080 --User <user> --Password <password>
// POST login gives a token; POST clients and POST invoices with it are kept in memory;
// GET clients and GET invoices list what was received.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication app = WebApplication.Create(args);
string token = Guid.NewGuid().ToString();
List<JsonElement> clients = new List<JsonElement>();
List<JsonElement> invoices = new List<JsonElement>();

IResult Receive(HttpRequest request, IEnumerable<JsonElement> items, List<JsonElement> store)
{
    if (request.Headers.Authorization != "Bearer " + token)
    {
        return Results.Unauthorized();
    }
    lock (store)
    {
        store.AddRange(items);
    }
    return Results.Ok();
}

app.MapPost("/login", (JsonElement login) =>
    login.GetProperty("User").GetString() == app.Configuration["User"] && login.GetProperty("Password").GetString() == app.Configuration["Password"]
        ? Results.Ok(new Dictionary<string, string> { ["Token"] = token })
        : Results.Unauthorized());
app.MapPost("/clients", (HttpRequest request, JsonElement client) => Receive(request, new[] { client }, clients));
app.MapPost("/invoices", (HttpRequest request, JsonElement list) => Receive(request, list.EnumerateArray(), invoices));
app.MapGet("/clients", () => clients);
app.MapGet("/invoices", () => invoices);
app.Run();
