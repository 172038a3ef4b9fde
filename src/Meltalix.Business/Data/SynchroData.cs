/*
 * Plain payloads posted to the EVA API. EvaAPI serializes them with System.Text.Json, so the
 * property names become the JSON keys, as the tests check.
 */
using System;

namespace Data
{
    public class SynchroData
    {
        public string EvaApiId { get; set; }
        public string Nazwa { get; set; }
        public string Nip { get; set; }
    }

    public class SynchroInvoice
    {
        public string EvaApiId { get; set; }
        public string Numer { get; set; }
        public DateTime Data { get; set; }
        public decimal Netto { get; set; }
        public decimal Vat { get; set; }
        public decimal Brutto { get; set; }
    }
}
