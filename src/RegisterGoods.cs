/*
 * Passes each call straight to one register-bill data object created with the instance. The calls
 * cover looking bills up by id, number, search string or a set of conditions, listing bills with
 * remaining amounts, saving bill and detail tables together, and taking goods back. No method adds
 * logic of its own; results and exceptions come from that object.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class RegisterGoods
    {
        IRegisterGood mRegisterGood = new DBRegisterGood();
        /// <summary>
        /// 取得要退货的
        /// </summary>
        /// <returns>
        /// </returns>
        public RegisterGoodDataSet.V_RegisterBillDataTable GetVRegisterBill()
        {
            return mRegisterGood.GetVRegisterBill();
        }
        public RegisterGoodDataSet.V_RegisterBillDataTable GetVRegisterBillById(Guid BillId)
        {
            return mRegisterGood.GetVRegisterBillById(BillId);
        }
        public RegisterGoodDataSet.V_RegisterBillDataTable GetVRegisterBillByNo(string No)
        {
            return mRegisterGood.GetVRegisterBillByNo(No);
        }

        public RegisterGoodDataSet.V_RegisterBillDataTable GetVregisterBill4RemainAmount()
        {
            return mRegisterGood.GetVregisterBill4RemainAmount();
        }

        /// <summary>
        /// The bill table and its detail table go over in one call, and Flag is passed on
        /// unchanged; this class does not read it.
        /// </summary>
        public void UpDateRegisterGood(RegisterGoodDataSet.RegisterBillDataTable dtRegisterBIll, RegisterGoodDataSet.RegisterBillDetailsDataTable dtRegisterBillDetails, string Flag)
        {
            mRegisterGood.UpDateRegisterGood(dtRegisterBIll, dtRegisterBillDetails, Flag);
        }

        /// <summary>
        /// CurrentNo is passed by ref, so whatever the data object writes into it replaces the
        /// caller's value; the method returns nothing else.
        /// </summary>
        public void GetRegisterBillNo(string Prefix, ref string CurrentNo)
        {
           mRegisterGood.GetRegisterBillNo(Prefix, ref CurrentNo);
        }

        public RegisterGoodDataSet.RegisterBillDataTable GetRegisterBillById(Guid Id)
        {
            return mRegisterGood.GetRegisterBillById(Id);
        }

        /// <summary>
        /// Hands the bill and its detail rows to the data object in one call, the same pairing that
        /// UpDateRegisterGood uses.
        /// </summary>
        public void GetBackRegisterGood(RegisterGoodDataSet.RegisterBillDataTable dtRegisterBIll, RegisterGoodDataSet.RegisterBillDetailsDataTable dtRegisterBillDetails)
        {
            mRegisterGood.GetBackRegisterGood(dtRegisterBIll, dtRegisterBillDetails);
        }

        public RegisterGoodDataSet.V_RegisterBillDataTable GetVregisterBill4RemainAmountPrint(string SearchString)
        {
            return mRegisterGood.GetVregisterBill4RemainAmountPrint(SearchString);
        }

        public RegisterGoodDataSet.V_AllRegisterBillDataTable GetVAllRegisterBillByCondition(string CustomerName, string ClubCardNo, string EmployeeName, string Tel, DateTime beginTime, DateTime endTime, string GoodName)
        {
           return mRegisterGood.GetVAllRegisterBillByCondition(CustomerName, ClubCardNo, EmployeeName, Tel, beginTime, endTime, GoodName);
        }
    }
}
