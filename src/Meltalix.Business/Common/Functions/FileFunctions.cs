/*
 * Reports whether a file can be opened for exclusive read-write access, and closes the handle
 * straight away.
 */
using System.IO;

namespace Common.Functions
{
    public static class FileFunctions
    {
        public static bool IsLocked(FileInfo file)
        {
            try
            {
                using (file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                // Every IOException counts as locked, including FileNotFoundException for a
                // missing file, since it derives from IOException.
                return true;
            }
        }
    }
}
