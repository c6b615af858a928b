/*
 * Builds Grid++Report objects for the meal module's printouts: storage and retrieval receipts, set
 * menus, shift reports, dish slips, mobile-payment vouchers, member-card slips, deposit receipts,
 * payment lists and takeaway bills. Each public Get method first asks reportDesign for the
 * template name under the "Meal" category. If a row exists it loads the stored bytes through
 * ArrayByteToObject; otherwise it loads the file from GRReport\MealGRReport under the application
 * folder. It then wires connection strings and :name queries, fills named parameters, collapses
 * empty memo boxes and returns the report unprinted. The private Ini and ReportFetch pairs fill
 * detail grids record by record from fields that must be assigned first.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using System.IO;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Xml;
using System.Configuration;
using grproLib;
using Obneza.HsHotelDAL.MealDAL.MealWorkShiftDataSetTableAdapters;
using Newtonsoft.Json.Linq;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization.Formatters.Binary;

namespace Obneza.Meal
{
    /// <summary>
    /// 打印报表，只有负责和Report Local类交互
    /// </summary>
    public class MealBusinessLocalRL
    {
        #region 打印空柜号寄存单
        /// <summary>
        /// 获得系统自动分配的柜号寄存报表 光电锁打印单
        /// </summary>
        /// <param name="cReportLocalName">报表名称</param>
        /// <param name="RegisterGoodsBillId">寄存单ID</param>
        /// <returns>寄存报表</returns>
        public GridppReport GetRegisterGoods(string cReportLocalName, Guid RegisterGoodsBillId)
        {
            // The report object exists before a template is chosen, and both load branches below
            // load into this same instance. Every setting made after the try block therefore
            // applies to whichever template was loaded.
            GridppReport reportGR = new GridppReport();
            // Read from MealBusiness.exe.ini on every call. Empty text gives false, so continuous
            // printing stays off unless the file holds a Boolean text such as True.
            bool cIsContinuePrint = ReadMealBusinessConfig("IsContinuePrint");
            try
            {
                // Looks the name up among stored templates of the Meal category and keeps the
                // result in the shared dtblBillsRL field, where only its row count is used. With
                // no row the template file is read from disk; with one or more rows the stored
                // bytes for the same name and category are fetched and unpacked.
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    // Each four-backslash escape in these literals yields two backslash
                    // characters, so this path has doubled separators between GRReport,
                    // MealGRReport and the template name. GetWorkShiftReport and most later
                    // methods join the same folders with single separators.
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\\\" + "MealGRReport" + "\\\\" + cReportLocalName;
                    // LoadFromFile reads the template at that path. A missing or unreadable file
                    // is caught by the handler below like any other load failure.
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else
                {

                    // Stored templates are kept as bytes. ArrayByteToObject turns them into either
                    // a byte array or a string, and that object goes to LoadFromVariant unchanged.
                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                // Any failure in lookup or loading surfaces as one exception. Its text is the
                // storage-receipt caption followed by the inner exception's full ToString output,
                // stack trace included.
                throw new Exception("获取寄存单模板失败，" + ex);
            }

            // conSet is read once when the instance is created. Every report, sub-report and
            // recordset in this method gets the same settings behind the SQLOLEDB.1 provider
            // prefix.
            string strConnectString = conSet.ConnectionString;

            reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;

            // The template must contain a sub-report control named SubReportRegisterGoodsDetail.
            // The code gives the inner report and that report's detail grid recordset their own
            // connection strings, alongside the master's.
            GridppReport repSubReport = reportGR.ControlByName("SubReportRegisterGoodsDetail").AsSubReport.Report;
            repSubReport.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            repSubReport.QuerySQL = "select * from dbo.Hotel_Buildings";
            repSubReport.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            // Master and sub-report detail read the same rows of Meal_V_RegisterBill: the bill
            // whose Id equals :BillsId, with IsReturn=0 and RemainAmount above zero, ordered by
            // bill number then goods number. The Chinese aliases are the captions the template's
            // fields are expected to match.
            reportGR.QuerySQL = "SELECT     Amount As '寄存数量' ,  BoxNo as '柜号', ClubCardNo as '卡号', CustomerName as '姓名', CustomerNo as '客户编号', EmployeeName as '操作员',  ExpiryDate as '有效期', GetBackDateTime as '取回时间',GoodsName as '商品',  No as '单据号',  RegisterDate as '寄存时间', RemainAmount as '剩余数量',  Remark as '备注',  Tel as '电话'  FROM dbo.Meal_V_RegisterBill  WHERE     Id =:BillsId  and IsReturn=0 and RemainAmount > 0 order by No,GoodsNo ";
            repSubReport.DetailGrid.Recordset.QuerySQL = "SELECT     Amount As '寄存数量' ,  BoxNo as '柜号', ClubCardNo as '卡号', CustomerName as '姓名', CustomerNo as '客户编号', EmployeeName as '操作员',  ExpiryDate as '有效期', GetBackDateTime as '取回时间',GoodsName as '商品',  No as '单据号',  RegisterDate as '寄存时间', RemainAmount as '剩余数量',  Remark as '备注',  Tel as '电话'  FROM dbo.Meal_V_RegisterBill  WHERE     Id =:BillsId  and IsReturn=0  and RemainAmount > 0 order by No,GoodsNo ";

            // The Guid is passed in its default hyphenated string form and fills the :BillsId
            // placeholder used in the queries above.
            reportGR.ParameterByName("BillsId").AsString = RegisterGoodsBillId.ToString();

            reportGR.ContinuePrint = cIsContinuePrint;
            return reportGR;
        }
        /// <summary>
        /// 获得系统自动分配的柜号取回报表
        /// </summary>
        /// <param name="cReportLocalName">报表名称</param>
        /// <param name="BillId">取回单ID</param>
        /// <returns>取回报表</returns>
        public GridppReport GetBackRegisterGoods(string cReportLocalName, Guid BillId)
        {
            // Same loading and wiring steps as GetRegisterGoods. Only the error caption and the
            // IsReturn filter in the two queries differ, so a change to one of the two methods
            // usually belongs in both.
            GridppReport reportGR = new GridppReport();
            bool cIsContinuePrint = ReadMealBusinessConfig("IsContinuePrint");
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\\\" + "MealGRReport" + "\\\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else
                {
                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                // The caption names the retrieval template, so a load failure here can be told
                // apart from one in the storage receipt.
                throw new Exception("获取取回单模板失败，" + ex);
            }
            string strConnectString = conSet.ConnectionString;

            reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;

            GridppReport repSubReport = reportGR.ControlByName("SubReportRegisterGoodsDetail").AsSubReport.Report;
            repSubReport.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            repSubReport.QuerySQL = "select * from dbo.Hotel_Buildings";
            repSubReport.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            // Selects the same view and columns as the storage receipt but with IsReturn=1, so it
            // lists lines of the bill that are already flagged as returned. The RemainAmount > 0
            // filter is kept, so a line whose RemainAmount is zero does not appear on this receipt
            // either.
            reportGR.QuerySQL = "SELECT     Amount As '寄存数量' ,  BoxNo as '柜号', ClubCardNo as '卡号', CustomerName as '姓名', CustomerNo as '客户编号', EmployeeName as '操作员',  ExpiryDate as '有效期', GetBackDateTime as '取回时间',GoodsName as '商品',  No as '单据号',  RegisterDate as '寄存时间', RemainAmount as '剩余数量',  Remark as '备注',  Tel as '电话'  FROM dbo.Meal_V_RegisterBill  WHERE     Id =:BillsId  and IsReturn=1  and RemainAmount > 0 order by No,GoodsNo ";
            repSubReport.DetailGrid.Recordset.QuerySQL = "SELECT     Amount As '寄存数量' ,  BoxNo as '柜号', ClubCardNo as '卡号', CustomerName as '姓名', CustomerNo as '客户编号', EmployeeName as '操作员',  ExpiryDate as '有效期', GetBackDateTime as '取回时间',GoodsName as '商品',  No as '单据号',  RegisterDate as '寄存时间', RemainAmount as '剩余数量',  Remark as '备注',  Tel as '电话'  FROM dbo.Meal_V_RegisterBill  WHERE     Id =:BillsId  and IsReturn=1  and RemainAmount > 0 order by No,GoodsNo ";

            // BillId fills the same :BillsId parameter name the storage template uses, so both
            // templates are expected to define it.
            reportGR.ParameterByName("BillsId").AsString = BillId.ToString();

            reportGR.ContinuePrint = cIsContinuePrint;

            return reportGR;
        }
        #endregion

        /// <summary>
        /// 打印套餐
        /// </summary>
        public GridppReport GetSuit(string cReportLocalName, Guid CaptainsOrderId, string GuestCount, string RoomNo, string RoomName, string foodCount, string SuitMoney, string standardMoney, string SuitName)
        {
            // Prints a set-menu slip. The template is loaded as in the other methods, the master
            // gets a fixed Hotel_Buildings query, and the SubSuit sub-report lists the dishes of
            // one order.
            GridppReport reportGR = new GridppReport();
            bool cIsContinuePrint = ReadMealBusinessConfig("IsContinuePrint");
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\\\" + "MealGRReport" + "\\\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取套餐模板失败，" + ex);
            }

            string strConnectString = conSet.ConnectionString;

            reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            // The master query is a fixed read of Hotel_Buildings and carries none of the order
            // data. The order's dishes come only from the SubSuit sub-report's detail grid below.
            reportGR.QuerySQL = "select * from dbo.Hotel_Buildings";
            GridppReport repSubReport = reportGR.ControlByName("SubSuit").AsSubReport.Report;
            repSubReport.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            // The sub-report's own query reads meal_Tastes, while its detail grid rows come from
            // the next query. The two queries are set independently.
            repSubReport.QuerySQL = "SELECT * FROM dbo.meal_Tastes";
            repSubReport.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            // Dishes come from the table-valued function Meal_ufnSuitByCaptainsOrderId for
            // :CaptainsOrderId. They are ordered by SequenceNo, so the slip lists them in the set
            // menu's sequence.
            repSubReport.DetailGrid.Recordset.QuerySQL = "SELECT  Foodname AS '菜例名',CaptainsOrderId AS '点菜单id', SequenceNo AS '套餐菜例顺序',FoodTypeName AS '菜例类别',FoodNo AS '菜例编号'  from dbo.Meal_ufnSuitByCaptainsOrderId(:CaptainsOrderId) order by SequenceNo ";

            // Every parameter named in this block must exist in the template. Values go in as
            // text: the Guid in its default form, and the string arguments exactly as the caller
            // formatted them, with no number formatting applied here.
            reportGR.ParameterByName("CaptainsOrderId").AsString = CaptainsOrderId.ToString();
            reportGR.ParameterByName("人数").AsString = GuestCount.ToString();
            reportGR.ParameterByName("台位号").AsString = RoomNo.ToString();
            reportGR.ParameterByName("台位名称").AsString = RoomName.ToString();
            reportGR.ParameterByName("单人标准").AsString = standardMoney.ToString();
            reportGR.ParameterByName("套餐金额").AsString = SuitMoney.ToString();
            reportGR.ParameterByName("菜例数量").AsString = foodCount.ToString();
            reportGR.ParameterByName("套餐名称").AsString = SuitName.ToString();

            reportGR.ContinuePrint = cIsContinuePrint;
            return reportGR;
        }
        /// <summary>
        /// Returns a Boolean setting from MealBusiness.exe.ini in the application folder.
        /// IniReadValue supplies the text; empty text gives false, and anything else goes through
        /// Convert.ToBoolean. That call accepts True or False in any letter case, ignoring
        /// surrounding white space. Text such as 1 or yes raises FormatException, and that or any
        /// other read failure is replaced by one exception saying the configuration file is
        /// missing.
        /// </summary>
        private bool ReadMealBusinessConfig(string key)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            string mFilePath = path + "MealBusiness.exe.ini";
            XmlDocument mDoc = new XmlDocument();
            //读取一行 
            try
            {
                string value = XmlConfigurationFileRW.IniReadValue(key, mFilePath);
                if (string.IsNullOrEmpty(value))
                {
                    return false;
                }
                else
                {
                    return Convert.ToBoolean(value);
                }
            }
            catch
            {
                throw new Exception("缺少MealBusiness.exe.config,无法读取设置");
            }
        }
        #region 打印交班表
        /// <summary>
        /// Lists handed-over shifts whose business date lies between DTBegin and DTEnd. Unlike the
        /// other overload, it reads no ContinuePrint setting, and the rows go into the master
        /// report's own detail grid rather than a sub-report.
        /// </summary>
        public GridppReport GetWorkShiftReport(string cReportLocalName, DateTime DTBegin, DateTime DTEnd)
        {
            GridppReport reportGR = new GridppReport();
            //报表第一步，获得作为报表模板的报表对象，获得报表模板有两种方式
            try
            {
                // Same two-way template choice as the other builders: a stored template for the
                // name wins over the file in GRReport\MealGRReport.
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取交班模板失败，" + ex);
            }
            string strConnectString = conSet.ConnectionString;

            reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            reportGR.QuerySQL = "select * from dbo.Hotel_Buildings";
            reportGR.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            // Only rows of Meal_V_WorkShift with IsWorkShift = 1 and a HotelBuessDate inside the
            // two parameters are listed. Each row carries the shift times, the shift name and
            // number, the operator number and name, remarks, messages and the 备用金 amount.
            reportGR.DetailGrid.Recordset.QuerySQL =
                "SELECT  Id ,HotelBuessDate AS '营业日期',"
                + "WorkBeginTime AS '班次开始时间',"
                + "BusinessHourNo AS '班次编号',"
                + "WorkEndTime AS '班次结束日期',"
                + "EmployeeId '操作员id',"
                + "CurrentWorkShiftComments AS '交班备注' ,"
                + "LeaveWords AS '留言',"
                + "BusinessHourName AS '班次名称' ,"
                + "EmployeeNo AS '操作员编号',"
                + "EmployeeName AS '操作员姓名',"
                + "BYMoney AS '备用金' "
                + "FROM    dbo.Meal_V_WorkShift "
                + "WHERE IsWorkShift =1 "
                + "AND HotelBuessDate BETWEEN :BeginDT "
                + "AND :EndDT"; ;
            // Both dates are passed through DateTime.ToString, that is in the current culture's
            // general format. BETWEEN includes both ends, so a shift dated exactly DTEnd is
            // listed.
            reportGR.ParameterByName("BeginDT").AsString = DTBegin.ToString();
            reportGR.ParameterByName("EndDT").AsString = DTEnd.ToString();
            // The hotel name is read from the global environment, so
            // HsHotelEnvironment.HotelBaseInfo has to be loaded before this report is built.
            reportGR.ParameterByName("酒店名称").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
            return reportGR;
        }
        /// <summary>
        /// Builds the hand-over slip for one shift. SubReport1 reads item rows and SubReport2 reads
        /// charge rows, each from a table-valued function given the same six parameters, and the
        /// header labels come from the supplied view row. The shift is looked up by WorkShiftId
        /// through WorkShiftMeal before the template is loaded, so a failing lookup stops the
        /// method first.
        /// </summary>
        public GridppReport GetWorkShiftReport(string cReportLocalName, Guid WorkShiftId, DateTime BeginDate, DateTime EndDate, string AreaNo, string hourno, string EmployeeNo, MealWorkShiftDataSet.Meal_V_WorkShiftRow Row)
        {
            {
                WorkShiftMeal WSM = new WorkShiftMeal();
                MealWorkShiftDataSet.Meal_V_WorkShiftDataTable dtblWorkShift = new MealWorkShiftDataSet.Meal_V_WorkShiftDataTable();

                dtblWorkShift = WSM.GetVWorkShiftById(WorkShiftId);
                GridppReport reportGR = new GridppReport();
                // This overload, unlike the date-range one, copies the ini ContinuePrint flag onto
                // the returned report.
                bool cIsContinuePrint = ReadMealBusinessConfig("IsContinuePrint");
                //报表第一步，获得作为报表模板的报表对象，获得报表模板有两种方式
                try
                {
                    dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                    if (dtblBillsRL.Count == 0)
                    {
                        string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                        reportGR.LoadFromFile(strReportFilePath);
                    }
                    else  //使用指定配置的报表模板
                    {

                        byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                        object name = ArrayByteToObject(bytes);
                        reportGR.LoadFromVariant(name);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("获取交班模板失败，" + ex);
                }
                string strConnectString = conSet.ConnectionString;

                reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;

                // The template must hold two sub-report controls named SubReport1 and SubReport2.
                // The first gets its own connection and query in addition to its detail grid; the
                // second gets only a connection on its detail grid.
                GridppReport repSubReport = reportGR.ControlByName("SubReport1").AsSubReport.Report;
                GridppReport repSubReport1 = reportGR.ControlByName("SubReport2").AsSubReport.Report;

                repSubReport.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
                repSubReport.QuerySQL = "select * from dbo.Hotel_Buildings";

                repSubReport.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
                repSubReport1.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;


                // Both functions receive their arguments in the same positional order: begin, end,
                // shift id, area number, shift number, cashier number. The position inside the
                // parentheses is what each function sees, and the :names bind to the report
                // parameters set below.
                repSubReport.DetailGrid.Recordset.QuerySQL = "SELECT * FROM [dbo].[Meal_ufnWorkShiftReport] (:BeginDT, :EndDT,:workid ,:areano,:hourno,:cashierno)";
                repSubReport1.DetailGrid.Recordset.QuerySQL = "SELECT * FROM [dbo].[Meal_ufnWorkShiftReportCharge] (:BeginDT, :EndDT,:workid ,:areano,:hourno,:cashierno)";


                // Each header label is a fixed caption followed by the value, and the business
                // date is written as yyyy-MM-dd. Row is read directly, so it has to be a real row.
                reportGR.ParameterByName("营业日期").AsString = "日  期:" + Row.HotelBuessDate.ToString("yyyy-MM-dd");
                reportGR.ParameterByName("班次").AsString = "班  次:" + Row.BusinessHourName;
                reportGR.ParameterByName("收银员").AsString = "收银员:" + Row.EmployeeName;
                // The dates are passed in DateTime.ToString's default format. The area, shift and
                // cashier numbers go in exactly as received.
                reportGR.ParameterByName("BeginDT").AsString = BeginDate.ToString();
                reportGR.ParameterByName("EndDT").AsString = EndDate.ToString();
                reportGR.ParameterByName("workid").AsString = WorkShiftId.ToString();
                reportGR.ParameterByName("areano").AsString = AreaNo;
                reportGR.ParameterByName("hourno").AsString = hourno;
                reportGR.ParameterByName("cashierno").AsString = EmployeeNo;
                // 酒店名称 is taken from HsHotelEnvironment, as in the date-range overload.
                reportGR.ParameterByName("酒店名称").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;

                if ((dtblWorkShift).Rows.Count > 0)
                {
                    MealWorkShiftDataSet.Meal_V_WorkShiftRow row = dtblWorkShift[0];
                    reportGR.ParameterByName("办卡及储值金额").AsString = "0.00";
                }
                else
                {
                    reportGR.ParameterByName("办卡及储值金额").AsString = "0.00";
                }

                reportGR.ContinuePrint = cIsContinuePrint;
                return reportGR;
            }
        }
        #endregion

        #region 打印退菜单
        /// <summary>
        /// 打印退菜单
        /// </summary>
        /// <param name="cReportLocalName"></param>
        /// <param name="FoodName"></param>
        /// <param name="DiningTableName"></param>
        /// <param name="EmployeeName"></param>
        /// <param name="OrderFoodTime"></param>
        /// <param name="ElideTime"></param>
        /// <param name="OrderFoodQuantity"></param>
        /// <param name="ServingFoodQuantity"></param>
        /// <param name="CurrentFoodQuantity"></param>
        /// <param name="NotServingQuantity"></param>
        /// <param name="CookerName"></param>
        /// <returns></returns>
        public GridppReport GetElideFoods(string cReportLocalName, string FoodName, string DiningTableName, string EmployeeName,
            DateTime OrderFoodTime, DateTime ElideTime, decimal OrderFoodQuantity, decimal ServingFoodQuantity,
            decimal CurrentFoodQuantity, decimal NotServingQuantity, string CookerName, string mComment)
        {
            // Builds the dish slip from values the caller already holds. No SQL is set up; every
            // line is a named parameter containing a caption followed by its value.
            GridppReport reportGR = new GridppReport();
            //报表第一步，获得作为报表模板的报表对象，获得报表模板有两种方式
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取划菜单模板失败，" + ex);
            }

            // Captions are padded to equal width with spaces. Times print as HH:mm:ss and
            // quantities as 0.00, so a quantity of 2 appears as 点菜数量:2.00.
            reportGR.ParameterByName("菜例名称").AsString = "菜例名称:" + FoodName;
            reportGR.ParameterByName("台位名").AsString = "台 位 名:" + DiningTableName;
            reportGR.ParameterByName("点菜员").AsString = "点 菜 员:" + EmployeeName;
            reportGR.ParameterByName("点菜时间").AsString = "点菜时间:" + OrderFoodTime.ToString("HH:mm:ss");
            reportGR.ParameterByName("划菜时间").AsString = "划菜时间:" + ElideTime.ToString("HH:mm:ss");
            reportGR.ParameterByName("点菜数量").AsString = "点菜数量:" + OrderFoodQuantity.ToString("0.00");
            reportGR.ParameterByName("已上数量").AsString = "已上数量:" + ServingFoodQuantity.ToString("0.00");
            reportGR.ParameterByName("本次上菜").AsString = "本次上菜:" + CurrentFoodQuantity.ToString("0.00");
            reportGR.ParameterByName("未上数量").AsString = "未上数量:" + NotServingQuantity.ToString("0.00");
            reportGR.ParameterByName("厨师").AsString = "厨　　师:" + CookerName;
            // 备注 is set inside its own try block with an empty catch. A template without that
            // parameter, or any other failure at this step, still yields a slip.
            try
            {
                reportGR.ParameterByName("备注").AsString = "备　　注:" + mComment;
            }
            catch (Exception)
            { }
            // Runs last because it reads each control's Visible flag, clears the parameters just
            // filled for hidden controls, and then resizes the report header.
            SetHeaderHeight(reportGR, cReportLocalName);
            return reportGR;
        }

        /// <summary>
        /// Resizes ReportHeader1 to fit the visible caption boxes of a dish-slip template. For each
        /// of nine named controls, a visible one adds its height; a hidden one has its parameter
        /// emptied and its height set to zero. A margin is then added: 0.4 for 传菜单58.grf and 0.8
        /// for any other name. For example, in 传菜单58.grf with only FoodName (0.5) and DiningTable
        /// (0.5) visible, the header height is 0.5 + 0.5 + 0.4 = 1.4.
        /// </summary>
        public static void SetHeaderHeight(GridppReport Report, string cReportLocalName)
        {
            double HeaderHeight = 0;
            // Any template passed here is expected to define all nine controls and their
            // parameters, including 台位号, which GetElideFoods never sets itself. The method is
            // public and static, so it takes the report as an argument rather than using instance
            // state.
            if (Report.ControlByName("FoodName").Visible)
            {
                HeaderHeight += Report.ControlByName("FoodName").Height;
            }
            else
            {
                Report.ParameterByName("菜例名称").AsString = "";
                Report.ControlByName("FoodName").Height = 0;
            }
            if (Report.ControlByName("DiningTable").Visible)
            {
                HeaderHeight += Report.ControlByName("DiningTable").Height;
            }
            else
            {
                // A hidden DiningTable clears both 台位号 and 台位名, because the box may show either of
                // them.
                Report.ParameterByName("台位号").AsString = "";
                Report.ParameterByName("台位名").AsString = "";
                Report.ControlByName("DiningTable").Height = 0;
            }
            if (Report.ControlByName("EmployeeName").Visible)
            {
                HeaderHeight += Report.ControlByName("EmployeeName").Height;
            }
            else
            {
                Report.ParameterByName("点菜员").AsString = "";
                Report.ControlByName("EmployeeName").Height = 0;
            }
            if (Report.ControlByName("OrderFoodTime").Visible)
            {
                HeaderHeight += Report.ControlByName("OrderFoodTime").Height;
            }
            else
            {
                Report.ParameterByName("点菜时间").AsString = "";
                Report.ControlByName("OrderFoodTime").Height = 0;
            }
            if (Report.ControlByName("ElideTime").Visible)
            {
                HeaderHeight += Report.ControlByName("ElideTime").Height;
            }
            else
            {
                Report.ParameterByName("划菜时间").AsString = "";
                Report.ControlByName("ElideTime").Height = 0;
            }
            if (Report.ControlByName("OrderFoodCount").Visible)
            {
                HeaderHeight += Report.ControlByName("OrderFoodCount").Height;
            }
            else
            {
                Report.ParameterByName("点菜数量").AsString = "";
                Report.ControlByName("OrderFoodCount").Height = 0;
            }
            if (Report.ControlByName("ServingFood").Visible)
            {
                HeaderHeight += Report.ControlByName("ServingFood").Height;
            }
            else
            {
                Report.ParameterByName("已上数量").AsString = "";
                Report.ControlByName("ServingFood").Height = 0;
            }
            if (Report.ControlByName("CurrentFood").Visible)
            {
                HeaderHeight += Report.ControlByName("CurrentFood").Height;
            }
            else
            {
                Report.ParameterByName("本次上菜").AsString = "";
                Report.ControlByName("CurrentFood").Height = 0;
            }
            if (Report.ControlByName("NotServing").Visible)
            {
                HeaderHeight += Report.ControlByName("NotServing").Height;
            }
            else
            {
                Report.ParameterByName("未上数量").AsString = "";
                Report.ControlByName("NotServing").Height = 0;
            }
            if (Report.ControlByName("CookerName").Visible)
            {
                HeaderHeight += Report.ControlByName("CookerName").Height;
            }
            else
            {
                Report.ParameterByName("厨师").AsString = "";
                Report.ControlByName("CookerName").Height = 0;
            }
            // The name is compared exactly, including case and extension, so a copy of the
            // template saved under another name gets the 0.8 margin.
            if (cReportLocalName == "传菜单58.grf")
            {
                HeaderHeight += 0.4;
            }
            else
            {
                HeaderHeight += 0.8;
            }
            // The header is fetched by the name ReportHeader1 and cast to IGRReportHeader, so the
            // template's header has to carry that name.
            IGRReportHeader ReporHeader1 = (IGRReportHeader)Report.get_ReportHeader("ReportHeader1");
            ReporHeader1.Height = HeaderHeight;
        }
        #endregion
        #region 打印微信打印单
        /// <summary>
        /// Builds a mobile-payment voucher. This overload takes the cashier name from
        /// mEmployeeName, while the overload without it uses MealEnvironment.CurrentOperator; the
        /// remaining steps match. Each optional amount line is shown only when both its parameter
        /// and its memo box exist and the amount is above zero. Otherwise the box is hidden, its
        /// text emptied and its height set to zero.
        /// </summary>
        public GridppReport GetWXCardReport(string cReportLocalName, string mCheckName, string mCheckType, string wxBillNo, string mShowTitle, string roomno, string roomName,
          decimal TotalMoney, decimal ReceiptAmount, decimal SellerDiscount, decimal PointAmount, decimal PlatformDiscount, decimal wxMoney, string mEmployeeName)
        { 
            GridppReport reportGR = new GridppReport();
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                // The error caption includes the template name itself, so the message shows which
                // voucher template failed to load.
                throw new Exception("获取" + cReportLocalName + "失败，" + ex);
            }

            string strConnectString = conSet.ConnectionString;


            // Business date and shift name come from MealEnvironment's current state, not from the
            // arguments. The date is printed as yyyy-MM-dd.
            reportGR.ParameterByName("营业日期").AsString = MealEnvironment.BusinessDate.ToString("yyyy-MM-dd");
            reportGR.ParameterByName("班次").AsString = MealEnvironment.BusinessHour.BusinessHourName;
            reportGR.ParameterByName("收银员").AsString = mEmployeeName;
            reportGR.ParameterByName("酒店名称").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
            int len;
            // An empty title prints as 就餐台位: followed by the room name. A non-empty title is
            // measured in bytes of Encoding.Default, the system ANSI code page, and goes through
            // CommonMethod.AddSpace with width 8 when it is shorter than 8 bytes. Under a
            // double-byte code page, a two-character Chinese title counts as 4 bytes and is passed
            // on; a four-character title counts as 8 and is used as is.
            if (mShowTitle == "")
            {
                reportGR.ParameterByName("就餐台位").AsString = "就餐台位:" + roomName;
            }
            else
            {
                len = System.Text.Encoding.Default.GetByteCount(mShowTitle);
                if (len < 8)
                {
                    mShowTitle = CommonMethod.AddSpace(8, mShowTitle, false);
                }
                reportGR.ParameterByName("就餐台位").AsString = mShowTitle + ":" + roomName;
            }

            // Order name and voucher are set only when the template has them.
            if (reportGR.Parameters.IndexByName("订单名称") != -1)
                reportGR.ParameterByName("订单名称").AsString = wxBillNo;

            if (reportGR.Parameters.IndexByName("支付凭证") != -1)
                reportGR.ParameterByName("支付凭证").AsString = mCheckName;

            // Amounts of zero or less all take the hidden branch, so a negative total never
            // appears in this box. The same three-level check (parameter, memo box, positive
            // amount) repeats for each optional line below.
            if (reportGR.Parameters.IndexByName("交易金额") != -1)
            {
                if (reportGR.ControlByName("MemoBox交易金额") != null)
                {
                    if (TotalMoney > 0)
                    {
                        reportGR.ControlByName("MemoBox交易金额").Visible = true;
                        reportGR.ParameterByName("交易金额").AsString = TotalMoney.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox交易金额").Visible = false;
                        reportGR.ParameterByName("交易金额").AsString = "";
                        reportGR.ControlByName("MemoBox交易金额").Height = 0;
                    }
                }
            }
            // Seller discount, receipt amount and points payment follow the same rule: positive
            // values print as 0.00 text, anything else collapses the box.
            if (reportGR.Parameters.IndexByName("商户优惠") != -1)
            {
                if (reportGR.ControlByName("MemoBox商户优惠") != null)
                {
                    if (SellerDiscount > 0)
                    {
                        reportGR.ControlByName("MemoBox商户优惠").Visible = true;
                        reportGR.ParameterByName("商户优惠").AsString = SellerDiscount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox商户优惠").Visible = false;
                        reportGR.ParameterByName("商户优惠").AsString = "";
                        reportGR.ControlByName("MemoBox商户优惠").Height = 0;
                    }
                }
            }
            if (reportGR.Parameters.IndexByName("商户实收") != -1)
            {
                if (reportGR.ControlByName("MemoBox商户实收") != null)
                {
                    if (ReceiptAmount > 0)
                    {
                        reportGR.ControlByName("MemoBox商户实收").Visible = true;
                        reportGR.ParameterByName("商户实收").AsString = ReceiptAmount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox商户实收").Visible = false;
                        reportGR.ParameterByName("商户实收").AsString = "";
                        reportGR.ControlByName("MemoBox商户实收").Height = 0;
                    }
                }

            }
            // One PlatformDiscount value feeds either the Alipay line or the WeChat line, chosen
            // by an exact match on mCheckName. With PlatformDiscount 3 and 微信刷卡支付凭证, the WeChat
            // line shows 3.00 and the Alipay line is hidden. Any other voucher name hides both
            // lines.
            if (reportGR.Parameters.IndexByName("支付宝优惠") != -1)
            {
                if (reportGR.ControlByName("MemoBox支付宝优惠") != null)
                {
                    if (PlatformDiscount > 0 && mCheckName == "支付宝刷卡支付凭证")
                    {
                        reportGR.ControlByName("MemoBox支付宝优惠").Visible = true;
                        reportGR.ParameterByName("支付宝优惠").AsString = PlatformDiscount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox支付宝优惠").Visible = false;
                        reportGR.ParameterByName("支付宝优惠").AsString = "";
                        reportGR.ControlByName("MemoBox支付宝优惠").Height = 0;
                    }
                }
            }
            if (reportGR.Parameters.IndexByName("微信优惠") != -1)
            {
                if (reportGR.ControlByName("MemoBox微信优惠") != null)
                {
                    if (PlatformDiscount > 0 && mCheckName == "微信刷卡支付凭证")
                    {
                        reportGR.ControlByName("MemoBox微信优惠").Visible = true;
                        reportGR.ParameterByName("微信优惠").AsString = PlatformDiscount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox微信优惠").Visible = false;
                        reportGR.ParameterByName("微信优惠").AsString = "";
                        reportGR.ControlByName("MemoBox微信优惠").Height = 0;
                    }
                }
            }
            if (reportGR.Parameters.IndexByName("积分支付") != -1)
            {
                if (reportGR.ControlByName("MemoBox积分支付") != null)
                {
                    if (PointAmount > 0)
                    {
                        reportGR.ControlByName("MemoBox积分支付").Visible = true;
                        reportGR.ParameterByName("积分支付").AsString = PointAmount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox积分支付").Visible = false;
                        reportGR.ParameterByName("积分支付").AsString = "";
                        reportGR.ControlByName("MemoBox积分支付").Height = 0;
                    }
                }
            }
            // 交易类型 and 金额 are set without checking for the parameter first, so every template used
            // with this method has to define both.
            reportGR.ParameterByName("交易类型").AsString = mCheckType;
            // 金额 prints wxMoney when it is non-zero and falls back to TotalMoney otherwise. With
            // TotalMoney 100 and wxMoney 0 it reads 100.00; with wxMoney 95 it reads 95.00.
            if (wxMoney == 0)
            {
                reportGR.ParameterByName("金额").AsString = TotalMoney.ToString("0.00");
            }
            else
            {
                reportGR.ParameterByName("金额").AsString = wxMoney.ToString("0.00");
            }
            // The vendor line shows MealEnvironment.PayBillDisplaySoftwareVendors when that is not
            // an empty string. An empty value hides MemoBox标识, blanks 软件供应商 and sets the box
            // height to zero.
            if (reportGR.Parameters.IndexByName("软件供应商") != -1)
            {
                if (reportGR.ControlByName("MemoBox标识") != null)
                {
                    if (MealEnvironment.PayBillDisplaySoftwareVendors != "")
                    {
                        reportGR.ControlByName("MemoBox标识").Visible = true;
                        reportGR.ParameterByName("软件供应商").AsString = MealEnvironment.PayBillDisplaySoftwareVendors;
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox标识").Visible = false;
                        reportGR.ParameterByName("软件供应商").AsString = "";
                        reportGR.ControlByName("MemoBox标识").Height = 0;
                    }
                }
            }
            return reportGR;
        }
        /// <summary>
        /// 打印微信支付单
        /// </summary>
        public GridppReport GetWXCardReport(string cReportLocalName, string mCheckName, string mCheckType, string wxBillNo, string mShowTitle, string roomno, string roomName,
         decimal TotalMoney, decimal ReceiptAmount, decimal SellerDiscount, decimal PointAmount, decimal PlatformDiscount, decimal wxMoney)
        {
            // Same steps as the overload above, except that 收银员 comes from
            // MealEnvironment.CurrentOperator.EmployeeName. Any change to the amount lines or the
            // title padding has to be made in both overloads.
            GridppReport reportGR = new GridppReport();

            //报表第一步，获得作为报表模板的报表对象，获得报表模板有两种方式
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取" + cReportLocalName + "失败，" + ex);
            }

            string strConnectString = conSet.ConnectionString;


            reportGR.ParameterByName("营业日期").AsString = MealEnvironment.BusinessDate.ToString("yyyy-MM-dd");
            reportGR.ParameterByName("班次").AsString = MealEnvironment.BusinessHour.BusinessHourName;
            // The only line that differs from the other overload: the cashier is the module's
            // current operator.
            reportGR.ParameterByName("收银员").AsString = MealEnvironment.CurrentOperator.EmployeeName;
            reportGR.ParameterByName("酒店名称").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
            int len;
            if (mShowTitle == "")
            {
                reportGR.ParameterByName("就餐台位").AsString = "就餐台位:" + roomName;
            }
            else
            {
                len = System.Text.Encoding.Default.GetByteCount(mShowTitle);
                if (len < 8)
                {
                    mShowTitle = CommonMethod.AddSpace(8, mShowTitle, false);
                }
                reportGR.ParameterByName("就餐台位").AsString = mShowTitle + ":" + roomName;
            }

            if (reportGR.Parameters.IndexByName("订单名称") != -1)
                reportGR.ParameterByName("订单名称").AsString = wxBillNo;

            if (reportGR.Parameters.IndexByName("支付凭证") != -1)
                reportGR.ParameterByName("支付凭证").AsString = mCheckName;

            if (reportGR.Parameters.IndexByName("交易金额") != -1)
            {
                if (reportGR.ControlByName("MemoBox交易金额") != null)
                {
                    if (TotalMoney > 0)
                    {
                        reportGR.ControlByName("MemoBox交易金额").Visible = true;
                        reportGR.ParameterByName("交易金额").AsString = TotalMoney.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox交易金额").Visible = false;
                        reportGR.ParameterByName("交易金额").AsString = "";
                        reportGR.ControlByName("MemoBox交易金额").Height = 0;
                    }
                }
            }
            if (reportGR.Parameters.IndexByName("商户优惠") != -1)
            {
                if (reportGR.ControlByName("MemoBox商户优惠") != null)
                {
                    if (SellerDiscount > 0)
                    {
                        reportGR.ControlByName("MemoBox商户优惠").Visible = true;
                        reportGR.ParameterByName("商户优惠").AsString = SellerDiscount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox商户优惠").Visible = false;
                        reportGR.ParameterByName("商户优惠").AsString = "";
                        reportGR.ControlByName("MemoBox商户优惠").Height = 0;
                    }
                }
            }
            if (reportGR.Parameters.IndexByName("商户实收") != -1)
            {
                if (reportGR.ControlByName("MemoBox商户实收") != null)
                {
                    if (ReceiptAmount > 0)
                    {
                        reportGR.ControlByName("MemoBox商户实收").Visible = true;
                        reportGR.ParameterByName("商户实收").AsString = ReceiptAmount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox商户实收").Visible = false;
                        reportGR.ParameterByName("商户实收").AsString = "";
                        reportGR.ControlByName("MemoBox商户实收").Height = 0;
                    }
                }
            }
            if (reportGR.Parameters.IndexByName("支付宝优惠") != -1)
            {
                if (reportGR.ControlByName("MemoBox支付宝优惠") != null)
                {
                    // As in the other overload, the platform discount goes to the Alipay line only
                    // for 支付宝刷卡支付凭证 and to the WeChat line only for 微信刷卡支付凭证.
                    if (PlatformDiscount > 0 && mCheckName == "支付宝刷卡支付凭证")
                    {
                        reportGR.ControlByName("MemoBox支付宝优惠").Visible = true;
                        reportGR.ParameterByName("支付宝优惠").AsString = PlatformDiscount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox支付宝优惠").Visible = false;
                        reportGR.ParameterByName("支付宝优惠").AsString = "";
                        reportGR.ControlByName("MemoBox支付宝优惠").Height = 0;
                    }
                }
            }
            if (reportGR.Parameters.IndexByName("微信优惠") != -1)
            {
                if (reportGR.ControlByName("MemoBox微信优惠") != null)
                {
                    if (PlatformDiscount > 0 && mCheckName == "微信刷卡支付凭证")
                    {
                        reportGR.ControlByName("MemoBox微信优惠").Visible = true;
                        reportGR.ParameterByName("微信优惠").AsString = PlatformDiscount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox微信优惠").Visible = false;
                        reportGR.ParameterByName("微信优惠").AsString = "";
                        reportGR.ControlByName("MemoBox微信优惠").Height = 0;
                    }
                }
            }
            if (reportGR.Parameters.IndexByName("积分支付") != -1)
            {
                if (reportGR.ControlByName("MemoBox积分支付") != null)
                {
                    if (PointAmount > 0)
                    {
                        reportGR.ControlByName("MemoBox积分支付").Visible = true;
                        reportGR.ParameterByName("积分支付").AsString = PointAmount.ToString("0.00");
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox积分支付").Visible = false;
                        reportGR.ParameterByName("积分支付").AsString = "";
                        reportGR.ControlByName("MemoBox积分支付").Height = 0;
                    }
                }
            }
            reportGR.ParameterByName("交易类型").AsString = mCheckType;
            if (wxMoney == 0)
            {
                reportGR.ParameterByName("金额").AsString = TotalMoney.ToString("0.00");
            }
            else
            {
                reportGR.ParameterByName("金额").AsString = wxMoney.ToString("0.00");
            }
            if (reportGR.Parameters.IndexByName("软件供应商") != -1)
            {
                if (reportGR.ControlByName("MemoBox标识") != null)
                {
                    if (MealEnvironment.PayBillDisplaySoftwareVendors != "")
                    {
                        reportGR.ControlByName("MemoBox标识").Visible = true;
                        reportGR.ParameterByName("软件供应商").AsString = MealEnvironment.PayBillDisplaySoftwareVendors;
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox标识").Visible = false;
                        reportGR.ParameterByName("软件供应商").AsString = "";
                        reportGR.ControlByName("MemoBox标识").Height = 0;
                    }
                }
            }
            return reportGR;
        }
        #endregion

        #region 储值消费单
        /// <summary>
        /// Builds a stored-value consumption slip purely from parameters. The amount and balance
        /// arrive as already formatted strings and print as given. Every parameter named here must
        /// exist in the template.
        /// </summary>
        public GridppReport GetPrintWhyReport(string cReportLocalName, string mTitle, string mName, string mPhone, string mPayAmount, string mCardAmount, string roomno, string wxBillNo)
        {
            GridppReport reportGR = new GridppReport();
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取储值消费单模板失败，" + ex);
            }
            reportGR.ParameterByName("标题").AsString = mTitle;
            reportGR.ParameterByName("姓名").AsString = mName;
            reportGR.ParameterByName("手机").AsString = mPhone;
            reportGR.ParameterByName("店铺").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
            // The time comes from the server clock through HsHotelEnvironment.GetServerDatetime
            // when the report is built, formatted yyyy-MM-dd HH:mm. The operator comes from
            // HsHotelEnvironment.CurrentOperator.
            reportGR.ParameterByName("时间").AsString = HsHotelEnvironment.GetServerDatetime().ToString("yyyy-MM-dd HH:mm");
            reportGR.ParameterByName("金额").AsString = mPayAmount;
            reportGR.ParameterByName("余额").AsString = mCardAmount;
            reportGR.ParameterByName("台位号").AsString = roomno;
            reportGR.ParameterByName("账单号").AsString = wxBillNo;
            reportGR.ParameterByName("操作员").AsString = HsHotelEnvironment.CurrentOperator.EmployeeName;

            return reportGR;
        }
        #endregion
        #region 打印储值消费
        /// <summary>
        /// Report whose detail grid is filled record by record from mWhyBillDt. It has to be
        /// assigned, and IniWhyPayBill run on it, before ReportFetchWhyPayBillRecord is called.
        /// </summary>
        private GridppReport WhyPayBillReport;
        #region WhyPayBill事件
        /// <summary>
        /// Caches the ItemName and ItemValue fields of WhyPayBillReport so the fetch loop can write
        /// to them. The cached fields belong to that one report object, so a newly assigned report
        /// needs this method to run again.
        /// </summary>
        private void IniWhyPayBill()
        {
            FieldItemName = WhyPayBillReport.FieldByName("ItemName");
            FieldItemValue = WhyPayBillReport.FieldByName("ItemValue");
        }
        /// <summary>
        /// Source rows for the consumption detail. Each row must have ItemName and ItemValue
        /// columns, because the fetch loop reads them by name.
        /// </summary>
        private DataTable mWhyBillDt;

        /// <summary>
        /// Appends one detail record per row of mWhyBillDt, in row order: Append opens a record,
        /// the two cached fields take the row's values as text, and Post commits it. An empty table
        /// adds no records, and a DBNull value becomes an empty string through its ToString.
        /// </summary>
        private void ReportFetchWhyPayBillRecord()
        {
            foreach (DataRow dr in mWhyBillDt.Rows)
            {
                WhyPayBillReport.DetailGrid.Recordset.Append();

                FieldItemName.AsString = dr["ItemName"].ToString();
                FieldItemValue.AsString = dr["ItemValue"].ToString();

                WhyPayBillReport.DetailGrid.Recordset.Post();
            }
        }

        #endregion
        #endregion
        #region 打印好会员卡单
        /// <summary>
        /// 打印好会员卡单
        /// </summary>
        public GridppReport GetSaleCardBill(string cReportLocalName, RequestWeChatClubCard mRequestWechat)
        {
            // Builds a member-card sale or top-up slip from the request object. The title depends
            // on operateType, and the payment lines are folded into one multi-line 收款金额 text.
            GridppReport reportGR = new GridppReport();
            string payMentMethodName = string.Empty;
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取好会员储值售卡58模板失败，" + ex);
            }
            // saleCards and giftCards share one title. An operateType outside the five cases
            // leaves the template's own 标题 untouched.
            switch (mRequestWechat.operateType)
            {
                case "saleCards":
                    reportGR.ParameterByName("标题").AsString = "储值卡销售单";
                    break;
                case "giftCards":
                    reportGR.ParameterByName("标题").AsString = "储值卡销售单";
                    break;
                case "saveMoney":
                    reportGR.ParameterByName("标题").AsString = "好会员充值单";
                    break;
                case "RegisteMoney":
                    reportGR.ParameterByName("标题").AsString = "销售会员卡单";
                    break;
                case "saleCollar":
                    reportGR.ParameterByName("标题").AsString = "销售卡包单";
                    break;
            }
            // 姓名 is overwritten only when a name is given, so an empty name keeps whatever text
            // the template holds.
            if (!string.IsNullOrEmpty(mRequestWechat.customerName))
            {
                reportGR.ParameterByName("姓名").AsString = mRequestWechat.customerName;
            }
            reportGR.ParameterByName("手机").AsString = mRequestWechat.mobileNo;
            // The card number is printed with its status in brackets: number A100 with status 正常
            // prints A100[正常]. With no card number the line is empty, even when a status is
            // present.
            if (string.IsNullOrEmpty(mRequestWechat.clubCardNo))
            {
                reportGR.ParameterByName("卡号").AsString = "";
            }
            else
            {
                reportGR.ParameterByName("卡号").AsString = mRequestWechat.clubCardNo + "[" + mRequestWechat.clubCardStatus + "]";
            }
            reportGR.ParameterByName("店铺").AsString = mRequestWechat.shopName;
            reportGR.ParameterByName("时间").AsString = mRequestWechat.operateTime;
            reportGR.ParameterByName("充值金额").AsString = mRequestWechat.totalAmount;
            reportGR.ParameterByName("返利金额").AsString = mRequestWechat.giftAmount;
            reportGR.ParameterByName("储值余额").AsString = mRequestWechat.balance;
            // The card-pack parameters are optional in the template and are filled only when it
            // defines them.
            if (reportGR.Parameters.IndexByName("卡包名称") != -1)
                reportGR.ParameterByName("卡包名称").AsString = mRequestWechat.collarName;
            if (reportGR.Parameters.IndexByName("卡包金额") != -1)
                reportGR.ParameterByName("卡包金额").AsString = mRequestWechat.price;

            // payMentMethod is read directly, so it has to be a non-null array. Each payment whose
            // payAmount is not exactly the string 0.00 or 0 adds a line: name, a space, the amount
            // and CRLF. For 现金 50.00, 微信 0.00 and 支付宝 20, the text is 现金 50.00, then CRLF, then
            // 支付宝 20. Zero written any other way, such as 0.0, is not matched and is printed.
            if (mRequestWechat.payMentMethod.Length > 0)
            {
                for (int i = 0; i < mRequestWechat.payMentMethod.Length; i++)
                {
                    if (mRequestWechat.payMentMethod[i].payAmount != "0.00" && mRequestWechat.payMentMethod[i].payAmount != "0")
                    {
                        payMentMethodName += mRequestWechat.payMentMethod[i].payMentName + " " + mRequestWechat.payMentMethod[i].payAmount + "\r\n";
                    }
                }
                if (payMentMethodName.Length > 0)
                {
                    // Removes the final CRLF so that the last payment line does not leave an empty
                    // line below it.
                    payMentMethodName = payMentMethodName.Substring(0, payMentMethodName.Length - 2);
                }
            }
            reportGR.ParameterByName("收款金额").AsString = payMentMethodName;
            return reportGR;
        }
        #endregion
        #region 打印好会员开卡单
        /// <summary>
        /// 打印好会员开卡单
        /// </summary>
        public GridppReport GetActivateCardBill(string cReportLocalName, RequestActivateClubCard mActivateCard)
        {
            // Builds the member-card activation slip. Empty card numbers, names and phone numbers
            // print as empty text, and empty amounts as 0.00. The time comes from the server clock
            // as MM-dd HH:mm.
            GridppReport reportGR = new GridppReport();
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取" + cReportLocalName + "模板失败，" + ex);
            }
            try
            {
                reportGR.ParameterByName("标题").AsString = "会员卡开卡单";
                // Each field falls back to a default when it is null or empty, so the template
                // never receives a null value from the request for these lines.
                reportGR.ParameterByName("开卡卡号").AsString = !string.IsNullOrEmpty(mActivateCard.activateCardNo) ? mActivateCard.activateCardNo : string.Empty;
                reportGR.ParameterByName("开卡金额").AsString = !string.IsNullOrEmpty(mActivateCard.activateAmount) ? mActivateCard.activateAmount : "0.00";
                reportGR.ParameterByName("开卡人").AsString = !string.IsNullOrEmpty(mActivateCard.activateCustomer) ? mActivateCard.activateCustomer : string.Empty;
                reportGR.ParameterByName("电话").AsString = !string.IsNullOrEmpty(mActivateCard.activateMobile) ? mActivateCard.activateMobile : string.Empty;
                reportGR.ParameterByName("作废卡号").AsString = !string.IsNullOrEmpty(mActivateCard.abolishCardNo) ? mActivateCard.abolishCardNo : string.Empty;
                reportGR.ParameterByName("转入金额").AsString = !string.IsNullOrEmpty(mActivateCard.transferAmount) ? mActivateCard.transferAmount : "0.00";
                reportGR.ParameterByName("卡内余额").AsString = !string.IsNullOrEmpty(mActivateCard.activateBalance) ? mActivateCard.activateBalance : "0.00";
                reportGR.ParameterByName("保留卡号").AsString = !string.IsNullOrEmpty(mActivateCard.retainCardNo) ? mActivateCard.retainCardNo : string.Empty;
                reportGR.ParameterByName("操作员").AsString = HsHotelEnvironment.CurrentOperator.EmployeeName;
                reportGR.ParameterByName("开卡时间").AsString = HsHotelEnvironment.GetServerDatetime().ToString("MM-dd HH:mm");

                // The long remark is used only when the abolished card, the transferred amount and
                // the retained card are all given. For example, A1, 30.00 and B2 with balance
                // 80.00 give A1卡余额30.00,余额转入B2卡，A1卡余额清零并作废保留B2卡，卡内余额：80.00. In every other case
                // the remark is just 余额： followed by the balance.
                if (!string.IsNullOrEmpty(mActivateCard.abolishCardNo) && !string.IsNullOrEmpty(mActivateCard.transferAmount) && !string.IsNullOrEmpty(mActivateCard.retainCardNo))
                {
                    reportGR.ParameterByName("备注").AsString = mActivateCard.abolishCardNo + "卡余额" + mActivateCard.transferAmount + ",余额转入" + mActivateCard.retainCardNo + "卡，" + mActivateCard.abolishCardNo + "卡余额清零并作废保留" + mActivateCard.retainCardNo + "卡，卡内余额：" + mActivateCard.activateBalance;
                }
                else if (string.IsNullOrEmpty(mActivateCard.abolishCardNo))
                {
                    reportGR.ParameterByName("备注").AsString = "余额：" + mActivateCard.activateBalance;
                }
                else
                {
                    reportGR.ParameterByName("备注").AsString = "余额：" + mActivateCard.activateBalance;
                }

            }
            catch (Exception ex)
            {
                // Any failure while filling parameters is written to TxtLogs and then rethrown as
                // a new exception that carries only the original message, prefixed with the same
                // caption.
                TxtLogs.Write("打印好会员开卡单失败", ex.Message);
                throw new Exception("打印好会员开卡单失败" + ex.Message);
            }
            return reportGR;
        }
        #endregion
        #region 好会员储值扣款单
        /// <summary>
        /// 打印好会员储值扣款单
        /// </summary>
        public GridppReport GetPrepaidConsume(string cReportLocalName, RequestPrepaidConsumeClubCard mRequestPrepaidConsume)
        {
            // Builds the member stored-value payment slip in the same way as GetActivateCardBill.
            // Empty request fields print as empty text or 0.00, the shop name and operator come
            // from HsHotelEnvironment, and the server time prints as MM-dd HH:mm.
            GridppReport reportGR = new GridppReport();
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取" + cReportLocalName + "模板失败，" + ex);
            }
            try
            {
                reportGR.ParameterByName("标题").AsString = "好会员支付单";
                reportGR.ParameterByName("姓名").AsString = !string.IsNullOrEmpty(mRequestPrepaidConsume.name) ? mRequestPrepaidConsume.name : string.Empty;
                reportGR.ParameterByName("手机").AsString = !string.IsNullOrEmpty(mRequestPrepaidConsume.mobile) ? mRequestPrepaidConsume.mobile : string.Empty;
                reportGR.ParameterByName("卡号").AsString = !string.IsNullOrEmpty(mRequestPrepaidConsume.paycardNo) ? mRequestPrepaidConsume.paycardNo : string.Empty;
                reportGR.ParameterByName("店铺").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
                reportGR.ParameterByName("时间").AsString = HsHotelEnvironment.GetServerDatetime().ToString("MM-dd HH:mm");
                reportGR.ParameterByName("扣款金额").AsString = !string.IsNullOrEmpty(mRequestPrepaidConsume.payamount) ? mRequestPrepaidConsume.payamount : "0.00";
                reportGR.ParameterByName("储值余额").AsString = !string.IsNullOrEmpty(mRequestPrepaidConsume.totalBalance) ? mRequestPrepaidConsume.totalBalance : "0.00";
                reportGR.ParameterByName("操作员").AsString = HsHotelEnvironment.CurrentOperator.EmployeeName;
                reportGR.ParameterByName("备注").AsString = !string.IsNullOrEmpty(mRequestPrepaidConsume.remark) ? mRequestPrepaidConsume.remark : string.Empty;
            }
            catch (Exception ex)
            {
                // The failure is logged before rethrowing; the new exception keeps only the
                // message text of the original.
                TxtLogs.Write("打印好会员储值扣款失败", ex.Message);
                throw new Exception("打印好会员储值扣款失败" + ex.Message);
            }
            return reportGR;
        }
        #endregion
        #region 打印保证金查询
        /// <summary>
        /// 打印预订金查询
        /// </summary>
        public GridppReport GetReserveDepositManage(string cReportLocalName, DateTime mPayAmountBegin, DateTime mPayAmountEnd, DateTime mArriveTimeBegin, DateTime mArriveTimeEnd, string mCustomerNo, string mPhoneNo, string mCashierId, string mReserveOperatorId)
        {
            // Lists reservation deposits that match a payment-time range, an arrival-time range
            // and four LIKE filters. The query goes into the master report's detail grid.
            GridppReport reportGR = new GridppReport();

            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取" + cReportLocalName + "失败，" + ex);
            }

            string strConnectString = conSet.ConnectionString;

            reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            // Both time ranges use BETWEEN, so both ends are included. The phone, cashier,
            // reserve-operator and customer filters are LIKE patterns whose wildcards come from
            // the caller. A null CustomerNo is replaced by the literal % before LIKE, so rows
            // without a customer number match only patterns that accept a % character, such as %
            // itself.
            reportGR.DetailGrid.Recordset.QuerySQL = "SELECT * FROM Meal_V_MealReserveDeposit WHERE (OccurdateTime BETWEEN :付款开始时间 AND :付款结束时间) AND (ReserveArrivateDateTime BETWEEN :预抵开始时间 AND :预抵结束时间) AND (Telphone LIKE :电话) AND (CashierOperatorId LIKE :操作员) AND (ReserveOperatorId LIKE :预订员) AND ((ISNULL(CustomerNo, '%') LIKE :联系人编号))";

            // DateTime values are passed through ToString in the current culture's default format,
            // and the database has to parse that text back into a time.
            reportGR.ParameterByName("付款开始时间").AsString = mPayAmountBegin.ToString();
            reportGR.ParameterByName("付款结束时间").AsString = mPayAmountEnd.ToString();
            reportGR.ParameterByName("预抵开始时间").AsString = mArriveTimeBegin.ToString();
            reportGR.ParameterByName("预抵结束时间").AsString = mArriveTimeEnd.ToString();
            reportGR.ParameterByName("电话").AsString = mPhoneNo.ToString();
            reportGR.ParameterByName("联系人编号").AsString = mCustomerNo.ToString();
            reportGR.ParameterByName("操作员").AsString = mCashierId.ToString();
            reportGR.ParameterByName("预订员").AsString = mReserveOperatorId.ToString();

            return reportGR;
        }
        /// <summary>
        /// 打印预订金
        /// </summary>
        public GridppReport GetReserveDepositReport(string cReportLocalName, string mTitle, string mCustomerName, string mCompanyName,
            string mPhoneNo, string mPaymethod, string mPayAmount, string mTableCounts, DateTime mPayDateTime, DateTime mArriveTime, string mComments, string mBillNo)
        {
            // Builds the deposit receipt entirely from arguments and environment values; no SQL is
            // set. The payment and arrival times print as yyyy-MM-dd HH:mm.
            GridppReport reportGR = new GridppReport();
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取预订金收据模板失败，" + ex);
            }


            reportGR.ParameterByName("酒店名称").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
            reportGR.ParameterByName("操作员").AsString = HsHotelEnvironment.CurrentOperator.EmployeeName;
            reportGR.ParameterByName("标题").AsString = mTitle;
            reportGR.ParameterByName("联系人").AsString = mCustomerName;
            reportGR.ParameterByName("客户").AsString = mCompanyName;
            reportGR.ParameterByName("联系方式").AsString = mPhoneNo;
            reportGR.ParameterByName("收款方式").AsString = mPaymethod;
            reportGR.ParameterByName("收款金额").AsString = mPayAmount;
            reportGR.ParameterByName("台位数").AsString = mTableCounts;
            reportGR.ParameterByName("收款时间").AsString = mPayDateTime.ToString("yyyy-MM-dd HH:mm");
            reportGR.ParameterByName("预抵时间").AsString = mArriveTime.ToString("yyyy-MM-dd HH:mm");
            reportGR.ParameterByName("备注").AsString = mComments;
            // 账单号 is filled only when the template defines it; every other parameter in this
            // method is required.
            if (reportGR.Parameters.IndexByName("账单号") != -1)
                reportGR.ParameterByName("账单号").AsString = mBillNo;
            return reportGR;
        }
        #endregion

        #region 打印付款统计
        /// <summary>
        /// 打印付款统计
        /// </summary>
        public GridppReport GetBillPaymentList(string cReportLocalName, DateTime mBegin, DateTime mEnd, string mbusinessHourno, string paymentmodeNo,
            string mIsGroupon, string companyInfo, string mGrouponClubCard, string mGrouponCheckAmount, string mGrouponPayment, string mGrouponTableType, string mDiningTableNo)
        {
            // Builds the payment statistics report from the stored procedure Meal_BillPayQuery,
            // whose result rows feed the master query.
            GridppReport reportGR = new GridppReport();

            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {
                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取" + cReportLocalName + "失败，" + ex);
            }

            string strConnectString = conSet.ConnectionString;

            reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
            // The procedure receives eleven arguments by their position in this EXEC text,
            // followed by a literal 0 as the twelfth. :mGrouponPayment comes before
            // :mGrouponCheckAmount here, the reverse of the method's parameter order. The :names
            // bind to the report parameters set below, whatever order those assignments come in.
            reportGR.QuerySQL = "execute dbo.Meal_BillPayQuery :beginDate,:endDate,:businessHoursNo,:paymentmodeNo,:mIsGroupon,:companyInfo,:mGrouponClubCard,:mGrouponPayment,:mGrouponCheckAmount,:mGrouponTableType,:diningtableNo,0";
            // Begin and end dates are passed in DateTime.ToString's default format; the other
            // filters go in as received.
            reportGR.ParameterByName("beginDate").AsString = mBegin.ToString();
            reportGR.ParameterByName("endDate").AsString = mEnd.ToString();
            reportGR.ParameterByName("businessHoursNo").AsString = mbusinessHourno;
            reportGR.ParameterByName("paymentmodeNo").AsString = paymentmodeNo;
            reportGR.ParameterByName("mIsGroupon").AsString = mIsGroupon;
            reportGR.ParameterByName("companyInfo").AsString = companyInfo;
            reportGR.ParameterByName("mGrouponClubCard").AsString = mGrouponClubCard;
            reportGR.ParameterByName("mGrouponPayment").AsString = mGrouponPayment;
            reportGR.ParameterByName("mGrouponCheckAmount").AsString = mGrouponCheckAmount;
            reportGR.ParameterByName("mGrouponTableType").AsString = mGrouponTableType;
            reportGR.ParameterByName("diningtableNo").AsString = mDiningTableNo;
            return reportGR;
        }
        #endregion
        #region 打印支付宝账单

        /// <summary>
        /// Handler for aliPayReport's Initialize event, attached in the constructor. It caches the
        /// detail grid's content row, its Status cell and the Status field, which
        /// ReportSectionFormat uses for every section. The template loaded into aliPayReport
        /// therefore needs a Status column and field.
        /// </summary>
        private void ReportInitialize()
        {
            m_pColumnContent = aliPayReport.DetailGrid.ColumnContent;
            m_pAmountContentCell = m_pColumnContent.ContentCells["Status"];
            m_pAmountField = aliPayReport.FieldByName("Status");
        }
        /// <summary>
        /// Handler for aliPayReport's SectionFormat event. It acts only when the section being
        /// formatted is the cached content row, and styles that row from the current Status text.
        /// 交易成功 and unrecognised texts stay plain black; 退款记录 and 交易成功(退款) get a bold Status cell
        /// in red; 等待付款 gets a bold cell in blue.
        /// </summary>
        private void ReportSectionFormat(IGRSection Section)
        {
            bool bAmountBold, bAmountItalic;
            Color colorAmount, colorRow;
            if (m_pColumnContent == Section)
            {
                if (m_pAmountField.AsString == "交易成功")
                {
                    bAmountBold = false;
                    bAmountItalic = false;
                    colorAmount = Color.Black;
                    colorRow = Color.Black;

                }
                else if (m_pAmountField.AsString == "退款记录")
                {
                    bAmountBold = true;
                    bAmountItalic = false;
                    colorAmount = Color.Black;
                    colorRow = Color.Red;

                }
                else if (m_pAmountField.AsString == "交易成功(退款)")
                {
                    bAmountBold = true;
                    bAmountItalic = false;
                    colorAmount = Color.Black;
                    colorRow = Color.Red;
                }
                else if (m_pAmountField.AsString == "等待付款")
                {
                    bAmountBold = true;
                    bAmountItalic = false;
                    colorAmount = Color.Black;
                    colorRow = Color.Blue;
                }
                else
                {
                    bAmountBold = false;
                    bAmountItalic = false;
                    colorAmount = Color.Black;
                    colorRow = Color.Black;
                }
                // When the report is generated for printing, both colors are forced to black, so
                // only the bold marking reaches paper. A 等待付款 row is blue on screen but bold black
                // when printed.
                if (aliPayReport.DisplayMode == GRReportDisplayMode.grdmPrintGenerate)
                {
                    colorAmount = Color.Black;
                    colorRow = Color.Black;
                }
                m_pAmountContentCell.Font.Bold = bAmountBold;
                m_pAmountContentCell.Font.Italic = bAmountItalic;
                // Unless the row color is SkyBlue, the whole row is first reset to black text on a
                // white background, and only the Status cell takes the row color. The reset
                // happens on every call, so each record starts from the same base colors.
                if (colorRow == Color.SkyBlue)
                {
                    m_pColumnContent.SetCellsBackColor(GridppReportMethod.ColorToOleColor(colorRow));
                    m_pColumnContent.SetCellsForeColor(GridppReportMethod.ColorToOleColor(colorAmount));
                }
                else
                {
                    m_pColumnContent.SetCellsBackColor(GridppReportMethod.RGBToOleColor(255, 255, 255));
                    m_pColumnContent.SetCellsForeColor(GridppReportMethod.RGBToOleColor(0, 0, 0));
                    m_pAmountContentCell.ForeColor = GridppReportMethod.ColorToOleColor(colorRow);
                }


            }
        }
        #endregion

        #region 平台外卖打印
        /// <summary>
        /// 打印外卖单
        /// </summary>
        public GridppReport GetPlatTakeAwayBill(string cReportLocalName, string mTitleName, MKTakeAwayDataSet.Meal_MKTakeAwayOrderRow drowMKTakeAwayOrder)
        {
            // Builds a platform takeaway ticket for one order row. Header text comes from the row
            // and the environment; dish lines come from SubReportPlatBill and extras from
            // SubReportHuodong, both keyed by :MKTakeAwayOrderId. After loading, a failure with
            // the null-reference message text becomes a request to restore the template.
            GridppReport reportGR = new GridppReport();
            string strTotalCost = string.Empty;
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\\\" + "MealGRReport" + "\\\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取" + cReportLocalName + "失败，" + ex);
            }

            // The connection string is read again from
            // XmlConfigurationFileRW.HsHotelDALConnectionString, the same property that
            // initialises conSet.
            ConnectionStringSettings conSetHsHotelDAL = XmlConfigurationFileRW.HsHotelDALConnectionString;
            string strConnectStringHsHotelDAL = conSetHsHotelDAL.ConnectionString;
            reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectStringHsHotelDAL;

            GridppReport subReportPlatBill = reportGR.ControlByName("SubReportPlatBill").AsSubReport.Report;
            GridppReport subReportHuodong = reportGR.ControlByName("SubReportHuodong").AsSubReport.Report;
            subReportPlatBill.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectStringHsHotelDAL;
            // SubReportPlatBill gets its own connection and a fixed Hotel_Buildings query in
            // addition to its detail grid connection. SubReportHuodong gets a connection only on
            // its detail grid recordset.
            subReportPlatBill.QuerySQL = "select * from dbo.Hotel_Buildings";
            subReportPlatBill.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectStringHsHotelDAL;
            subReportHuodong.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectStringHsHotelDAL;

            // Each dish name is Comment, followed by -Specification and -Remark when those are not
            // empty. For example, 宫保鸡丁 with 大份 and no remark gives 宫保鸡丁-大份. 金额 is Price × Amount
            // for each line.
            subReportPlatBill.DetailGrid.Recordset.QuerySQL = "SELECT Comment + ( CASE WHEN SPECIFICATION = '' THEN '' ELSE '-' + SPECIFICATION END )+ ( CASE WHEN Remark = '' THEN '' ELSE '-' + Remark END) AS foodname,amount  AS '数量',Price*Amount AS '金额' FROM  dbo.Meal_MKBillDish WHERE MKTakeAwayOrderId=:MKTakeAwayOrderId";
            // Extras leave out the row named 配送费; the delivery fee appears instead through the 配送费
            // parameter set from DeliveryAmount.
            subReportHuodong.DetailGrid.Recordset.QuerySQL=" SELECT Name,quantity,price  FROM dbo.Meal_PlatTakeAwayextras WHERE Name <>'配送费' and MKTakeAwayOrderId=:MKTakeAwayOrderId";

            try
            {
                reportGR.ParameterByName("酒店名称").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
                if(reportGR.Parameters.IndexByName("酒店地址")!=-1)
                {
                    reportGR.ParameterByName("酒店地址").AsString = HsHotelEnvironment.HotelBaseInfo.Address;
                }
                if (reportGR.Parameters.IndexByName("酒店电话") != -1)
                {
                    reportGR.ParameterByName("酒店电话").AsString = HsHotelEnvironment.HotelBaseInfo.Tel;
                }
                // 订单详情 is optional. It shows the order total and adds the discount only when the
                // discount is positive: a total of 58 with discount 5 gives 订单总额:58.00 优惠:5.00,
                // and with discount 0 just 订单总额:58.00.
                if (reportGR.Parameters.IndexByName("订单详情") != -1)
                {
                    strTotalCost = "订单总额:" + drowMKTakeAwayOrder.OrderTotalAmount.ToString("0.00");
                    if (drowMKTakeAwayOrder.DiscountPrice > 0)
                    {
                        strTotalCost += " 优惠:" + drowMKTakeAwayOrder.DiscountPrice.ToString("0.00");
                    }
                    reportGR.ParameterByName("订单详情").AsString = strTotalCost;
                }
                // The order Id fills the :MKTakeAwayOrderId placeholder used by both detail
                // queries above.
                reportGR.ParameterByName("MKTakeAwayOrderId").AsString = drowMKTakeAwayOrder.Id.ToString();
                reportGR.ParameterByName("客户").AsString = drowMKTakeAwayOrder.Name;
                reportGR.ParameterByName("电话").AsString =drowMKTakeAwayOrder.MemberPhone;
                reportGR.ParameterByName("地址").AsString = drowMKTakeAwayOrder.Address;
                reportGR.ParameterByName("下单时间").AsString = drowMKTakeAwayOrder.PayTime.ToString("yyyy-MM-dd HH:mm:ss");
                reportGR.ParameterByName("餐盒费").AsString = drowMKTakeAwayOrder.PackAmount.ToString("0.00");
                reportGR.ParameterByName("配送费").AsString = drowMKTakeAwayOrder.DeliveryAmount.ToString("0.00");
                reportGR.ParameterByName("派送单信息").AsString = "已支付";
                reportGR.ParameterByName("客人支付金额").AsString = drowMKTakeAwayOrder.RealPrice.ToString("0.00");
                reportGR.ParameterByName("外卖平台名称").AsString = mTitleName;
                // 单号 is the order's daySeq value prefixed with #.
                reportGR.ParameterByName("单号").AsString = "#" + drowMKTakeAwayOrder.daySeq;
                reportGR.ParameterByName("备注").AsString = "备注：" + drowMKTakeAwayOrder.Remark;
                // The invoice box shows text only when the template has the box, the box is
                // visible in the template, and the order is invoiced. If the order is not
                // invoiced, the text is emptied; in both other cases the box is hidden with zero
                // height.
                if (reportGR.ControlByName("MemoBox开发票") != null)
                {
                    if (reportGR.ControlByName("MemoBox开发票").Visible)
                    {
                        if (drowMKTakeAwayOrder.IsInvoiced )
                        {
                            reportGR.ParameterByName("开发票").AsString = "发票：" + drowMKTakeAwayOrder.Invoice;
                        }
                        else
                        {
                            reportGR.ParameterByName("开发票").AsString = "";
                            reportGR.ControlByName("MemoBox开发票").Height = 0;
                            reportGR.ControlByName("MemoBox开发票").Visible = false;
                        }
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox开发票").Height = 0;
                        reportGR.ControlByName("MemoBox开发票").Visible = false;
                    }
                }
                // 软件供应商 is set unconditionally here, so this template has to define it even if the
                // box is hidden.
                reportGR.ParameterByName("软件供应商").AsString = MealEnvironment.PayBillDisplaySoftwareVendors;
                // The delivery time is compared through its yy-MM-dd text against one fixed value.
                // A match prints 立即配送 instead of a time; anything else prints as yy-MM-dd HH:mm.
                if (drowMKTakeAwayOrder.DeliveryTime.ToString("yy-MM-dd") == "77-10-19")
                {
                    reportGR.ParameterByName("希望送到时间").AsString = "立即配送";
                }
                else
                {
                    reportGR.ParameterByName("希望送到时间").AsString = drowMKTakeAwayOrder.DeliveryTime.ToString("yy-MM-dd HH:mm");

                }
                return reportGR;
            }
            catch (Exception ex)
            {
                // Only the message text is inspected. A failure whose message is the Chinese
                // null-reference text is reported as a request to restore the named template, and
                // any other failure is rethrown.
                if (ex.Message.Contains("未将对象引用设置到对象的实例"))
                {
                    throw new Exception("请还原“" + cReportLocalName + "”模版");
                }
                else
                {
                    throw ex;
                }
            }
        }
        #endregion
        #region 手机点菜结账单
        /// <summary>
        /// 打印手机点菜结账单
        /// </summary>
        public GridppReport GetMobileOrderFoodBill(string cReportLocalName, string mTitleName, MKTakeAwayDataSet.Meal_MKTakeAwayOrderRow drowMKTakeAwayOrder, MKTakeAwayDataSet.Meal_MobileOrederPayListDataTable dtMobilePaylist)
        {
            // Builds the mobile-order checkout bill. Dish rows come from Meal_MKBillDish in the
            // master detail grid. The payment list passed in is folded into a detail text and a
            // paid total, and the totals block is assembled as one multi-line string.
            GridppReport reportGR = new GridppReport();
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\\\" + "MealGRReport" + "\\\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {
                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取" + cReportLocalName + "失败，" + ex);
            }
            try
            {
                // The dining table is looked up only when the order row has a table number.
                // Without one, 台号 is blanked and 台位名 keeps its template value.
                AreasManageDataSet.DiningTablesRow drowDiningTables = null;
                if (!drowMKTakeAwayOrder.IsDiningTableNoNull())
                {
                    drowDiningTables = new DiningTable().GetADiningTable(drowMKTakeAwayOrder.DiningTableNo);
                }
                decimal paidcostsum = 0;
                string strcashes = string.Empty;
                ConnectionStringSettings conSetHsHotelDAL = XmlConfigurationFileRW.HsHotelDALConnectionString;

                string strConnectStringHsHotelDAL = conSetHsHotelDAL.ConnectionString;

                reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectStringHsHotelDAL;

                reportGR.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectStringHsHotelDAL;

                // Raw dish columns, including Custprice, Remark and IsSuit, are handed to the
                // detail grid; how they print is left to the template.
                reportGR.DetailGrid.Recordset.QuerySQL = "SELECT comment,Specification,amount,Price,Custprice,Remark,IsSuit " +
                    "FROM dbo.Meal_MKBillDish where MKTakeAwayOrderId=:MKTakeAwayOrderId";
                reportGR.ParameterByName("MKTakeAwayOrderId").AsString = drowMKTakeAwayOrder.Id.ToString();
                reportGR.ParameterByName("酒店名称").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
                reportGR.ParameterByName("单据类型").AsString = mTitleName;
                reportGR.ParameterByName("流水号").AsString = drowMKTakeAwayOrder.daySeq;
                reportGR.ParameterByName("人数").AsString = drowMKTakeAwayOrder.PeopleNumber.ToString();
                if (drowDiningTables != null)
                {
                    reportGR.ParameterByName("台号").AsString = drowDiningTables.DiningTableNo;
                    reportGR.ParameterByName("台位名").AsString = drowDiningTables.DiningTableName;
                }
                else
                {
                    reportGR.ParameterByName("台号").AsString = "";
                }
                reportGR.ParameterByName("账单号").AsString = drowMKTakeAwayOrder.BillId;
                reportGR.ParameterByName("开台时间").AsString = drowMKTakeAwayOrder.CreateTime.ToString("yyyy-MM-dd HH:mm");
                reportGR.ParameterByName("联系人").AsString = drowMKTakeAwayOrder.Name;
                reportGR.ParameterByName("联系人电话").AsString = drowMKTakeAwayOrder.Phone;
                reportGR.ParameterByName("备注").AsString = drowMKTakeAwayOrder.Remark;

                if (drowMKTakeAwayOrder != null)
                {
                    // Every pay type adds paidcost + orgdiscount to the paid total, but the SCORE
                    // and COUPON lines show only orgdiscount. For CASH 40 + 0 and SCORE 0 + 5, the
                    // lines are 现金：40.00 and 积分抵扣：5.00 and the total is 45.00. Unknown pay types
                    // print under their raw code.
                    for (int i = 0; i < dtMobilePaylist.Rows.Count; i++)
                    {
                        switch (dtMobilePaylist[i].paytype)
                        {
                            case "CASH":
                                strcashes += "现金：" + (dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount).ToString("0.00") + "\r\n";
                                paidcostsum = paidcostsum + dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount;
                                break;
                            case "ALIPAY":
                                strcashes += "支付宝付款：" + (dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount).ToString("0.00") + "\r\n";
                                paidcostsum = paidcostsum + dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount;
                                break;
                            case "WECHAT":
                                strcashes += "微信付款：" + (dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount).ToString("0.00") + "\r\n";
                                paidcostsum = paidcostsum + dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount;
                                break;
                            case "CARDPAY":
                                strcashes += "好会员付款：" + (dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount).ToString("0.00") + "\r\n";
                                paidcostsum = paidcostsum + dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount;
                                break;
                            case "SCORE":
                                strcashes += "积分抵扣：" + (dtMobilePaylist[i].orgdiscount).ToString("0.00") + "\r\n";
                                paidcostsum = paidcostsum + dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount;
                                break;
                            case "COUPON":
                                strcashes += "卡券：" + (dtMobilePaylist[i].orgdiscount).ToString("0.00") + "\r\n";
                                paidcostsum = paidcostsum + dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount;
                                break;
                            default:
                                strcashes += dtMobilePaylist[i].paytype + "：" + (dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount).ToString("0.00") + "\r\n";
                                paidcostsum = paidcostsum + dtMobilePaylist[i].paidcost + dtMobilePaylist[i].orgdiscount;
                                break;
                        }
                    }
                    // Each payment line ends in CRLF, so the last two characters are cut to avoid
                    // a trailing empty line.
                    if (strcashes.Length > 0)
                    {
                        strcashes = strcashes.Substring(0, strcashes.Length - 2);
                    }
                }
                string sendfoodamout = string.Empty;
                string brk = string.Empty;
                // Templates whose name contains 80 get four spaces between items on one line; all
                // others get a single space.
                if (cReportLocalName.Contains("80"))
                {
                    brk = "    ";
                }
                else
                {
                    brk = " ";
                }
                // The fee line lists the pack fee, then the delivery fee, each only when it is
                // non-null and positive. On an 80 template with pack fee 2 and delivery fee 5, it
                // reads two spaces, 打包费:2.00, four spaces, 配送费:5.00. With neither fee it stays
                // empty and is left out of the totals.
                if (!drowMKTakeAwayOrder.IsPackAmountNull() && drowMKTakeAwayOrder.PackAmount > 0)
                {
                    sendfoodamout = "  打包费:" + drowMKTakeAwayOrder.PackAmount.ToString("0.00");
                    if (!drowMKTakeAwayOrder.IsDeliveryAmountNull() && drowMKTakeAwayOrder.DeliveryAmount > 0)
                    {
                        sendfoodamout += brk + "配送费:" + drowMKTakeAwayOrder.DeliveryAmount.ToString("0.00");
                    }
                }
                else if (!drowMKTakeAwayOrder.IsDeliveryAmountNull() && drowMKTakeAwayOrder.DeliveryAmount > 0)
                {
                    sendfoodamout = "  配送费:" + drowMKTakeAwayOrder.DeliveryAmount.ToString("0.00");
                }
                string strTotalCost = string.Empty;
                // The totals block is: order total, separator, discount, then the fee line if
                // present, then the paid total from the loop. The discount is appended with
                // decimal's default ToString, not the 0.00 format, so it shows the scale of the
                // stored value.
                strTotalCost = "订单总额:" + drowMKTakeAwayOrder.OrderTotalAmount.ToString("0.00") + brk + "优惠:" + drowMKTakeAwayOrder.DiscountPrice + "\r\n";
                if (sendfoodamout != string.Empty)
                {
                    strTotalCost = strTotalCost + sendfoodamout + "\r\n";
                }
                strTotalCost = strTotalCost + "顾客实付:" + paidcostsum.ToString("0.00");
                reportGR.ParameterByName("合计").AsString = strTotalCost;
                reportGR.ParameterByName("付款明细").AsString = strcashes;
                // Welcome text and vendor text are each shown at height 0.4 only when the box is
                // visible in the template and the environment value is non-empty. Otherwise the
                // box gets zero height and is hidden.
                if (reportGR.ControlByName("MemoBox欢迎语") != null)
                {
                    if (reportGR.ControlByName("MemoBox欢迎语").Visible == true && !string.IsNullOrEmpty(MealEnvironment.PayBillDisplayWelcomeSign))
                    {
                        reportGR.ControlByName("MemoBox欢迎语").Height = 0.4;
                        reportGR.ParameterByName("欢迎语").AsString = MealEnvironment.PayBillDisplayWelcomeSign;
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox欢迎语").Height = 0;
                        reportGR.ControlByName("MemoBox欢迎语").Visible = false;
                    }
                }
                if (reportGR.ControlByName("MemoBox软件供应商") != null)
                {
                    if (reportGR.ControlByName("MemoBox软件供应商").Visible == true && !string.IsNullOrEmpty(MealEnvironment.PayBillDisplaySoftwareVendors))
                    {
                        reportGR.ControlByName("MemoBox软件供应商").Height = 0.4;
                        reportGR.ParameterByName("软件供应商").AsString = MealEnvironment.PayBillDisplaySoftwareVendors;
                    }
                    else
                    {
                        reportGR.ControlByName("MemoBox软件供应商").Height = 0;
                        reportGR.ControlByName("MemoBox软件供应商").Visible = false;
                    }
                }
                return reportGR;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("未将对象引用设置到对象的实例"))
                {
                    throw new Exception("请还原“" + cReportLocalName + "”模版");
                }
                else
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// 打印手机点菜账单支付明细
        /// </summary>
        public GridppReport GetMobileOrderPayList(string cReportLocalName, string mTitleName, MKTakeAwayDataSet.Meal_MKTakeAwayOrderRow drowMKTakeAwayOrder)
        {
            // Builds the mobile-order payment detail slip: the SubDetail sub-report lists every
            // payment row of the order. Unlike the other builders, this one always sets
            // ContinuePrint to true instead of reading the ini file.
            GridppReport reportGR = new GridppReport();
            try
            {
                dtblBillsRL = reportDesign.GetGRReportBillByName(cReportLocalName, "Meal");
                if (dtblBillsRL.Count == 0)
                {
                    string strReportFilePath = AppDomain.CurrentDomain.BaseDirectory + "GRReport\\" + "MealGRReport" + "\\" + cReportLocalName;
                    reportGR.LoadFromFile(strReportFilePath);
                }
                else  //使用指定配置的报表模板
                {

                    byte[] bytes = reportDesign.GetGRReportBillData(cReportLocalName, "Meal");
                    object name = ArrayByteToObject(bytes);
                    reportGR.LoadFromVariant(name);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取" + cReportLocalName + "失败，" + ex);
            }
            try
            {
                AreasManageDataSet.DiningTablesRow drowDiningTables = null;
                if (!drowMKTakeAwayOrder.IsDiningTableNoNull())
                {
                    drowDiningTables = new DiningTable().GetADiningTable(drowMKTakeAwayOrder.DiningTableNo);
                }

                string strConnectString = conSet.ConnectionString;

                reportGR.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;

                GridppReport subReport = reportGR.ControlByName("SubDetail").AsSubReport.Report;
                subReport.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;
                subReport.DetailGrid.Recordset.ConnectionString = "Provider=SQLOLEDB.1;" + strConnectString;

                // The CASE turns each payment row into one printed text. Card, Alipay, WeChat and
                // cash rows show paidcost + orgdiscount; SCORE shows the points used and the
                // amount deducted; COUPON shows the coupon name and its deduction; any other type
                // shows empty text. Numbers are converted to VARCHAR(11), and rows are ordered by
                // pay type code.
                subReport.DetailGrid.Recordset.QuerySQL = "SELECT  (CASE paytype WHEN 'CARDPAY' THEN '好会员支付：'+CONVERT(VARCHAR(11),(paidcost+orgdiscount)) " +
                    "WHEN 'ALIPAY' THEN '支付宝支付：'+CONVERT(VARCHAR(11),(paidcost+orgdiscount)) " +
                    "WHEN 'WECHAT' THEN '微信支付：'+CONVERT(VARCHAR(11),(paidcost+orgdiscount)) " +
                    "WHEN 'SCORE' THEN '会员积分：'+'使用'+CONVERT(VARCHAR(11),usedscore)+'积分，抵扣'+CONVERT(VARCHAR(11),orgdiscount) " +
                    "WHEN 'COUPON' THEN '会员卡券：'+'使用'+couponsname+'抵扣'+CONVERT(VARCHAR(11),orgdiscount) " +
                    "WHEN 'CASH' THEN '现金支付：'+CONVERT(VARCHAR(11),(paidcost+orgdiscount)) " +
                    "ELSE '' " +
                    "END) AS PayStely ,buyerpay AS '顾客实付',paidcost AS '商户实收',orgdiscount AS '商户优惠',platformdiscount AS '平台优惠' " +
                    ",usedscore AS '使用积分',couponsname AS '卡券名称' " +
                    "FROM  dbo.Meal_MobileOrederPayList " +
                    "WHERE MKTakeAwayOrderId =:MKTakeAwayOrderId " +
                    "ORDER BY paytype";
                // The order Id fills the :MKTakeAwayOrderId placeholder of the SubDetail query.
                reportGR.ParameterByName("MKTakeAwayOrderId").AsString = drowMKTakeAwayOrder.Id.ToString();
                reportGR.ParameterByName("酒店名称").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
                reportGR.ParameterByName("支付凭证").AsString = mTitleName;
                // The business date here comes from HsHotelEnvironment, while the payment vouchers
                // above read MealEnvironment.
                reportGR.ParameterByName("营业日期").AsString = HsHotelEnvironment.BusinessDate.ToString("yyyy-MM-dd");
                if (drowDiningTables != null)
                {
                    reportGR.ParameterByName("台号").AsString = drowDiningTables.DiningTableNo;
                    reportGR.ParameterByName("台位名").AsString = drowDiningTables.DiningTableName;
                }
                else
                {
                    reportGR.ParameterByName("台号").AsString = "";
                }
                reportGR.ContinuePrint = true;
            }
            catch (Exception)
            {
                throw;
            }
            return reportGR;
        }

        #endregion
        #region 打印平台对账单

        /// <summary>
        /// 初始化
        /// </summary>
        private void IniMobilePaymentPOS()
        {
            // Caches the seven fields of MobilePayPOSReport that ReportFetchMobilePaymentPOSRecord
            // writes. MobilePayPOSReport has to be assigned a template that defines all seven
            // fields before this runs.
            FieldMobilePOSsumTotalAmount = MobilePayPOSReport.FieldByName("sumTotalAmount");
            FieldMobilePOSsumReceiptAmount = MobilePayPOSReport.FieldByName("sumReceiptAmount");
            FieldMobilePOSsumBuyerPayAmount = MobilePayPOSReport.FieldByName("sumBuyerPayAmount");
            FieldMobilePOSsumSellerDiscount = MobilePayPOSReport.FieldByName("sumSellerDiscount");
            FieldMobilePOSPayType = MobilePayPOSReport.FieldByName("PayType");
            FieldMobilePOSOperate = MobilePayPOSReport.FieldByName("Operate");
            FieldMobilePOSTimes = MobilePayPOSReport.FieldByName("Times");

        }
        /// <summary>
        /// Report filled by hand from DTMobilePayPOS; the IGRField members below are cached from
        /// it.
        /// </summary>
        private GridppReport MobilePayPOSReport;
        private Obneza.HsHotelDAL.MealDAL.DS4LocalReportSecond.MobilePay_ufnSumMobilePayReportDataTable DTMobilePayPOS;
        private IGRField FieldMobilePOSsumTotalAmount;
        private IGRField FieldMobilePOSsumReceiptAmount;
        private IGRField FieldMobilePOSsumBuyerPayAmount;
        private IGRField FieldMobilePOSsumSellerDiscount;
        private IGRField FieldMobilePOSPayType;
        private IGRField FieldMobilePOSOperate;
        private IGRField FieldMobilePOSTimes;
        /// <summary>
        /// Appends one detail record per summary row of DTMobilePayPOS, copying each column as text
        /// through the fields cached by IniMobilePaymentPOS, which therefore has to run first. An
        /// empty table adds no records.
        /// </summary>
        private void ReportFetchMobilePaymentPOSRecord()
        {
            foreach (Obneza.HsHotelDAL.MealDAL.DS4LocalReportSecond.MobilePay_ufnSumMobilePayReportRow dr in DTMobilePayPOS.Rows)
            {
                MobilePayPOSReport.DetailGrid.Recordset.Append();

                FieldMobilePOSsumTotalAmount.AsString = dr.sumTotalAmount.ToString();
                FieldMobilePOSsumReceiptAmount.AsString = dr.sumReceiptAmount.ToString();
                FieldMobilePOSsumBuyerPayAmount.AsString = dr.sumBuyerPayAmount.ToString();
                FieldMobilePOSsumSellerDiscount.AsString = dr.sumSellerDiscount.ToString();
                FieldMobilePOSPayType.AsString = dr.PayType.ToString();
                FieldMobilePOSOperate.AsString = dr.Operate.ToString();
                FieldMobilePOSTimes.AsString = dr.Times.ToString();

                MobilePayPOSReport.DetailGrid.Recordset.Post();
            }
        }

        /// <summary>
        /// Unpacks stored template bytes into the value LoadFromVariant receives. The data must
        /// start with a zero byte; then 16 bytes are skipped, a record-type byte is read and four
        /// more bytes are skipped. One record type is followed by a 4-byte length and a marker byte
        /// that must equal 2, and that many bytes are returned as an array. A 500-byte payload thus
        /// follows 27 header bytes, so the input needs at least 527 bytes. The other accepted type
        /// yields a string; anything else throws InvalidDataException.
        /// </summary>
        private object ArrayByteToObject(byte[] data)
        {
            //模板数据为二进制序列化的字节数组或字符串，按记录格式直接读取
            using (MemoryStream stream = new MemoryStream(data))
            using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
            {
                if (reader.ReadByte() != 0)
                {
                    throw new InvalidDataException("报表模板数据格式无效");
                }
                reader.ReadBytes(16);
                byte recordType = reader.ReadByte();
                reader.ReadInt32();
                if (recordType == 15)
                {
                    int length = reader.ReadInt32();
                    // The length is checked against the bytes left in the stream, so a negative or
                    // oversized length is rejected before ReadBytes. Input shorter than the header
                    // makes the earlier reads throw EndOfStreamException instead.
                    if (reader.ReadByte() != 2 || length < 0 || length > stream.Length - stream.Position)
                    {
                        throw new InvalidDataException("报表模板数据格式无效");
                    }
                    return reader.ReadBytes(length);
                }
                if (recordType == 6)
                {
                    // ReadString reads a 7-bit encoded length and decodes that many bytes with the
                    // UTF-8 encoding given to the reader.
                    return reader.ReadString();
                }
                throw new InvalidDataException("报表模板数据格式无效");
            }
        }

        #region V2的平台支付方式统计
        /// <summary>
        /// 初始化
        /// </summary>
        private void IniMobileSubReportV2()
        {
            // Caches three fields of MobileSubReport for ReportFetchTotalPayListV2.
            // MobileSubReport has to be assigned first, and its template has to define these
            // fields.
            FieldMobilePOSsumTotalAmountV2 = MobileSubReport.FieldByName("sumTotalAmount");
            FieldMobilePOSOperateV2 = MobileSubReport.FieldByName("Operate");
            FieldMobilePOSTimesV2 = MobileSubReport.FieldByName("Times");
        }

        private IGRField FieldMobilePOSsumTotalAmountV2;
        private IGRField FieldMobilePOSOperateV2;
        private IGRField FieldMobilePOSTimesV2;

        /// <summary>
        /// Detail report filled from PrintSummaryEntity.TotalPayList.
        /// </summary>
        GridppReport MobileSubReport;
        /// <summary>
        /// Appends one record per TotalPayList entry, mapping amount to sumTotalAmount, title to
        /// Operate and qty to Times. PrintSummaryEntity must be set before this runs; an empty list
        /// adds no records.
        /// </summary>
        private void ReportFetchTotalPayListV2()
        {
            foreach (FrmShowWebForm.TotalPayList dr in PrintSummaryEntity.TotalPayList)
            {
                MobileSubReport.DetailGrid.Recordset.Append();

                FieldMobilePOSsumTotalAmountV2.AsString = dr.amount.ToString();
                FieldMobilePOSOperateV2.AsString = dr.title.ToString();
                FieldMobilePOSTimesV2.AsString = dr.qty.ToString();

                MobileSubReport.DetailGrid.Recordset.Post();
            }
        }

        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        private void IniMobileSumSubReportV2()
        {
            // Same binding as IniMobileSubReportV2, but for MobileSumSubReport, whose records come
            // from IncomePayList.
            FieldMobilePOSsumTotalAmountV2Sum = MobileSumSubReport.FieldByName("sumTotalAmount");
            FieldMobilePOSOperateV2Sum = MobileSumSubReport.FieldByName("Operate");
            FieldMobilePOSTimesV2Sum = MobileSumSubReport.FieldByName("Times");
        }

        private IGRField FieldMobilePOSsumTotalAmountV2Sum;
        private IGRField FieldMobilePOSOperateV2Sum;
        private IGRField FieldMobilePOSTimesV2Sum;

        /// <summary>
        /// Fields of WhyPayBillReport, cached by IniWhyPayBill and written by
        /// ReportFetchWhyPayBillRecord.
        /// </summary>
        private IGRField FieldItemName;
        private IGRField FieldItemValue;
        GridppReport MobileSumSubReport;
        /// <summary>
        /// Appends one record per IncomePayList entry, with the same amount, title and qty mapping
        /// as ReportFetchTotalPayListV2.
        /// </summary>
        private void ReportFetchIncomePayListV2()
        {
            foreach (FrmShowWebForm.IncomePayList dr in PrintSummaryEntity.IncomePayList)
            {
                MobileSumSubReport.DetailGrid.Recordset.Append();

                FieldMobilePOSsumTotalAmountV2Sum.AsString = dr.amount.ToString();
                FieldMobilePOSOperateV2Sum.AsString = dr.title.ToString();
                FieldMobilePOSTimesV2Sum.AsString = dr.qty.ToString();

                MobileSumSubReport.DetailGrid.Recordset.Post();
            }
        }
        #endregion



        #region 内部变量

        /// <summary>
        /// Created together with the instance, so the constructor can attach its event handlers
        /// before any template is loaded into it.
        /// </summary>
        private GridppReport aliPayReport = new GridppReportClass();

        /// <summary>
        /// Attaches ReportInitialize and ReportSectionFormat to aliPayReport. These two handlers
        /// are the only methods here that read m_pColumnContent, m_pAmountContentCell and
        /// m_pAmountField.
        /// </summary>
        public MealBusinessLocalRL()
        {
            aliPayReport.Initialize += new _IGridppReportEvents_InitializeEventHandler(ReportInitialize);
            aliPayReport.SectionFormat += new _IGridppReportEvents_SectionFormatEventHandler(ReportSectionFormat);
        }

        /// <summary>
        /// Source of stored templates for every Get method, used for the name lookup first and then
        /// for the bytes.
        /// </summary>
        GRReportDesign reportDesign = new GRReportDesign();
        /// <summary>
        /// Overwritten by every template lookup. Only its Count is read, to choose between the
        /// stored template and the file.
        /// </summary>
        Obneza.HsHotelDAL.GRReportDesignDataSet.BillsRLDataTable dtblBillsRL = new GRReportDesignDataSet.BillsRLDataTable();
        /// <summary>
        /// Cached by ReportInitialize and compared by reference in ReportSectionFormat to detect
        /// the content row.
        /// </summary>
        private IGRColumnContent m_pColumnContent;
        private IGRColumnContentCell m_pAmountContentCell;
        private IGRField m_pAmountField;
        /// <summary>
        /// 数据库连接设置
        /// </summary>
        ConnectionStringSettings conSet = XmlConfigurationFileRW.HsHotelDALConnectionString;
        #endregion
        /// <summary>
        /// Supplies TotalPayList and IncomePayList to the two V2 fetch methods.
        /// </summary>
        private FrmShowWebForm.RequestPrintMobileSummary PrintSummaryEntity;//追加打印WEBFORM的JSON对象，在最后的章节中

    }
}
