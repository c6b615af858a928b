/*
 * Pushes locally logged meal data changes to a cloud ordering service and sends replies to
 * reservation requests. The static constructor fills three lookup tables keyed by business type: a
 * query over a changed-log view, a matching delete on DataChangedLogs, and a target URL.
 * UploadData reads the highest change-log Id for a type, selects the changes up to it, and posts
 * them as URL-encoded JSON after the account parameters from GetPostData. It deletes those log
 * rows only when the service answers 200. UploadImageData does the same row by row for food
 * photos, and BalanceUpdate forwards its calls to a DBBalanceUpdate instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Newtonsoft.Json;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public static class ChangedProcess
    {
        /// <summary>
        /// Select templates per business type; {0} is replaced with a snapshot of the highest
        /// change-log Id, so only rows logged up to that point are read.
        /// </summary>
        private static Dictionary<EnumBusinessType, string> querysqls;

        private static Dictionary<object, object> upload;

        /// <summary>
        /// Delete templates paired with querysqls by key; they use the same Id bound as the select,
        /// so rows logged after the query ran stay for the next pass.
        /// </summary>
        private static Dictionary<EnumBusinessType, string> delsqls;

        /// <summary>
        /// Endpoints per business type; ReservedId has a URL here but no entry in querysqls or
        /// delsqls.
        /// </summary>
        private static Dictionary<EnumBusinessType, string> urls;

        /// <summary>
        /// Runs once before the class is first used; Foods and ClubCardTypes get an entry in all
        /// three tables, ReservedId only in urls.
        /// </summary>
        static ChangedProcess()
        { 
            querysqls = new Dictionary<EnumBusinessType,string>();
            delsqls = new Dictionary<EnumBusinessType, string>();
            urls = new Dictionary<EnumBusinessType, string>();
           
            querysqls.Add(EnumBusinessType.Foods, "select IsDeleted,FoodName,No,Price,FoodTypeName,\tProcessTime,Specification,Description from V_Foods_ChangedLogs where Id <={0}");
            querysqls.Add(EnumBusinessType.ClubCardTypes,"select * from V_ClubCardTypes_ChangedLogs where Id <={0}");
     

            delsqls.Add(EnumBusinessType.Foods, "delete from DataChangedLogs where BusinessName='Foods' and Id<={0}");
            delsqls.Add(EnumBusinessType.ClubCardTypes, "delete from DataChangedLogs where BusinessName='ClubCardTypes' and Id<={0}");


            urls.Add(EnumBusinessType.Foods, "http://www.cloud-ordering.example/index.php/api/server/dish"); 
            urls.Add(EnumBusinessType.ClubCardTypes, "http://www.cloud-ordering.example/index.php/api/server/member_card");
            urls.Add(EnumBusinessType.ReservedId, "http://cloud-ordering.example/index.php/api/order/reservation");
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so a caller that adds or replaces a
        /// template changes it for all later UploadData calls.
        /// </summary>
        public static Dictionary<EnumBusinessType, string> QuerySqls
        {
            get { return ChangedProcess.querysqls; }
        }

        public static Dictionary<EnumBusinessType, string> DelSqls
        {
            get { return ChangedProcess.delsqls; }
        }

        public static Dictionary<EnumBusinessType, string> Urls
        {
            get { return ChangedProcess.urls; }
        }

        /// <summary>
        /// Builds one column-name to value dictionary per row, for JSON serialization. DBNull
        /// becomes null and any other value goes through ToString, so numbers arrive as text: a
        /// Price of 12.5 is serialized as "12.5". An empty table yields an empty list.
        /// </summary>
        public static List<object> DataTable2List(DataTable dt)
        {
            List<object> list = new List<object>();
            foreach (DataRow row in dt.Rows)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();  
                foreach (DataColumn column in dt.Columns)
                {

                   dic.Add(column.ColumnName, (row[column] is DBNull) ? null : row[column].ToString());  
                }

                list.Add(dic);
            }

            return list;

        }

        public static void UploadImageData()
        {
            WeixinReservation weReservation = new WeixinReservation();
            // A missing maximum becomes 0; rows are then taken only below this Id, using strictly
            // less than.
            int Id = weReservation.MaxId("Foods")??0;

            var dtFiles = DBHelper.ExecuteQuery(string.Format("select * from V_Foods_ImageChangedLogs where Id <{0}",Id.ToString()));
            string param = GetPostData();

            foreach (DataRow row in dtFiles.Rows)
            {
                // A photo column holding DBNull is sent as an empty byte array rather than
                // skipped.
                byte[] buffer = row["FoodSmallPhoto"] == DBNull.Value ? new byte[0] : (byte[])row["FoodSmallPhoto"];
                var result = WebHelper.UploadImage("http://www.cloud-ordering.example/index.php/api/server/dishImg?" + param,row["No"].ToString(), buffer);
                // Each success deletes its ImageChangedLogs row at once, so when a later row
                // fails, the rows already uploaded stay deleted. The first non-200 reply throws
                // with the service message and ends the loop.
                if(result.status==200)
                {
                    DBHelper.ExecuteNonQuery(string.Format("Delete from ImageChangedLogs where Id = {0}",row["Id"].ToString()));
                }
                else
                {
                    throw new Exception(result.Msg.ToString());
                }
            }         
        }

        /// <summary>
        /// Sends all pending change-log rows for one business type in a single request. The key
        /// must be present in QuerySqls and DelSqls, otherwise the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static void UploadData(EnumBusinessType key)
        {
            string param = GetPostData();
           
            // GetPostData returns empty when HsHotelEnvironment.IsRegionWeiXin is false, so
            // nothing is read, sent or deleted.
            if(string.IsNullOrEmpty(param))
            {
                return;
            }

               ChangedLog changeLog = new ChangedLog();
               // The same snapshot Id bounds both the select and the delete, so changes written
               // while the request is in flight are not deleted unsent.
               int Id = changeLog.MaxId(key.ToString())??0;
               string sql = QuerySqls[key];
               string delsql = DelSqls[key];    
               if(!string.IsNullOrEmpty(sql))
               {                  
                  var dt = DBHelper.ExecuteQuery(string.Format(sql, Id.ToString()));
                  // With no rows, no request is made and nothing is deleted.
                  if (dt.Rows.Count > 0)
                   { 
                       ChangedLogs logs = new ChangedLogs();
                       logs.BusinessName = key.ToString();
                       logs.BusinessData = DataTable2List(dt);


                        string data = JsonConvert.SerializeObject(logs);

                        // The body is the account parameters followed by data= and the URL-encoded
                        // JSON of the ChangedLogs object.
                        var result = WebHelper.RequestForMsg(ChangedProcess.Urls[key],param + "&data=" + System.Net.WebUtility.UrlEncode(data));
                        // Any status other than 200 raises no error and leaves the log rows in
                        // place, so the next call sends them again together with newer ones.
                        if (result.status == 200)
                        {
                            TxtLogs.Write("同步数据信息", data);               
                            DBHelper.ExecuteNonQuery(string.Format(delsql, Id.ToString()));
                        }
                    }
               
                }       

        }

        /// <summary>
        /// Builds the account query string from MealEnvironment values in the order weixin, port,
        /// password, boot, sn, joined by &amp;. Returns an empty string when
        /// HsHotelEnvironment.IsRegionWeiXin is false, which UploadData takes as a signal to skip
        /// the upload.
        /// </summary>
        public static string GetPostData()
        {
            StringBuilder builder = new StringBuilder();
            if (HsHotelEnvironment.IsRegionWeiXin)
            {
                builder.Append("weixin=");
				builder.Append(MealEnvironment.WeiXinNo);//微信
				builder.Append("&");
				builder.Append("port=");
				builder.Append(MealEnvironment.WeiXinPort.ToString());//端口
				builder.Append("&");
				builder.Append("password=");
				builder.Append(MealEnvironment.WeiXinPassword);//密码
				builder.Append("&");
				builder.Append("boot=");
				builder.Append(MealEnvironment.WeixinExecuteURL);//程序
				builder.Append("&");
				builder.Append("sn=");
				builder.Append(MealEnvironment.WeixinSN);//序列号

            }
            return builder.ToString();
        }

 

        #region 微信订单处理相关功能

        /// <summary>
        /// 事务性消息回执
        /// </summary>
        /// <param name="reservedId">请求唯一订单编号</param>
        /// <param name="Message">回复内容</param>
        /// <param name="TableNo">桌号</param>
        public static void ResponseReservedRequest(int reservedId,string Message,string TableNo)
        {
         

                // Posts reservation_id, reply, table and status=1 to WeixinCloudUrl joined with
                // WeixinResponseReserved. A non-200 reply is not reported, and exceptions are
                // shown through HshotelMessage instead of being rethrown.
                try
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("reservation_id=");  
					builder.Append(reservedId);
					builder.Append("&");
					builder.Append("reply=");
					builder.Append(Message);
					builder.Append("&");
					builder.Append("table=");
					builder.Append(TableNo);
					builder.Append("&");
					builder.Append("status=");
					builder.Append("1");

                    string sParams = builder.ToString();

                    var result = WebHelper.UpLoadReservedId(MealEnvironment.WeixinCloudUrl + MealEnvironment.WeixinResponseReserved,sParams);
                   
                    if (result.status == 200)
                    {
                         TxtLogs.Write("同步数据信息", result.Msg.ToString());
                    }
                }
                catch(Exception ex)
                {
                    HshotelMessage.CheckInformationMessage( ex.Message);
                }
        }


        /// <summary>
        /// 事务性消息回执(拒绝接单)
        /// </summary>
        /// <param name="reservedId">请求唯一订单编号</param>
        /// <param name="RefuseMessage">拒绝原因</param>
        public static void ResponseRefuseRequest(int reservedId, string RefuseMessage)
        {


            // Same request as ResponseReservedRequest, but with an empty table value and
            // status=16; errors are handled the same way.
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("reservation_id=");
                builder.Append(reservedId);
                builder.Append("&");
                builder.Append("reply=");
                builder.Append(RefuseMessage);
                builder.Append("&");
                builder.Append("table=");
                builder.Append("");
                builder.Append("&");
                builder.Append("status=");
                builder.Append("16");

                string sParams = builder.ToString();

                var result = WebHelper.UpLoadReservedId(MealEnvironment.WeixinCloudUrl + MealEnvironment.WeixinResponseReserved, sParams);

                if (result.status == 200)
                {
                    TxtLogs.Write("同步数据信息", result.Msg.ToString());
                }
            }
            catch (Exception ex)
            {
                HshotelMessage.CheckInformationMessage(ex.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// Each BalanceUpdate object creates its own DBBalanceUpdate and forwards to it; only
    /// CheckOneDayNoUpdate goes to a table adapter directly.
    /// </summary>
    public class BalanceUpdate
    { 
        private IBalanceUpdate balanceupdate = new DBBalanceUpdate();
        /// <summary>
        /// 获取最近10条变更
        /// </summary>
        public BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable GetTop10UpdateLogs()
        {
            return balanceupdate.GetTop10UpdateLogs();
        }
        /// <summary>
        /// 批量保存变更
        /// </summary>
        public void UpdateLogs(BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable balanceupdateDT)
        {
            balanceupdate.UpdateLogs(balanceupdateDT);
        }
        /// <summary>
        ///  验证当天统货是否全部更新
        /// </summary>
        public bool CheckOneDayNoUpdate(DateTime mOnDay)
        {
            BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable dt = new Obneza.HsHotelDAL.MealDAL.BalanceUpdateDataSetTableAdapters.Meal_BalanceUpdateLogsTableAdapter().GetOneDayNoUpdate(mOnDay);
            // Returns true when GetOneDayNoUpdate finds at least one row for the given day, and
            // false for a null or empty result.
            if (dt == null || dt.Rows.Count < 1)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取统货信息表
        /// </summary>
        public BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable GetUnifiedManage()
        {
            return balanceupdate.GetUnifiedManage();
        }
        /// <summary>
        /// 根据统货Id获取自营餐厅Id
        /// </summary>
        public int GetSelfSupportById(Guid UnifiedManageId)
        {
            return balanceupdate.GetUnifiedManageData(UnifiedManageId);

        }
        /// <summary>
        /// 更新poscard统货资料
        /// </summary>
        public void UpdataFoodLogs(HsHotelDAL.MealDAL.BalanceUpdateDataSet.Meal_FoodUpdateLogsRow mFoodLogRow)
        {
            balanceupdate.UpDateFoodLogs(mFoodLogRow);
        }


        /// <summary>
        /// 保存变更日志
        /// </summary>
        ///<param name="ChangeId">变更ID</param>
        ///<param name="ChangeType">变更类型</param>
        public void SaveLog(Guid ChangeId, int ChangeType, bool isDelete)
        {
            balanceupdate.SaveLog(ChangeId, ChangeType, isDelete);
        }

        /// <summary>
        /// 根据统货类型获取所有统货信息
        /// </summary>
        /// <param name="UnifiedType">统货类型</param>
        public BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable GetUnifiedManageByType(int UnifiedType)
        {

            return balanceupdate.GetUnifiedManageByType(UnifiedType);

        }
    }
}
