/*
 * Reads RFID tags from a serial reader through LK_rfidreader64.dll and maps each tag UID to a food
 * id. The constructor stores the port name and loads the plate-to-food table. It must run before
 * the static ProcessReadRFIDData, which uses both. That method connects to the port and starts an
 * inventory. It then pulls tag records one at a time until GetDatasB returns zero or less, and
 * looks each UID up in the table. A failed connection or an exception while reading is logged, and
 * the method returns whatever entries were built so far.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Obneza.HsHotelDAL.MealDAL.InterfaceDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.InterfaceDataSet;

namespace Obneza.Meal
{
    /// <summary>
    /// 蓝凯读卡器操作对象
    /// </summary>
    public class LKRFIDReader
    {
        /// <summary>
        /// 获取RFID数据处理的结果数据集合
        /// </summary>
        public static Meal_CorrelationFoodAndPlateDataTable DtCorrelationFoodAndPlate
        {
            get { return dtCorrelationFoodAndPlate; }
            set { dtCorrelationFoodAndPlate = value; }
        }
        /// <summary>
        /// Shared static table; each new LKRFIDReader replaces it with a fresh load.
        /// </summary>
        private static Meal_CorrelationFoodAndPlateDataTable dtCorrelationFoodAndPlate = new Meal_CorrelationFoodAndPlateDataTable();
        /// <summary>
        /// 启用新模式
        /// </summary>
        public static bool IsNewDesign = false;
        /// <summary>
        /// 读卡的串口
        /// </summary>
        private static string mReadCom = string.Empty;

        [DllImport("LK_rfidreader64.dll")]
        private static extern int devConnect(int nComm, string szSetStr);

        [DllImport("LK_rfidreader64.dll")]
        private static extern int information(StringBuilder pInfo, int buflen);
        /// <summary>
        /// 盘点命令
        /// LKR201A支持此命令
        /// </summary>
        /// <param name="r_addr"></param>
        /// <param name="r_mode"></param>
        /// <param name="pResultbuf"></param>
        /// <returns></returns>
        [DllImport("LK_rfidreader64.dll")]
        private static extern int InventoryB(int r_addr, int r_mode, StringBuilder pResultbuf);

        /// <summary>
        /// 获取一条UID标签数据
        /// </summary>
        /// <param name="pResultbuf">数据缓冲</param>
        /// <returns>如果数据返回为零则表示已经获取完毕</returns>
        [DllImport("LK_rfidreader64.dll")]
        private static extern int GetDatasB(StringBuilder pResultbuf);

        /// <summary>
        /// Sets static state, so every later ProcessReadRFIDData call uses the port and table of
        /// the most recently constructed instance.
        /// </summary>
        public LKRFIDReader(string ReadCom)
        {
            mReadCom = ReadCom;
            //启用新的设计
            IsNewDesign = true;
            //提取相关配置表
            dtCorrelationFoodAndPlate = new Meal_CorrelationFoodAndPlateTableAdapter().GetData();
        }

        /// <summary>
        /// 处理读卡器的数据
        /// </summary>
        public static Dictionary<string, Guid> ProcessReadRFIDData()
        {
            Meal_CorrelationFoodAndPlateRow meal_CorrelationFoodAndPlateRow = null;
            Dictionary<string, Guid> result = new Dictionary<string, Guid>();
            //连接串口
            int result1 = devConnect(System.Convert.ToInt32(mReadCom.Substring(mReadCom.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').Length)), "19200,N,8,1");
            if (result1 == 1)//当串口连接成功时
            {
                var readerBuffer = new System.Text.StringBuilder(48);
                // Starts an inventory at reader address 1 in mode 0 before records are fetched.
                result1 = InventoryB(1, 0, readerBuffer);//盘点
                int ii = 0;

                List<string> rfidData = new List<string>();
                try
                {
                    System.Text.StringBuilder pReadbuf = new System.Text.StringBuilder(1024);//申明一个字符串缓冲
                    while (true)
                    {
                        ii++;
                        // Each call yields one record, and a positive return means a record was
                        // written into pReadbuf.
                        result1 = GetDatasB(pReadbuf);//获取标签数据并保存在Readbuf中
                        //读取到了UID信息
                        if (result1 > 0)
                        {
                            if (pReadbuf != null)
                            {
                                // Only the text between the first colon and any second colon is
                                // kept. For example, "x:ABCD" adds "ABCD", and a record with no
                                // colon is skipped.
                                var addData = pReadbuf.ToString().Split(':');
                                if (addData.Length > 1)
                                    rfidData.Add(addData[1]);
                            }
                            continue;

                        }
                        //没有数据或读取错误时退出
                        break;
                    }
                    // Dictionary.Add throws on a UID read twice. The catch then logs the
                    // exception, and the method returns the entries added before the repeat.
                    foreach (string tag in rfidData)
                    {
                        // A null row means the UID is not in the table. The UID is still returned,
                        // mapped to Guid.Empty.
                        meal_CorrelationFoodAndPlateRow = dtCorrelationFoodAndPlate.GetFoodIdByPlateUId(tag);
                        if (meal_CorrelationFoodAndPlateRow == null)
                        {
                            result.Add(tag, Guid.Empty);
                        }
                        else
                        {
                            result.Add(tag, meal_CorrelationFoodAndPlateRow.FoodId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    TxtLogs.Write("蓝凯读卡异常", ex.Message);
                }
            }
            else
            {
                TxtLogs.Write("蓝凯", "端口打开失败");
            }
            // Returns an empty dictionary when the port fails to open.
            return result;
        }
    }
}
