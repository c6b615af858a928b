using System;

namespace Obneza.HsHotelDAL.MealDAL.RegisterGoodDataSetTableAdapters
{
    public class V_RegisterBillTableAdapter : TableAdapterBase
    {
        private const string Select = "select * from dbo.Meal_V_RegisterBill ";

        /// <summary>
        /// The lines of goods that can still be taken back.
        /// </summary>
        public RegisterGoodDataSet.V_RegisterBillDataTable GetData()
        {
            return GetData<RegisterGoodDataSet.V_RegisterBillDataTable>(Select + "where not IsReturn and RemainAmount > 0 order by No, GoodsNo");
        }

        public RegisterGoodDataSet.V_RegisterBillDataTable GetDataById(Guid billId)
        {
            return GetData<RegisterGoodDataSet.V_RegisterBillDataTable>(Select + "where Id = @p0 order by GoodsNo", billId);
        }

        public RegisterGoodDataSet.V_RegisterBillDataTable GetDataByNo(string no)
        {
            return GetData<RegisterGoodDataSet.V_RegisterBillDataTable>(Select + "where No = @p0 order by GoodsNo", no);
        }

        /// <summary>
        /// Every line of which some goods remain.
        /// </summary>
        public RegisterGoodDataSet.V_RegisterBillDataTable GetData4RemainAmount()
        {
            return GetData<RegisterGoodDataSet.V_RegisterBillDataTable>(Select + "where RemainAmount > 0 order by No, GoodsNo");
        }

        /// <summary>
        /// The remaining lines whose bill number, customer, card, telephone or goods contain the
        /// search text.
        /// </summary>
        public RegisterGoodDataSet.V_RegisterBillDataTable GetData4RemainAmountPrint(string search)
        {
            return GetData<RegisterGoodDataSet.V_RegisterBillDataTable>(Select + "where RemainAmount > 0 and (No like @p0 or CustomerName like @p0 "
                + "or coalesce(ClubCardNo, '') like @p0 or coalesce(Tel, '') like @p0 or GoodsName like @p0) order by No, GoodsNo", "%" + search + "%");
        }
    }

    public class V_AllRegisterBillTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Every line of the bills registered from beginTime up to endTime whose customer, card,
        /// operator, telephone and goods contain the texts given (an empty text matches all).
        /// </summary>
        public RegisterGoodDataSet.V_AllRegisterBillDataTable GetDataByCondition(string customerName, string clubCardNo, string employeeName, string tel, DateTime beginTime, DateTime endTime, string goodsName)
        {
            return GetData<RegisterGoodDataSet.V_AllRegisterBillDataTable>("select * from dbo.Meal_V_RegisterBill where CustomerName like @p0 "
                + "and coalesce(ClubCardNo, '') like @p1 and coalesce(EmployeeName, '') like @p2 and coalesce(Tel, '') like @p3 "
                + "and RegisterDate >= @p4 and RegisterDate <= @p5 and GoodsName like @p6 order by No, GoodsNo",
                "%" + customerName + "%", "%" + clubCardNo + "%", "%" + employeeName + "%", "%" + tel + "%", beginTime, endTime, "%" + goodsName + "%");
        }
    }

    public class RegisterBillTableAdapter : TableAdapterBase
    {
        public RegisterGoodDataSet.RegisterBillDataTable GetDataById(Guid id)
        {
            return GetData<RegisterGoodDataSet.RegisterBillDataTable>("select * from dbo.Meal_RegisterBill where Id = @p0", id);
        }

        /// <summary>
        /// The highest bill number that starts with the stem, or null.
        /// </summary>
        public string GetMaxNo(string stem)
        {
            return (string)Scalar("select max(No) from dbo.Meal_RegisterBill where No like @p0", stem + "%");
        }
    }
}
