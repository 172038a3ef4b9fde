/*
 * Pairs a client with its scan folder and gives the Done subfolder beneath it, optionally creating
 * that subfolder at once.
 */
using Meltalix.DB.Model;
using System.IO;

namespace Meltalix.Business.Wrappers
{
    public class ClientPathGenerator
    {
        public ClientPathGenerator(Kontrahenci kontrahent, string scanPath, bool createDirs)
        {
            Kontrahent = kontrahent;
            DocumentPath = scanPath;
            if (createDirs)
            {
                // CreateDirectory also makes missing parents and does nothing if the folder
                // exists. A null scanPath makes Path.Combine throw.
                Directory.CreateDirectory(DoneDirFull);
            }
        }

        public Kontrahenci Kontrahent { get; private set; }
        public string DocumentPath { get; private set; }
        public string DoneDirFull => Path.Combine(DocumentPath, "Done");
    }
}
