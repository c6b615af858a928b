// The paper the report stand-ins (Grid++Report, ReportViewer) print on: each printed report is a
// text file in the folder Print beside the program, named by the time and the report's template.
using System;
using System.IO;
using System.Text;

namespace StandIns
{
    internal static class PrintFolder
    {
        public static string Folder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print"); }
        }

        public static string Write(string templateName, string text)
        {
            Directory.CreateDirectory(Folder);
            string name = Path.GetFileNameWithoutExtension(TemplateFileName(templateName));
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            string path = Path.Combine(Folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fffffff") + " " + name + ".txt");
            File.WriteAllText(path, text, Encoding.UTF8);
            return path;
        }

        /// <summary>
        /// The file name of a template path written with Windows separators ("GRReport\\a.grf").
        /// </summary>
        public static string TemplateFileName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "report";
            }
            int slash = Math.Max(path.LastIndexOf('\\'), path.LastIndexOf('/'));
            return path.Substring(slash + 1);
        }
    }
}
