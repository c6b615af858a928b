using System;
using System.IO;
using System.IO.Compression;

namespace Obneza.Meal.BLL
{
    /// <summary>
    /// Packs a file into a zip archive.
    /// </summary>
    public class ZipFile
    {
        /// <summary>
        /// Writes zipName (replacing it) holding the file under its own name; false with the
        /// reason when that fails.
        /// </summary>
        public bool FileToZip(string fileName, string zipName, out string errMessage)
        {
            errMessage = string.Empty;
            try
            {
                if (File.Exists(zipName))
                {
                    File.Delete(zipName);
                }
                using (ZipArchive archive = new ZipArchive(File.Create(zipName), ZipArchiveMode.Create))
                using (Stream entry = archive.CreateEntry(Path.GetFileName(fileName)).Open())
                using (Stream file = File.OpenRead(fileName))
                {
                    file.CopyTo(entry);
                }
                return true;
            }
            catch (Exception e)
            {
                errMessage = e.Message;
                return false;
            }
        }
    }
}
