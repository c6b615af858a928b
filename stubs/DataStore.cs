// Stand-in for Sybase DataWindow .NET's DataStore, the report engine that lays the data a program
// sets out on a PowerBuilder template (.psr, or an object of a .pbl library) and prints it. There
// is no engine here: the DataStore keeps what the code sets (the template, its properties, the
// printer), and Print() writes that, in the order it was set, to a text file in the program's
// print folder (Print\<time>.txt beside the program), so a run shows what would have printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Sybase.DataWindow
{
    public class PrintProperties
    {
        public string PrinterName { get; set; }
    }

    public class DataStore
    {
        private static int printCount;
        private readonly List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>();
        private readonly PrintProperties printProperties = new PrintProperties();

        public string DataWindowObject { get; set; }

        public PrintProperties PrintProperties
        {
            get { return printProperties; }
        }

        public void SetProperty(string propertyName, string propertyValue)
        {
            properties.Add(new KeyValuePair<string, string>(propertyName, propertyValue));
        }

        public void Print()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("DataWindowObject: " + DataWindowObject);
            text.AppendLine("Printer: " + printProperties.PrinterName);
            foreach (KeyValuePair<string, string> property in properties)
            {
                text.AppendLine(property.Key + " = " + property.Value);
            }
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print");
            Directory.CreateDirectory(folder);
            string name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Interlocked.Increment(ref printCount).ToString("D4") + ".txt";
            File.WriteAllText(Path.Combine(folder, name), text.ToString(), Encoding.UTF8);
        }
    }
}
