// Stand-in for Comarch ERP Optima, a Windows accounting program that can't run here.
// A company is one JSON file <OptimaDataDir>/<company>.json (appSettings key OptimaDataDir,
// relative to the program's folder): {"Operator","Haslo","Nazwa","Nip","Faktury":[...]}.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text.Json;

namespace Optima
{
    public class Faktura
    {
        public string Numer { get; set; }
        public DateTime Data { get; set; }
        public decimal Netto { get; set; }
        public decimal Vat { get; set; }
        public decimal Brutto { get; set; }
    }

    public class Firma
    {
        public string Operator { get; set; }
        public string Haslo { get; set; }
        public string Nazwa { get; set; }
        public string Nip { get; set; }
        public List<Faktura> Faktury { get; set; } = new List<Faktura>();
    }

    public class OptimaApp
    {
        public Firma Firma { get; private set; }

        public void Login(string operatorName, string haslo, string company)
        {
            string file = Path.Combine(AppContext.BaseDirectory, ConfigurationManager.AppSettings["OptimaDataDir"], company + ".json");
            if (!File.Exists(file))
            {
                throw new Exception("Optima: brak firmy " + company);
            }
            Firma firma = JsonSerializer.Deserialize<Firma>(File.ReadAllText(file));
            if (firma.Operator != operatorName || firma.Haslo != haslo)
            {
                throw new Exception("Optima: błędny operator lub hasło dla firmy " + company);
            }
            Firma = firma;
        }

        public void Logout()
        {
            Firma = null;
        }
    }
}
