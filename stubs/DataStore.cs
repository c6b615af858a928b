// Stand-in for Sybase DataWindow .NET's DataStore, the report engine that lays the data a program
// sets out on a PowerBuilder template (.psr, or an object of a .pbl library) and prints it. There
// is no engine here: the DataStore keeps what the code sets (the template, its properties, the
// printer, the rows and their items), and Print() writes that, in the order it was set, to a text
// file in the program's print folder (Print\<time>.txt beside the program), so a run shows what
// would have printed. A property it was not given reads as a template would give it: a text or
// tag as empty, a visible flag as "1" (every object is visible), a font as the templates' 9-point
// 宋体 (Font.Height "-9"), a size or position as "0".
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

    public class BooleanProperty
    {
        public bool Value { get; set; }
    }

    public class DataWindowObjectProperties
    {
        private readonly BooleanProperty visible = new BooleanProperty { Value = true };

        public BooleanProperty Visible
        {
            get { return visible; }
        }
    }

    public class DataStore
    {
        private static int printCount;
        private readonly List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>();
        private readonly PrintProperties printProperties = new PrintProperties();

        private readonly List<SortedDictionary<string, string>> rows = new List<SortedDictionary<string, string>>();

        public string DataWindowObject { get; set; }

        public string LibraryList { get; set; }

        public PrintProperties PrintProperties
        {
            get { return printProperties; }
        }

        public void SetProperty(string propertyName, string propertyValue)
        {
            properties.Add(new KeyValuePair<string, string>(propertyName, propertyValue));
        }

        /// <summary>
        /// The value last set for the property; else what an object of a template has.
        /// </summary>
        public string GetProperty(string propertyName)
        {
            for (int i = properties.Count - 1; i >= 0; i--)
            {
                if (string.Equals(properties[i].Key, propertyName, StringComparison.OrdinalIgnoreCase))
                {
                    return properties[i].Value;
                }
            }
            string name = propertyName.ToLowerInvariant();
            if (name.EndsWith(".visible"))
            {
                return "1";
            }
            if (name.EndsWith(".tag") || name.EndsWith(".text") || name.EndsWith(".expression"))
            {
                return string.Empty;
            }
            if (name.EndsWith(".font.face"))
            {
                return "宋体";
            }
            if (name.EndsWith(".font.height"))
            {
                return "-9";
            }
            return "0";
        }

        private string sort = string.Empty;

        /// <summary>
        /// The rows' order for Sort: columns, each with A (ascending) or D, comma-separated.
        /// </summary>
        public void SetSort(string sortString)
        {
            sort = sortString ?? string.Empty;
        }

        /// <summary>
        /// Orders the rows by SetSort's columns; returns 1 (done), as the engine does.
        /// </summary>
        public int Sort()
        {
            List<SortedDictionary<string, string>> sorted = new List<SortedDictionary<string, string>>(rows);
            string[] keys = sort.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            sorted.Sort((a, b) =>
            {
                foreach (string key in keys)
                {
                    string[] parts = key.Trim().Split(' ');
                    string x, y;
                    a.TryGetValue(parts[0], out x);
                    b.TryGetValue(parts[0], out y);
                    int order = string.CompareOrdinal(x, y);
                    if (order != 0)
                    {
                        return parts.Length > 1 && parts[parts.Length - 1].StartsWith("D", StringComparison.OrdinalIgnoreCase) ? -order : order;
                    }
                }
                return 0;
            });
            rows.Clear();
            rows.AddRange(sorted);
            return 1;
        }

        public DataWindowObjectProperties GetObjectByName(string objectName)
        {
            return new DataWindowObjectProperties();
        }

        /// <summary>
        /// Inserts an empty row before the row given (0: at the end); returns its number (from 1).
        /// </summary>
        public int InsertRow(int beforeRow)
        {
            if (beforeRow <= 0 || beforeRow > rows.Count)
            {
                rows.Add(new SortedDictionary<string, string>());
                return rows.Count;
            }
            rows.Insert(beforeRow - 1, new SortedDictionary<string, string>());
            return beforeRow;
        }

        public int RowCount
        {
            get { return rows.Count; }
        }

        public void SetItemString(int row, string column, string value)
        {
            rows[row - 1][column] = value;
        }

        public void SetItemDecimal(int row, string column, decimal value)
        {
            rows[row - 1][column] = value.ToString();
        }

        public string GetItemString(int row, string column)
        {
            string value;
            return rows[row - 1].TryGetValue(column, out value) ? value : null;
        }

        /// <summary>
        /// Takes the rows away.
        /// </summary>
        public void Reset()
        {
            rows.Clear();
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
            for (int i = 0; i < rows.Count; i++)
            {
                text.AppendLine("Row " + (i + 1) + ":");
                foreach (KeyValuePair<string, string> item in rows[i])
                {
                    text.AppendLine("  " + item.Key + " = " + item.Value);
                }
            }
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print");
            Directory.CreateDirectory(folder);
            string name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Interlocked.Increment(ref printCount).ToString("D4") + ".txt";
            File.WriteAllText(Path.Combine(folder, name), text.ToString(), Encoding.UTF8);
        }
    }
}
