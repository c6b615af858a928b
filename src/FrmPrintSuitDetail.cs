/*
 * Shows a print preview of a set meal's order lines and lets the user switch between paper-size
 * templates. On load it reads the table number and name from mNewMealBusiness, counts the distinct
 * food numbers and works out an amount per guest. It then checks the radio button that matches
 * paperSize. That button's handler picks the template file name and calls QuerySuitDetailReport,
 * which builds the report through MealBusinessLocalRL.GetSuit and starts the viewer on it.
 * mNewMealBusiness must be set before the form loads, and DTOrderFoods, GuestCount, RealMoney and
 * SuitName should be filled by then, because Load and the report read them.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using grproLib;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public partial class frmPrintSuitDetail : Obneza.Common.FrmBasicViewer
    {
        private String reportName;
        /// <summary>
        /// Supplies the distinct food count, and its first row's CaptainsOrderId goes to the
        /// report; when it is empty, no report is built.
        /// </summary>
        public DS4LocalReport.OrderFoodsDataTable DTOrderFoods = new DS4LocalReport.OrderFoodsDataTable();
        public Guid OrderId = Guid.Empty;         //订单Id                
        public string SuitName = "";              //套餐名称           
        private Boolean isfirst = true;
        private String m_roomNo = "";             //桌号
        private string m_roomName = "";           //桌台名称
        private List<string> FoodList = new List<string>();
        private string m_foodCount = "0";         //品项
        private EnumPrintPaperSize firstOpen;
        /// <summary>
        /// Replaced by the result of GetSuit on each QuerySuitDetailReport call.
        /// </summary>
        private grproLib.GridppReport  Report = new GridppReportClass();
        private GRReportDesign reportDesign = new GRReportDesign();
        /// <summary>
        /// RealMoney divided by the guest count and rounded to a whole number, set in Load.
        /// </summary>
        private decimal m_standerMoney = 0;
        private EnumPrintPaperSize paperSize;
        private String mGuestCount = "0";
        /// <summary>
        /// Kept as text: Load parses it with Convert.ToDecimal, so non-numeric text throws there,
        /// and it is passed to the report unchanged.
        /// </summary>
        public String GuestCount
        {
            get { return mGuestCount; }
            set { mGuestCount = value; }

        }
        private decimal mRealMoney = 0;
        public decimal RealMoney
        {
            get { return mRealMoney; }
            set { mRealMoney = value; }
        }
        /// <summary>
        /// Setting the size also picks the template name. A value outside the four cases leaves
        /// reportName as it was. No size value reaches the template that rbA42 uses.
        /// </summary>
        public EnumPrintPaperSize PaperSize
        {
            get
            {
                return paperSize;
            }
            set
            {
                paperSize = value;
                firstOpen = paperSize;
                switch (paperSize)
                {
                    case EnumPrintPaperSize.PAPER58:
                        reportName = "套餐58.grf";
                        break;
                    case EnumPrintPaperSize.PAPER76:
                        reportName = "套餐76.grf";
                        break;
                    case EnumPrintPaperSize.PAPER120:
                        reportName = "套餐120.grf";
                        break;
                    case EnumPrintPaperSize.PAPERA4:
                        reportName = "套餐.grf";
                        break;
                }
            }
        }
        private NewMealBusiness m_newMealBusiness;
        public NewMealBusiness mNewMealBusiness
        {
            get
            {
                return m_newMealBusiness;
            }
            set
            {
                m_newMealBusiness = value;
            }
        }
        public frmPrintSuitDetail()
        {
            InitializeComponent();
            ColorPlan.SetFrmColor(this);
        }

        private void frmPrintSuitDetail_Load(object sender, EventArgs e)
        {
            this.Text = "打印套餐明细";
            // Dereferences mNewMealBusiness.tableRow, so both must be non-null when the form
            // loads.
            m_roomName = mNewMealBusiness.tableRow.DiningTableName;
            m_roomNo = mNewMealBusiness.tableRow.DiningTableNo;
        
            foreach (DS4LocalReport.OrderFoodsRow row  in DTOrderFoods)
            {
                // The IndexOf check keeps FoodList unique, so rows with food numbers A, B, A give
                // a count of 2.
                if (FoodList.IndexOf(row.FoodNo) == -1)
                {
                    FoodList.Add(row.FoodNo);
                }
            }
            m_foodCount = FoodList.Count.ToString();
            decimal guestCount = Convert.ToDecimal(GuestCount);
            // Example: RealMoney 250 with 3 guests gives 83.33, which rounds to 83; zero guests
            // gives 0 instead of a division error.
            m_standerMoney = guestCount == 0 ? 0 : Math.Round(RealMoney / guestCount, 0);
            // Checking a button raises its CheckedChanged handler, which loads the first preview.
            // If no case matches, nothing is checked and the viewer stays empty until the user
            // picks a size.
            switch (paperSize)
            {
                case EnumPrintPaperSize.PAPER58:
                    rb58.Checked = true;
                    break;
                case EnumPrintPaperSize.PAPER76:
                    rb76.Checked = true;
                    break;
                case EnumPrintPaperSize.PAPER120:
                    rb120.Checked = true;
                    break;
                case EnumPrintPaperSize.PAPERA4:
                    rbA4.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Each handler acts only when its button becomes checked, because unchecking the
        /// previously selected button in the group also raises CheckedChanged.
        /// </summary>
        private void rb58_CheckedChanged(object sender, EventArgs e)
        {
            if (rb58.Checked==true)
            {
                reportName = "套餐58.grf";
                paperSize = EnumPrintPaperSize.PAPER58;
                QuerySuitDetailReport(paperSize);
            }
        }

        private void rb76_CheckedChanged(object sender, EventArgs e)
        {
            if (rb76.Checked==true)
            {
                reportName = "套餐76.grf";
                paperSize = EnumPrintPaperSize.PAPER76;
                QuerySuitDetailReport(paperSize);
            }
        }

        private void rb120_CheckedChanged(object sender, EventArgs e)
        {
            if (rb120.Checked==true)
            {
                reportName = "套餐120.grf";
                paperSize = EnumPrintPaperSize.PAPER120;
                QuerySuitDetailReport(paperSize);
            }

        }

        private void rbA4_CheckedChanged(object sender, EventArgs e)
        {
            if (rbA4.Checked==true)
            {
                reportName = "套餐.grf";
                paperSize = EnumPrintPaperSize.PAPERA4;
                QuerySuitDetailReport(paperSize);
            }
        }

        private void rbA42_CheckedChanged(object sender, EventArgs e)
        {
            if (rbA42.Checked==true)
            {
                // Uses the same PAPERA4 size as rbA4 but a different template, so paperSize alone
                // does not tell which template is shown.
                reportName = "套餐纵向.grf";
                paperSize = EnumPrintPaperSize.PAPERA4;
                QuerySuitDetailReport(paperSize);
            }
        }
        /// <summary>
        /// The template comes from the reportName field set by the handlers.
        /// </summary>
        public void QuerySuitDetailReport(EnumPrintPaperSize size)
        {
            // Stops the current preview before the viewer's report is replaced.
            axGRPrintSuit.Stop();
            MealBusinessLocalRL m = new MealBusinessLocalRL();
            // With no order rows the viewer is left stopped and shows nothing.
            if (DTOrderFoods.Rows.Count > 0)
            {
                Report = m.GetSuit(reportName,
                DTOrderFoods[0].CaptainsOrderId,
                mGuestCount,
                m_roomNo,
                m_roomName,
                m_foodCount,
                mRealMoney.ToString(),
                Convert.ToInt32(m_standerMoney).ToString(),
                SuitName);
                axGRPrintSuit.Report = Report;
                axGRPrintSuit.Start();
            }
        }
    }
}
