/*
 * Contract for deposited-goods bills. Reads come back as typed V_RegisterBill views or
 * RegisterBill tables, and writes take a bill table together with its detail table.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// The store of the goods guests deposit (寄存) and take back.
    /// </summary>
    public interface IRegisterGood
    {
        RegisterGoodDataSet.V_RegisterBillDataTable GetVRegisterBill();

        RegisterGoodDataSet.V_RegisterBillDataTable GetVRegisterBillById(Guid billId);

        RegisterGoodDataSet.V_RegisterBillDataTable GetVRegisterBillByNo(string no);

        RegisterGoodDataSet.V_RegisterBillDataTable GetVregisterBill4RemainAmount();

        /// <summary>
        /// flag is a plain string chosen by the caller; the contract itself gives it no allowed
        /// values.
        /// </summary>
        void UpDateRegisterGood(RegisterGoodDataSet.RegisterBillDataTable registerBill, RegisterGoodDataSet.RegisterBillDetailsDataTable registerBillDetails, string flag);

        /// <summary>
        /// currentNo is passed by ref: the implementation reads the caller's number and can replace
        /// it with a number under prefix.
        /// </summary>
        void GetRegisterBillNo(string prefix, ref string currentNo);

        RegisterGoodDataSet.RegisterBillDataTable GetRegisterBillById(Guid id);

        void GetBackRegisterGood(RegisterGoodDataSet.RegisterBillDataTable registerBill, RegisterGoodDataSet.RegisterBillDetailsDataTable registerBillDetails);

        RegisterGoodDataSet.V_RegisterBillDataTable GetVregisterBill4RemainAmountPrint(string searchString);

        /// <summary>
        /// Every filter is a required argument, and the times are not nullable, so a caller wanting
        /// no time limit must pass a wide range.
        /// </summary>
        RegisterGoodDataSet.V_AllRegisterBillDataTable GetVAllRegisterBillByCondition(string customerName, string clubCardNo, string employeeName, string tel, DateTime beginTime, DateTime endTime, string goodsName);
    }
}
