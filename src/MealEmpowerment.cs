/*
 * Builds the list of meal permissions that can be granted. It starts from the base Empower action
 * list and removes, step by step on the same table, the entries that do not fit the current setup.
 * The upload-log action is always dropped, bar stock actions go when stock is in use, and table,
 * price and room-charge actions go for dining. Captain-order actions go for the clubhouse, and
 * data-sync actions go when no chain type is set. Discount switch updates pass straight to a
 * DBMealEmpowerment instance.
 */
using Obneza.Empowerment;
using Obneza.Common;
using Obneza.HsHotelDAL;

namespace Obneza.Meal
{
    public class MealEmpowerment : Empower
    {
        /// <summary>
        /// Action names handed to GetActRemoveThese by GetActions.
        /// </summary>
        private const string BARIN = "BarInStorage";
        private const string BAROUT = "BarOutStorage";
        private const string BILLMODDEL = "BarModifyDelBill";
        private const string BARCARRYOVER = "BarCarryOver";
        private const string MEALUP = "mealuploadlog";
        private const string CHANGETABLE = "ChangeTable";
        private const string COMBINE = "CombineOrSplitTable";

        private const string BINGORSPLITTABLE = "BingOrSplitTable";
        private const string CLEARTABLE = "ClearTable";
        private const string MODIFYPRICE = "ModifyFoodPrice";
        private const string ISBUYOUTROOMCHARGE = "IsBuyOutRoomCharge";
        private const string ISMODIFYBUYOUTROOMCHARGE = "IsModifyBuyOutRoomCharge";

        private const string PARTCHECKOUT = "PartCheckOut";

        private const string HANGCAPTAINORDER = "HangCaptainOrder";
        private const string RETRIEVECAPTAINORDER = "RetrieveCaptainOrder";
        private const string DELETEHANGCAPTAINORDER = "DeleteHangCaptainOrder";

        private const string TSMIREGISTERGOOD = "tsmiRegisterGood";
        private const string TIMESTOP = "TimeStop";

        private const string DELETEREGISTERGOOD = "deleteRegisterGood";

        /// <summary>
        /// Backing store for UpdateActions4FoodDiscount; it is created once per instance.
        /// </summary>
        private IMealEmpowerment mEmpowerment = new DBMealEmpowerment();

        /// <summary>
        /// 打折授权开关
        /// </summary>
        public int UpdateActions4FoodDiscount(string opertorNo, Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodDiscountsRow foodDiscount)
        {
            // Returns the int that the store reports for this operator and discount row.
            return mEmpowerment.UpdateActions4FoodDiscount(opertorNo, foodDiscount);
        }

        /// <summary>
        /// Each removal step works on the same table through ref, so the result is the base list
        /// minus every set whose condition held.
        /// </summary>
        public EmpowermentDataSet.ActionsDataTable GetActions(EnumProductionType mealBusinessType)
        {
            CommonSetting commonSet = new CommonSetting();
            EmpowermentDataSet.ActionsDataTable dt = base.GetActions();
            base.GetActRemoveThese(ref dt, MEALUP);
            if (commonSet.WithStock)
            {
                base.GetActRemoveThese(ref dt, BARIN, BAROUT, BILLMODDEL, BARCARRYOVER);
            }
            if (mealBusinessType == EnumProductionType.Dining)//餐饮的情况下只显示餐饮的授权码
            {
                // Two more names come from EnumEmpowerment values 31 and 32 through ToString.
                base.GetActRemoveThese(ref dt, CHANGETABLE, COMBINE, MODIFYPRICE, CLEARTABLE, ((EnumEmpowerment)31).ToString(), ((EnumEmpowerment)32).ToString(), ISBUYOUTROOMCHARGE, ISMODIFYBUYOUTROOMCHARGE, PARTCHECKOUT, TSMIREGISTERGOOD,BINGORSPLITTABLE,TIMESTOP,DELETEREGISTERGOOD);
            }
            // Dining and Clubhouse each remove a different set; any other business type keeps both
            // sets.
            if (mealBusinessType == EnumProductionType.Clubhouse)
            {
                base.GetActRemoveThese(ref dt, HANGCAPTAINORDER, RETRIEVECAPTAINORDER, DELETEHANGCAPTAINORDER);
            }

            // With an undefined chain type, the listed data-transfer and sync actions are removed
            // by their literal names.
            if (HsHotelEnvironment.ChainType == EnumChainType.UnDefined)
            {
                base.GetActRemoveThese(ref dt,
                    "MealTansferData", "ImsConnectLogs", "TransferDataLogs", "MealOrgPCSetting",
                    "MealIP4DataSyn", "MealClubCardIP", "MealUpdateBalanceDate", "MealPublishInfoDownload",
                    "MealManageInfoDownload");
            }

            return dt;
        }
    }
}
