// Stand-in for Grid++Report (grproLib, the report engine's COM library). It takes the template's
// name, the parameters, the controls' visibility and the records that the code hands it, and the
// records that the template's queries read from the database (OleDbQuery), and prints them as a
// text file in the Print folder beside the program (PrintFolder). The template itself is not
// read: it is taken to hold every parameter, field, control and section that the code names.
// Generating a report (Print, PrintPreview, a viewer's Start) raises Initialize, then fills the
// detail records from the query or FetchRecord, then raises SectionFormat for each record.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using StandIns;

namespace grproLib
{
    public delegate void _IGridppReportEvents_InitializeEventHandler();
    public delegate void _IGridppReportEvents_FetchRecordEventHandler();
    public delegate void _IGridppReportEvents_SectionFormatEventHandler(IGRSection pSender);

    public enum GRReportDisplayMode
    {
        grdmScreenView = 1,
        grdmPreviewGenerate = 2,
        grdmPrintGenerate = 3,
    }

    public class GridppReport
    {
        private readonly Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Control> controls = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Section> sections = new Dictionary<string, Section>(StringComparer.OrdinalIgnoreCase);
        private readonly DetailGrid detailGrid;
        private GridppReport parent;

        public GridppReport()
        {
            detailGrid = new DetailGrid(this);
            Parameters = new Parameters(this);
        }

        public event _IGridppReportEvents_InitializeEventHandler Initialize;
        public event _IGridppReportEvents_FetchRecordEventHandler FetchRecord;
        public event _IGridppReportEvents_SectionFormatEventHandler SectionFormat;

        /// <summary>
        /// The template's name: its file name, or "数据库模板" for one loaded from the database.
        /// </summary>
        internal string TemplateName { get; private set; }

        public string ConnectionString { get; set; }
        public string QuerySQL { get; set; }
        public bool ContinuePrint { get; set; }
        public string Title { get; set; }
        public GRReportDisplayMode DisplayMode { get; private set; }
        public IGRParameters Parameters { get; private set; }
        public IGRDetailGrid DetailGrid { get { return detailGrid; } }

        /// <summary>
        /// Success here means only that the file exists at the path, with backslashes turned into
        /// the platform's separator. The file's content is never parsed, whereas Grid++Report's
        /// LoadFromFile reports whether it could load a template from the file.
        /// </summary>
        public bool LoadFromFile(string pathFile)
        {
            TemplateName = PrintFolder.TemplateFileName(pathFile);
            return File.Exists(pathFile.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Any non-null data counts as a loaded template here, and its bytes are never examined.
        /// Grid++Report instead reads the template out of the data it is given.
        /// </summary>
        public bool LoadFromVariant(object data)
        {
            TemplateName = "数据库模板";
            return data != null;
        }

        public IGRParameter ParameterByName(string name)
        {
            Parameter parameter;
            if (!parameters.TryGetValue(name, out parameter))
            {
                parameter = new Parameter(name);
                parameters.Add(name, parameter);
            }
            return parameter;
        }

        internal int IndexOfParameter(string name)
        {
            ParameterByName(name);
            return parameters.Keys.ToList().FindIndex(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A parameter's value for the queries: a subreport's own, else its parent report's.
        /// </summary>
        internal string ParameterValue(string name)
        {
            Parameter parameter;
            if (parameters.TryGetValue(name, out parameter))
            {
                return parameter.AsString;
            }
            return parent != null ? parent.ParameterValue(name) : "";
        }

        public IGRField FieldByName(string name)
        {
            return detailGrid.Records.Field(name);
        }

        public IGRControl ControlByName(string name)
        {
            Control control;
            if (!controls.TryGetValue(name, out control))
            {
                control = new Control(this, name);
                controls.Add(name, control);
            }
            return control;
        }

        public IGRReportHeader get_ReportHeader(object index)
        {
            return (IGRReportHeader)SectionByName("Header " + index);
        }

        public IGRReportFooter get_ReportFooter(object index)
        {
            return (IGRReportFooter)SectionByName("Footer " + index);
        }

        private Section SectionByName(string name)
        {
            Section section;
            if (!sections.TryGetValue(name, out section))
            {
                section = new Section(name);
                sections.Add(name, section);
            }
            return section;
        }

        /// <summary>
        /// showPrintDialog is ignored, so no printer dialog ever appears. Grid++Report shows its
        /// print dialog when the argument is true.
        /// </summary>
        public void Print(bool showPrintDialog)
        {
            Generate(GRReportDisplayMode.grdmPrintGenerate);
            PrintFolder.Write(TemplateName, Render());
        }

        public void PrintPreview(bool showModal)
        {
            Form form = new Form();
            form.Text = "打印预览 " + TemplateName;
            form.Size = new System.Drawing.Size(800, 600);
            AxgrproLib.AxGRPrintViewer viewer = new AxgrproLib.AxGRPrintViewer();
            viewer.Dock = DockStyle.Fill;
            form.Controls.Add(viewer);
            viewer.Report = this;
            viewer.Start();
            if (showModal)
            {
                form.ShowDialog();
            }
            else
            {
                form.Show();
            }
        }

        /// <summary>
        /// Builds the report's records as the engine does before showing or printing it.
        /// </summary>
        internal void Generate(GRReportDisplayMode mode)
        {
            DisplayMode = mode;
            detailGrid.Records.Clear();
            if (Initialize != null)
            {
                Initialize();
            }
            string sql = string.IsNullOrEmpty(detailGrid.Records.QuerySQL) ? QuerySQL : detailGrid.Records.QuerySQL;
            if (!string.IsNullOrEmpty(sql))
            {
                string connection = FirstNotEmpty(detailGrid.Records.ConnectionString, ConnectionString);
                try
                {
                    detailGrid.Records.Load(OleDbQuery.Run(connection, sql, ParameterValue));
                }
                catch (Exception ex)
                {
                    detailGrid.Records.Error = ex.Message;
                }
            }
            if (FetchRecord != null)
            {
                FetchRecord();
            }
            for (int i = 0; i < detailGrid.Records.Table.Rows.Count; i++)
            {
                detailGrid.Records.Current = detailGrid.Records.Table.Rows[i];
                if (SectionFormat != null)
                {
                    SectionFormat((IGRSection)detailGrid.ColumnContent);
                }
            }
            detailGrid.Records.Current = null;
            foreach (Control control in controls.Values.Where(c => c.SubReport != null))
            {
                control.SubReport.Report.Generate(mode);
            }
        }

        private string FirstNotEmpty(string own, string report)
        {
            if (!string.IsNullOrEmpty(own))
            {
                return own;
            }
            if (!string.IsNullOrEmpty(report))
            {
                return report;
            }
            return parent != null ? parent.FirstNotEmpty(parent.detailGrid.Records.ConnectionString, parent.ConnectionString) : null;
        }

        /// <summary>
        /// The report and its subreports, with their records, as the viewer shows them.
        /// </summary>
        internal IEnumerable<KeyValuePair<string, DataTable>> Recordsets()
        {
            yield return new KeyValuePair<string, DataTable>("明细", detailGrid.Records.Table);
            foreach (Control control in controls.Values.Where(c => c.SubReport != null))
            {
                foreach (KeyValuePair<string, DataTable> sub in control.SubReport.Report.Recordsets())
                {
                    yield return new KeyValuePair<string, DataTable>(control.Name + (sub.Key == "明细" ? "" : "." + sub.Key), sub.Value);
                }
            }
        }

        internal DataTable ParameterTable()
        {
            DataTable table = new DataTable("参数");
            table.Columns.Add("参数");
            table.Columns.Add("值");
            foreach (Parameter parameter in parameters.Values)
            {
                table.Rows.Add(parameter.Name, parameter.AsString);
            }
            return table;
        }

        /// <summary>
        /// What the report prints: the template, the parameters, the controls hidden, then the
        /// records of the report and of each subreport.
        /// </summary>
        internal string Render()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("模板: " + TemplateName);
            if (!string.IsNullOrEmpty(Title))
            {
                text.AppendLine("标题: " + Title);
            }
            RenderBody(text, "");
            return text.ToString();
        }

        private void RenderBody(StringBuilder text, string indent)
        {
            foreach (Parameter parameter in parameters.Values)
            {
                text.AppendLine(indent + "参数 " + parameter.Name + ": " + (parameter.AsString ?? "").Replace("\r\n", "\n").Replace("\n", "\n" + indent + "    "));
            }
            List<string> hidden = controls.Values.Where(c => !c.Visible).Select(c => c.Name).ToList();
            if (hidden.Count > 0)
            {
                text.AppendLine(indent + "隐藏: " + string.Join(", ", hidden));
            }
            foreach (Control control in controls.Values)
            {
                if (control.MemoText != null)
                {
                    text.AppendLine(indent + "文本 " + control.Name + ": " + control.MemoText);
                }
                if (control.Picture != null)
                {
                    text.AppendLine(indent + "图片 " + control.Name + ": " + control.Picture.Length + " 字节");
                }
            }
            Records records = detailGrid.Records;
            if (records.Error != null)
            {
                text.AppendLine(indent + "查询失败: " + records.Error);
            }
            if (records.Table.Columns.Count > 0)
            {
                text.AppendLine(indent + "明细 " + records.Table.Rows.Count + " 行: " + string.Join(" | ", records.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in records.Table.Rows)
                {
                    text.AppendLine(indent + "  " + string.Join(" | ", row.ItemArray.Select(Format)));
                }
            }
            foreach (Control control in controls.Values.Where(c => c.SubReport != null))
            {
                text.AppendLine(indent + "子报表 " + control.Name + ":");
                ((GridppReport)control.SubReport.Report).RenderBody(text, indent + "  ");
            }
        }

        internal static string Format(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return "";
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
            }
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal GridppReport CreateSubReport()
        {
            GridppReport report = new GridppReportClass();
            report.parent = this;
            report.TemplateName = TemplateName;
            return report;
        }
    }

    public class GridppReportClass : GridppReport
    {
    }

    public interface IGRParameter
    {
        string Name { get; }
        string AsString { get; set; }
    }

    public interface IGRParameters
    {
        int IndexByName(string name);
    }

    public interface IGRField
    {
        string Name { get; }
        object Value { get; set; }
        string AsString { get; set; }
        decimal AsCurrency { get; set; }
        int AsInteger { get; set; }
        double AsFloat { get; set; }
    }

    public interface IGRRecordset
    {
        string ConnectionString { get; set; }
        string QuerySQL { get; set; }
        void Append();
        void Post();
    }

    public interface IGRDetailGrid
    {
        IGRRecordset Recordset { get; }
        IGRColumnContent ColumnContent { get; }
    }

    public interface IGRFont
    {
        bool Bold { get; set; }
        bool Italic { get; set; }
        bool Underline { get; set; }
    }

    public interface IGRSection
    {
        double Height { get; set; }
        bool Visible { get; set; }
    }

    public interface IGRReportHeader : IGRSection
    {
    }

    public interface IGRReportFooter : IGRSection
    {
    }

    public interface IGRColumnContentCell
    {
        IGRFont Font { get; }
        uint ForeColor { get; set; }
        uint BackColor { get; set; }
    }

    public interface IGRColumnContentCells
    {
        IGRColumnContentCell this[object index] { get; }
    }

    public interface IGRColumnContent : IGRSection
    {
        IGRColumnContentCells ContentCells { get; }
        void SetCellsBackColor(uint backColor);
        void SetCellsForeColor(uint foreColor);
    }

    public interface IGRSubReport
    {
        GridppReport Report { get; }
    }

    public interface IGRMemoBox
    {
        string Text { get; set; }
        uint ForeColor { get; set; }
        IGRFont Font { get; }
    }

    public interface IGRPictureBox
    {
        void LoadFromMemory(ref byte pData, int DataLength);
    }

    public interface IGRControl
    {
        string Name { get; }
        bool Visible { get; set; }
        double Height { get; set; }
        IGRSubReport AsSubReport { get; }
        IGRMemoBox AsMemoBox { get; }
        IGRPictureBox AsPictureBox { get; }
    }

    internal class Parameter : IGRParameter
    {
        public Parameter(string name)
        {
            Name = name;
            AsString = "";
        }

        public string Name { get; private set; }
        public string AsString { get; set; }
    }

    internal class Parameters : IGRParameters
    {
        private readonly GridppReport report;

        public Parameters(GridppReport report)
        {
            this.report = report;
        }

        public int IndexByName(string name)
        {
            return report.IndexOfParameter(name);
        }
    }

    /// <summary>
    /// The detail records: those read by the query, then those the code appends and posts.
    /// </summary>
    internal class Records : IGRRecordset
    {
        private DataRow appending;

        public Records()
        {
            Table = new DataTable("明细");
        }

        public DataTable Table { get; private set; }
        public DataRow Current { get; set; }
        public string Error { get; set; }
        public string ConnectionString { get; set; }
        public string QuerySQL { get; set; }

        public void Clear()
        {
            Table.Rows.Clear();
            Error = null;
        }

        public void Load(DataTable table)
        {
            foreach (DataColumn column in Table.Columns.Cast<DataColumn>().ToList())
            {
                if (!table.Columns.Contains(column.ColumnName))
                {
                    table.Columns.Add(column.ColumnName, column.DataType);
                }
            }
            Table = table;
        }

        public void Append()
        {
            appending = Table.NewRow();
        }

        public void Post()
        {
            Table.Rows.Add(appending);
            appending = null;
        }

        public IGRField Field(string name)
        {
            if (!Table.Columns.Contains(name))
            {
                Table.Columns.Add(name, typeof(object));
            }
            return new Field(this, name);
        }

        public object Get(string name)
        {
            DataRow row = appending ?? Current;
            return row == null || !row.Table.Columns.Contains(name) ? null : row[name];
        }

        public void Set(string name, object value)
        {
            DataRow row = appending ?? Current;
            if (row == null)
            {
                throw new InvalidOperationException("记录集没有当前记录，先调用 Append");
            }
            row[name] = value ?? DBNull.Value;
        }
    }

    internal class Field : IGRField
    {
        private readonly Records records;

        public Field(Records records, string name)
        {
            this.records = records;
            Name = name;
        }

        public string Name { get; private set; }

        public object Value
        {
            get { return records.Get(Name); }
            set { records.Set(Name, value); }
        }

        public string AsString
        {
            get { return GridppReport.Format(Value); }
            set { Value = value; }
        }

        public decimal AsCurrency
        {
            get { return Value == null || Value == DBNull.Value ? 0 : System.Convert.ToDecimal(Value, CultureInfo.InvariantCulture); }
            set { Value = value; }
        }

        public int AsInteger
        {
            get { return Value == null || Value == DBNull.Value ? 0 : System.Convert.ToInt32(Value, CultureInfo.InvariantCulture); }
            set { Value = value; }
        }

        public double AsFloat
        {
            get { return Value == null || Value == DBNull.Value ? 0 : System.Convert.ToDouble(Value, CultureInfo.InvariantCulture); }
            set { Value = value; }
        }
    }

    internal class Font : IGRFont
    {
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
    }

    internal class Section : IGRReportHeader, IGRReportFooter
    {
        public Section(string name)
        {
            Name = name;
            Visible = true;
        }

        public string Name { get; private set; }
        public double Height { get; set; }
        public bool Visible { get; set; }
    }

    internal class ContentCell : IGRColumnContentCell
    {
        public ContentCell()
        {
            Font = new Font();
        }

        public IGRFont Font { get; private set; }
        public uint ForeColor { get; set; }
        public uint BackColor { get; set; }
    }

    internal class ColumnContent : Section, IGRColumnContent, IGRColumnContentCells
    {
        private readonly Dictionary<string, ContentCell> cells = new Dictionary<string, ContentCell>(StringComparer.OrdinalIgnoreCase);

        public ColumnContent() : base("ColumnContent")
        {
        }

        public IGRColumnContentCells ContentCells { get { return this; } }

        public IGRColumnContentCell this[object index]
        {
            get
            {
                ContentCell cell;
                if (!cells.TryGetValue(index.ToString(), out cell))
                {
                    cell = new ContentCell();
                    cells.Add(index.ToString(), cell);
                }
                return cell;
            }
        }

        public void SetCellsBackColor(uint backColor)
        {
            foreach (ContentCell cell in cells.Values)
            {
                cell.BackColor = backColor;
            }
        }

        public void SetCellsForeColor(uint foreColor)
        {
            foreach (ContentCell cell in cells.Values)
            {
                cell.ForeColor = foreColor;
            }
        }
    }

    internal class DetailGrid : IGRDetailGrid
    {
        public DetailGrid(GridppReport report)
        {
            Records = new Records();
            ColumnContent = new ColumnContent();
        }

        public Records Records { get; private set; }
        public IGRRecordset Recordset { get { return Records; } }
        public IGRColumnContent ColumnContent { get; private set; }
    }

    internal class SubReport : IGRSubReport
    {
        public SubReport(GridppReport report)
        {
            Report = report;
        }

        public GridppReport Report { get; private set; }
    }

    internal class MemoBox : IGRMemoBox
    {
        public MemoBox()
        {
            Font = new Font();
        }

        public string Text { get; set; }
        public uint ForeColor { get; set; }
        public IGRFont Font { get; private set; }
    }

    internal class PictureBox : IGRPictureBox
    {
        public byte[] Picture { get; private set; }

        public unsafe void LoadFromMemory(ref byte pData, int DataLength)
        {
            Picture = new byte[DataLength];
            fixed (byte* data = &pData)
            {
                Marshal.Copy((IntPtr)data, Picture, 0, DataLength);
            }
        }
    }

    internal class Control : IGRControl
    {
        private readonly GridppReport report;
        private MemoBox memoBox;
        private PictureBox pictureBox;

        public Control(GridppReport report, string name)
        {
            this.report = report;
            Name = name;
            Visible = true;
        }

        public string Name { get; private set; }
        public bool Visible { get; set; }
        public double Height { get; set; }
        public SubReport SubReport { get; private set; }
        public string MemoText { get { return memoBox == null ? null : memoBox.Text; } }
        public byte[] Picture { get { return pictureBox == null ? null : pictureBox.Picture; } }

        public IGRSubReport AsSubReport
        {
            get
            {
                if (SubReport == null)
                {
                    SubReport = new SubReport(report.CreateSubReport());
                }
                return SubReport;
            }
        }

        public IGRMemoBox AsMemoBox
        {
            get { return memoBox ?? (memoBox = new MemoBox()); }
        }

        public IGRPictureBox AsPictureBox
        {
            get { return pictureBox ?? (pictureBox = new PictureBox()); }
        }
    }
}
