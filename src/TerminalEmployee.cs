/*
 * Serves handheld ordering terminals. It records which employee is using a terminal and looks that
 * employee up again by the terminal's address or number. It turns the JSON a terminal sends into a
 * dictionary of order-level values plus a JsonData table with one row per dish, either by string
 * splitting or by deserializing into LXDZCookingStation. It also decodes card numbers, checks a
 * club card before its balance is used, and binds cards to dining tables, with a confirmation
 * prompt before an existing binding is replaced. The table adapters are fields shared by all
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obneza.HsHotelDAL.MealDAL;

using Obneza.Generic;
using System.Data;
using System.Windows.Forms;

using Newtonsoft.Json;
using System.Xml;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters;

using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;
using Newtonsoft.Json.Linq;
namespace Obneza.Meal
{
    public class TerminalEmployee
    {

        /// <summary>
        /// Terminal-to-employee table adapter used by InsertTerminal, LoginPDA and both
        /// GetEmployeeByPdaNo overloads.
        /// </summary>
        private Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.Meal_TerminalEmployeeTableAdapter mTEta = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.Meal_TerminalEmployeeTableAdapter();


        /// <summary>
        /// 插入PDA
        /// </summary>
        public void InsertTerminal(string mPdaNo)
        {
            // Keeps only the part before the first colon, so "PDA01:8080" is stored as "PDA01".
            // The row is inserted with no employee; LoginPDA later inserts the same terminal with
            // the employee's id.
            if (mPdaNo.Contains(":"))
            {
                mPdaNo = mPdaNo.Substring(0, mPdaNo.IndexOf(":"));
            }
            mTEta.Meal_InsertTerminal(mPdaNo, null);
        }

        /// <summary>
        /// Json.NET turns the JSON into an XML document and DataSet.ReadXml infers tables and
        /// columns from that XML, so the shape of the result depends entirely on the input. The
        /// JSON has to map to a single XML root element or the conversion throws.
        /// </summary>
        public DataSet JsonConvertDataSet(string mJsonString)
        {
            XmlDocument doc = JsonConvert.DeserializeXmlNode(mJsonString);
            XmlNodeReader reader = new XmlNodeReader(doc);
            DataSet ds = new DataSet();
            ds.ReadXml(reader);
            return ds;
        }
        /// <summary>
        ///  追加添加JSON项
        /// </summary>
        /// <param name="mJsonString"></param>
        /// <param name="mAddPara"></param>
        /// <param name="mAddValue"></param>
        public string AddJsonPara(string mJsonString, string mAddPara, string mAddValue)
        {
            // An empty input starts a new object, so ("", "b", "2") gives {"b":"2"}. Name and
            // value are inserted as plain text between quotes, so they must not contain quotes
            // themselves.
            if (mJsonString == string.Empty)
            {
                mJsonString += "{";
                mJsonString += "\"" + mAddPara + "\":\"" + mAddValue + "\"";
                mJsonString += "}";
            }
            else
            {
                // Reopens an existing object before appending: {"a":"1"} with ("b","2") loses its
                // closing brace, gets ,"b":"2" and a new brace, giving {"a":"1","b":"2"}. Only the
                // last character is checked, so trailing whitespace stops the brace from being
                // removed.
                if (mJsonString.Substring(mJsonString.Length - 1, 1) == "}")
                {
                    mJsonString = mJsonString.Substring(0, mJsonString.Length - 1);
                }
                mJsonString += ",";
                mJsonString += "\"" + mAddPara + "\":\"" + mAddValue + "\"";
                mJsonString += "}";
            }
            return mJsonString;
        }
        /// <summary>
        /// Set by each JsonConvertToDic call and replaced by the next one.
        /// </summary>
        JObject mJobject;
        JToken mJtoken;
        /// <summary>
        /// 解析返回的JSON数据  返回的信息：点餐标志，消费共计，台位号，消费单号（POS单号）
        /// </summary>
        /// <param name="mJsonString">返回的Json字符串</param>
        /// <param name="mJsonDT">返回的JSON的子类别</param>
        /// <returns></returns>
        public Dictionary<string, string> JsonConvertToDic(string mJsonString, out Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSet.JsonDataDataTable mJsonDT)
        {
            Dictionary <string,string> JsonDictionary=new Dictionary<string,string>();

            // Parsing first makes malformed JSON, or JSON whose top level is not an object, throw
            // before any splitting; everything after this works on the raw string, not on the
            // parsed object.
            mJobject = JObject.Parse(mJsonString);


            // Only a presence check: the returned text is discarded, but a message without a
            // userInfo entry throws here and nothing is returned.
            GetJobjectParaValue(mJobject, "userInfo");

            mJsonDT = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSet.JsonDataDataTable();
            string mParentString = string.Empty;
            string mChildString = string.Empty;

            // Line breaks are removed so that the marker search and the comma splitting below are
            // not thrown off by formatted JSON.
            mJsonString = mJsonString.Replace("\r\n", "");


           

            // The order-level part ends at the last comma before the first array. For
            // {"A":"1","B":"2","Menu":[{"CPNum":"x","CPID":"y"}]} the parent becomes
            // {"A":"1","B":"2" (the array's key is cut off) and the child becomes
            // {"CPNum":"x","CPID":"y"}]}.
            if (mJsonString.Contains(":[{"))
            {
                mParentString = mJsonString.Substring(0, mJsonString.IndexOf(":[{"));
                mParentString = mParentString.Substring(0, mParentString.LastIndexOf(","));
                mChildString = mJsonString.Substring(mJsonString.IndexOf("[{")+1);
            }
            else
            {
                mParentString = mJsonString;
            }
            // Continuing the example, removing braces, turning ": into |, then dropping quotes and
            // colons leaves A|1,B|2, which splits into the pairs A=1 and B=2. A value containing a
            // comma or colon is split or loses characters.
            mParentString = mParentString.Replace("{", "");
            mParentString = mParentString.Replace("}", "");
            mParentString = mParentString.Replace("\":", "|");
            mParentString = mParentString.Replace("\"", "");
            mParentString = mParentString.Replace(":", "");
            string[] mParentSpArray = mParentString.Split(new char[] { ',' });
            foreach (string mspString in mParentSpArray)
            {
                string[] mspString2 = mspString.Split(new char[] { '|' });
                // Dictionary.Add throws on a repeated key, and a piece with no | throws on the [1]
                // index, so the whole call fails on either.
                JsonDictionary.Add(mspString2[0].Trim(), mspString2[1].Trim());
            }

            if (mChildString != string.Empty)
            {
                // Reduces each dish object to its bare values in field order:
                // {"CPNum":"x","CPID":"y","WTNM":"2"},{...}]} becomes x,y,2|... because "},"
                // separates dishes with | and the listed field names are stripped.
                mChildString = mChildString.Replace("{", "");
                mChildString = mChildString.Replace("\"", "");
                mChildString = mChildString.Replace("]}", "");
                mChildString = mChildString.Replace("[", "");
                mChildString = mChildString.Replace("},", "|");
                mChildString = mChildString.Replace("}", "");
                mChildString = mChildString.Replace("]", "");
                mChildString = mChildString.Replace("CPNum:", "");
                mChildString = mChildString.Replace("CPID:", "");
                mChildString = mChildString.Replace("DishMark:", "");
                mChildString = mChildString.Replace("WTNM:", "");
                mChildString = mChildString.Replace("WFlag:", "");
                mChildString = mChildString.Replace("CKMTH:", "");
                string[] mChildSpArray;
                if (mChildString.Contains("COOK"))
                {
                    mChildSpArray = mChildString.Split(new char[] { '|' });
                    for (int i = 0; i < mChildSpArray.Length; i++)
                    {
                        string[] mCookArray = mChildSpArray[i].Split(new char[] { ',' });
                        int mAddCook=mCookArray.Length;


                    }
                }
                else
                {
                    mChildSpArray = mChildString.Split(new char[] { '|' });
                }
 
                    foreach (string mspString in mChildSpArray)
                    {
                        // Per dish the first value goes to Para and the second to ParaValue; a
                        // dish with fewer than two values throws on the [1] index.
                        string[] mspString2 = mspString.Split(new char[] { ',' });
                        TerminalEmployeeDataSet.JsonDataRow mChildJsonRow = mJsonDT.NewJsonDataRow();
                        mChildJsonRow.Para = mspString2[0];
                        mChildJsonRow.ParaValue = mspString2[1];
                        if (mspString2.Length>2)
                        {
                            // A third value is taken as the quantity with apostrophes removed;
                            // without one the quantity defaults to "1".
                            mChildJsonRow.ParaQuantity = mspString2[2].Replace("'", "");
                        }
                        else
                        {
                            mChildJsonRow.ParaQuantity = "1";
                        }
                        mChildJsonRow.ParaComment = "";
                        mJsonDT.AddJsonDataRow(mChildJsonRow);
                    }
                

            }

            return JsonDictionary;

        }



        /// <summary>
        /// Looks up a token by JSON path; a missing token throws an exception naming the item,
        /// otherwise the token's text is returned.
        /// </summary>
        public string GetJobjectParaValue(JObject mJobject, string mParamter)
        {

            JToken mJtoken = null;
            mJtoken = mJobject.SelectToken(mParamter);
            if (mJtoken == null)
            {
                throw new Exception("返回的信息中没有" + mParamter + "项");
            }
            else
            {
                return mJtoken.ToString();
            }

        }

        /// <summary>
        /// Typed alternative to JsonConvertToDic: deserializes the whole message into
        /// LXDZCookingStation and builds one JsonData row per Menu item, using CPNum, CPID and WTNM
        /// as code, value and quantity.
        /// </summary>
        public LXDZCookingStation JsonConvertToClass(string mJsonString, out Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSet.JsonDataDataTable mJsonDT)
        {

            // The raw message is logged before parsing so that a message that fails to deserialize
            // is still recorded.
            TxtLogs.Write("联信易盘海鲜明档", mJsonString);

            LXDZCookingStation fish_List = null ;

            mJsonDT = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSet.JsonDataDataTable();

            try
            {
                fish_List = JsonConvert.DeserializeObject<LXDZCookingStation>(mJsonString);

                // A message with no Menu gives an empty table and the deserialized object is
                // returned unchanged.
                if (fish_List != null && fish_List.Menu != null)
                {
                    for (int i = 0; i < fish_List.Menu.Length; i++)
                    {
                        TerminalEmployeeDataSet.JsonDataRow mChildJsonRow = mJsonDT.NewJsonDataRow();
                        mChildJsonRow.Para = fish_List.Menu[i].CPNum;
                        mChildJsonRow.ParaValue = fish_List.Menu[i].CPID;
                        mChildJsonRow.ParaQuantity = fish_List.Menu[i].WTNM;

                        // An item with no COOK list is added without a food flag or comment.
                        if (fish_List.Menu[i].COOK != null && fish_List.Menu[i].COOK.Length>0)
                        {
                            // Only items with cooking methods get a food flag: WFlag "01" maps to
                            // "2", any other value to "1".
                            if (fish_List.Menu[i].WFlag == "01")
                            {
                                mChildJsonRow.ParaFoodFlag = "2";
                            }
                            else
                            {
                                mChildJsonRow.ParaFoodFlag = "1";
                            }

                            mChildJsonRow.ParaComment = "";
                            // The comment holds the order note, if any, followed by the
                            // concatenated cooking methods.
                            if (!string.IsNullOrEmpty(fish_List.Note))
                            {
                                // Example: Note "less salt" and COOK methods "steam" and "ginger"
                                // give "less salt,steamginger"; the methods themselves are joined
                                // with no separator.
                                mChildJsonRow.ParaComment = fish_List.Note + ",";
                            }
                            for (int j = 0; j < fish_List.Menu[i].COOK.Length; j++)
                            {
                                mChildJsonRow.ParaComment += fish_List.Menu[i].COOK[j].CKMTH;
                            }
                        }
                        
                        mJsonDT.AddJsonDataRow(mChildJsonRow);
                    }
                }

                return fish_List;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed: the caller gets null if deserialization failed,
                // or the object with a partly filled table if row building failed.
                TxtLogs.Write("联信易盘海鲜明档", ex.Message);
                return fish_List;
            }

        }
        /// <summary>
        ///  PDA登陆
        /// </summary>
        /// <param name="no"></param>
        /// <param name="password"></param>
        /// <param name="PDAno"></param>
        /// <param name="successMs"></param>
        /// <param name="failMs"></param>
        /// <returns></returns>
        public bool LoginPDA(string no, string password, string PDAno, string apNo, out string successMs, out string failMs)
        {
            successMs = string.Empty;
            failMs = string.Empty;
            try
            {
                EmployeeDataSet.EmployeesDataTable EmpDT = new EmployeeDataSet.EmployeesDataTable();
                EmployeeDataSet.EmployeesRow EmpRow = EmpDT.NewEmployeesRow();
                Operator mOperator = new Operator();
                // Operator takes the access-point number before the terminal number. Any false
                // result is reported as a wrong password, with no further distinction.
                bool mIsLogin = mOperator.LoginPDA(no, password, apNo, PDAno, ref  EmpRow);
                if (mIsLogin)
                {
                    successMs = EmpRow.EmployeeName;
                    // A successful login records the terminal together with the employee's id,
                    // which the GetEmployeeByPdaNo overloads read back later.
                    mTEta.Meal_InsertTerminal(PDAno, EmpRow.Id);
                    return true;
                }
                else
                {
                    failMs = "登陆失败：密码错误！";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes a false result with its message in failMs, so callers only
                // need to check the return value.
                failMs = "遇见问题:" + ex.Message;
                return false;
            }

        }

        public bool GetClubCardBalance(string mCardNo, string mPWD, out decimal mBalance, out string successMs, out string failMs)
        {
            // The card number is decoded first, so encoded cards are looked up by their real
            // number.
            mCardNo = CardNoTrans(mCardNo);
            mBalance = 0M;
            successMs = string.Empty;
            failMs = string.Empty;
            Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow mClubCardRow;
            try
            {
                mClubCardRow = new CRM.ClubCard().GetAClubCardFromCenter(mCardNo);
            }
            catch (Exception)
            {
                failMs = "获取会员卡出错";
                return false;
            }
            // The checks run in order and the first failure wins: missing, stopped (status "4"),
            // not issued (any status other than "2"), expired against the server clock, negative
            // balance. A stopped card is therefore reported as stopped, not as not issued.
            if (mClubCardRow == null)
            {
                failMs = "无此会员卡";
                return false;
            }
            else if (mClubCardRow != null && mClubCardRow.Status == "4")
            {
                failMs = "会员卡已停用";
                return false;
            }
            else if (mClubCardRow.Status != "2")
            {
                failMs = "会员卡未发放";
                return false;
            }
            else if (mClubCardRow != null && mClubCardRow.ValidDate < HsHotelEnvironment.GetServerDatetime())
            {
                failMs = "会员卡已过期";
                return false;
            }
            else if (mClubCardRow.Balance < 0)
            {
                // Only a negative balance is rejected; a balance of exactly 0 passes and is
                // returned with true.
                failMs = "会员卡无余额";
                return false;
            }
            else
            {
                mBalance = mClubCardRow.Balance;
                return true;
            }
        }

        /// <summary>
        /// 通过PIP获取员工
        /// </summary>
        /// <param name="mPdaIp"></param>
        /// <param name="mPdaNo"></param>
        /// <returns></returns>
        public EmployeeDataSet.EmployeesRow GetEmployeeByPdaNo(string mPdaIp, out string mPdaNo)
        {
            // Finds the terminal by its IP and reads the employee id stored by LoginPDA. mPdaNo is
            // filled even when no matching employee is found, in which case null is returned.
            mPdaNo = string.Empty;
            EmployeeDataSet.EmployeesRow mEmpRow = null;
            Guid mEmpId;
            TerminalEmployeeDataSet.Meal_TerminalEmployeeDataTable mTDT = mTEta.GetDataByPdaIP(mPdaIp);
            if (mTDT != null && mTDT.Rows.Count > 0)
            {
                // Only the first matching terminal row is used.
                TerminalEmployeeDataSet.Meal_TerminalEmployeeRow mTRow = mTDT[0];
                mPdaNo = mTRow.TerminalNo;
                mEmpId = mTRow.EmployeeId;
                // The employee is found by scanning the list from GetEmployees(true) for a
                // matching id, not by a keyed query.
                EmployeeDataSet.EmployeesDataTable mEmpDT = new Common.Employee().GetEmployees(true);
                foreach (EmployeeDataSet.EmployeesRow mpRow in mEmpDT)
                {
                    if (mEmpId == mpRow.Id)
                    {
                        mEmpRow = mpRow;
                        break;
                    }
                }
            }
            return mEmpRow;
        }

        /// <summary>
        /// 通过PDA编号获取员工
        /// </summary>
        /// <param name="mPdaNo"></param>
        /// <returns></returns>
        public EmployeeDataSet.EmployeesRow GetEmployeeByPdaNo(string mPdaNo)
        {

            // Same lookup keyed by terminal number; null if the terminal has no row or its
            // employee is not in the list.
            EmployeeDataSet.EmployeesRow mEmpRow = null;
            Guid mEmpId;
            TerminalEmployeeDataSet.Meal_TerminalEmployeeDataTable mTDT = mTEta.GetDataByPdaNo(mPdaNo);
            if (mTDT != null && mTDT.Rows.Count > 0)
            {
                TerminalEmployeeDataSet.Meal_TerminalEmployeeRow mTRow = mTDT[0];
                mPdaNo = mTRow.TerminalNo;
                mEmpId = mTRow.EmployeeId;
                EmployeeDataSet.EmployeesDataTable mEmpDT = new Common.Employee().GetEmployees(true);
                foreach (EmployeeDataSet.EmployeesRow mpRow in mEmpDT)
                {
                    if (mEmpId == mpRow.Id)
                    {
                        mEmpRow = mpRow;
                        break;
                    }
                }
            }
            return mEmpRow;
        }

        private Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.View_DiningTableCardsTableAdapter mVDCta = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.View_DiningTableCardsTableAdapter();
        private Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.Meal_DiningTableCardsTableAdapter mDCta = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.Meal_DiningTableCardsTableAdapter();

        /// <summary>
        /// 把班次卡对应的卡号转成实际的卡号
        /// </summary>
        /// <param name="mCardString"></param>
        /// <returns></returns>
        public string CardNoTrans(string mCardString)
        {
            // Decoding only happens when the Yipan card-number setting is on; otherwise the input
            // is returned unchanged.
            if (!MealEnvironment.IsYipanTransCardNo)
            {
                return mCardString;
            }

            string mcardNo = string.Empty;

            // Everything from the first "00" is treated as padding and cut off; a "00" at index 0
            // leaves the string whole.
            int mCarkNoIndex = mCardString.IndexOf("00");
            string mCodeMcdNo = string.Empty;
            if (mCarkNoIndex > 0)
            {
                // The cut is moved to an even index so no digit pair is split: in "313005" the
                // "00" is found at 3, the cut moves to 4, and "3130" is kept.
                if (mCarkNoIndex % 2 == 1)
                {
                    mCarkNoIndex = mCarkNoIndex + 1;
                }
                mCardString = mCardString.Substring(0, mCarkNoIndex);
            }

            // Each two-digit pair, minus 30, gives one output digit: "313233" becomes 1, 2, 3, so
            // "123". A non-numeric pair makes int.Parse throw, and an odd-length string throws on
            // the last Substring.
            for (int i = 0; i < mCardString.Length; i = i + 2)
            {
                int mCharInt = int.Parse(mCardString.Substring(i, 2));
                mCharInt = mCharInt - 30;
                mcardNo = mcardNo + mCharInt.ToString();
            }
            return mcardNo;
        }

        public bool SetDiningTableCardNo(Guid mTableId, string mCardNo, TerminalEmployeeDataSet.View_DiningTableCardsRow mDTRow, out string mErrText)
        {

            mErrText = string.Empty;
 
                // A card already bound to a table, as returned by this query, is rejected with
                // that table's number and name.
                TerminalEmployeeDataSet.View_DiningTableCardsDataTable mDCDT = mVDCta.GetDataByCardNo(mCardNo, mTableId);
                TerminalEmployeeDataSet.View_DiningTableCardsRow mInDTRow = null;
                if (mDCDT != null && mDCDT.Rows.Count > 0)
                {
                    mInDTRow = mDCDT[0];
                    mErrText = mCardNo + "已经是" + mInDTRow.No + " " + mInDTRow.DiningTableName + " 的台位卡，不能重复设置！";
                    return false;

                }

                // Looks up the existing card row for the table id to decide between replacing it
                // and inserting a new one.
                TerminalEmployeeDataSet.Meal_DiningTableCardsDataTable mDTDT = mDCta.GetDataById(mTableId);
                TerminalEmployeeDataSet.Meal_DiningTableCardsRow mDTNewRow = null;

                if (mDTDT != null && mDTDT.Rows.Count > 0)
                {
                    // Setting the same card again is treated as success without writing anything.
                    if (mCardNo == mDTRow.CardNo)
                    {
                        return true;
                    }
                    // Asks the user before replacing; declining also returns true, so a true
                    // result does not mean the card was changed.
                    bool mResult = HshotelMessage.DeleteQueryMessage(mDTRow.No + " " + mDTRow.DiningTableName + " 已经设置了台位卡，是否替换？");
                    if (!mResult)
                    {
                        return true;
                    }
                    // The caller's view row is updated too, so its display matches the stored
                    // card.
                    mDTRow.CardNo = mCardNo;

                    mDTNewRow = mDTDT[0];
                    mDTNewRow.CardNo = mCardNo;
                }
                else
                {
                    // A new binding takes its id from mDTRow rather than mTableId and starts with
                    // an empty card password.
                    mDTDT = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSet.Meal_DiningTableCardsDataTable();
                    mDTNewRow = mDTDT.NewMeal_DiningTableCardsRow();
                    mDTNewRow.Id = mDTRow.Id;
                    mDTNewRow.CardNo = mCardNo;
                    mDTNewRow.CardPWD = string.Empty;
                    mDTDT.AddMeal_DiningTableCardsRow(mDTNewRow);
                }
                try
                {
                    // One Update call persists either the changed row or the new row; a database
                    // error is returned as text and false.
                    mDCta.Update(mDTDT);
                }
                catch (Exception ex)
                {
                   mErrText="设置出错，" + ex.Message;
                    return false;
                }
            return true;
        }

        public Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSet.View_DiningTableCardsRow GetDiningTableCard(string mCardNo, out string mErrText)
        {
            // The error text starts as the failure message and is cleared only when a table is
            // found, so an empty text means success.
            mErrText = "获取台位卡设置失败";
            TerminalEmployeeDataSet.View_DiningTableCardsRow mInDTRow = null;
            TerminalEmployeeDataSet.View_DiningTableCardsDataTable mDCDT = mVDCta.GetDataByTableCard(mCardNo);
            if (mDCDT != null && mDCDT.Rows.Count > 0)
            {
                mInDTRow = mDCDT[0];
                // The found table's number and name are also stored in static StaticResourceClass
                // fields, which makes them shared across the application.
                StaticResourceClass.LianXinTableNum = mInDTRow.No;
                StaticResourceClass.LianXinTableName = mInDTRow.DiningTableName;
                mErrText = string.Empty;
            }
            return mInDTRow;
        }

        public bool GetDiningTableCardCount()
        {
            // Reports whether any table card exists. The query runs outside the try block, so only
            // the row count check is guarded.
            TerminalEmployeeDataSet.Meal_DiningTableCardsDataTable mdta = mDCta.GetData();

            try
            {
                if (mdta.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 设置台位卡
        /// </summary>
        public void SetDindingTableAsTableCard()
        {
            // Runs the adapter's table-card command for all dining tables at once; it returns
            // nothing and reports no result.
            mDCta.SetDiningTableNoAsTableCard();
        }

    }
}
