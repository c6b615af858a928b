using System;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.CommonActionDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The restaurant's settings, kept as ParamCode/ParamValue rows of Meal_EnvironmentSettings.
    /// They are read once into memory (Load, at the start); each setter writes its row back at once.
    /// </summary>
    public static class MealEnvironment
    {
        private static CommonActionDataSet.Meal_EnvironmentSettingsDataTable settings;

        /// <summary>
        /// True in the handheld-terminal host, which sets it; table locks are then not taken.
        /// </summary>
        public static bool IsPDA { get; set; }

        private static DateTime? businessDate;

        private static MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour;

        /// <summary>
        /// The restaurant's business date: by default the one the server clock falls in.
        /// </summary>
        public static DateTime BusinessDate
        {
            get
            {
                if (businessDate == null)
                {
                    businessDate = BusinessHours.GetCurrentBusinessDate().Date;
                }
                return businessDate.Value;
            }
            set { businessDate = value; }
        }

        /// <summary>
        /// The business period: by default the one the server clock falls in.
        /// </summary>
        public static MealBusinessBaseInfoDataSet.BussinessHoursRow BusinessHour
        {
            get
            {
                if (businessHour == null)
                {
                    businessHour = BusinessHours.GetCurrentBusinessHours();
                }
                return businessHour;
            }
            set { businessHour = value; }
        }

        public static void Load()
        {
            settings = new Meal_EnvironmentSettingsTableAdapter().GetData();
        }

        /// <summary>
        /// An unset parameter reads as an empty string.
        /// </summary>
        internal static string GetParamValue(string paramCode)
        {
            if (settings == null)
            {
                Load();
            }
            CommonActionDataSet.Meal_EnvironmentSettingsRow row = settings.FindByParamCode(paramCode);
            return row == null || row.IsParamValueNull() ? string.Empty : row.ParamValue;
        }

        internal static void SetParamValue(string paramCode, string paramValue)
        {
            if (settings == null)
            {
                Load();
            }
            CommonActionDataSet.Meal_EnvironmentSettingsRow row = settings.FindByParamCode(paramCode);
            if (row == null)
            {
                settings.AddMeal_EnvironmentSettingsRow(paramCode, paramValue, null);
            }
            else
            {
                row.ParamValue = paramValue;
            }
            new Meal_EnvironmentSettingsTableAdapter().Update(settings);
        }

        /// <summary>
        /// Dishes made merchandise get no stock material or cost card (Food.Update).
        /// </summary>
        public static bool IsConsignmentNotInsertSCM
        {
            get { return string.Equals(GetParamValue("IsConsignmentNotInsertSCM"), bool.TrueString, StringComparison.OrdinalIgnoreCase); }
            set { SetParamValue("IsConsignmentNotInsertSCM", value.ToString()); }
        }

        /// <summary>
        /// The old chef report: one chef to a dish (Chef4Foods.Update).
        /// </summary>
        public static bool IsUseOldChefReport
        {
            get { return string.Equals(GetParamValue("IsUseOldChefReport"), bool.TrueString, StringComparison.OrdinalIgnoreCase); }
            set { SetParamValue("IsUseOldChefReport", value.ToString()); }
        }

        public static string WshAppId
        {
            get { return GetParamValue("WshAppId"); }
            set { SetParamValue("WshAppId", value); }
        }

        public static string WshAppKey
        {
            get { return GetParamValue("WshAppKey"); }
            set { SetParamValue("WshAppKey", value); }
        }

        public static string WshShopId
        {
            get { return GetParamValue("WshShopId"); }
            set { SetParamValue("WshShopId", value); }
        }

        public static string XinDiLicense
        {
            get { return GetParamValue("XinDiLicense"); }
            set { SetParamValue("XinDiLicense", value); }
        }

        public static string XinDiNo
        {
            get { return GetParamValue("XinDiNo"); }
            set { SetParamValue("XinDiNo", value); }
        }

        public static string XinDiPwd
        {
            get { return GetParamValue("XinDiPwd"); }
            set { SetParamValue("XinDiPwd", value); }
        }

        public static string XinDiMessageType
        {
            get { return GetParamValue("XinDiMessageType"); }
            set { SetParamValue("XinDiMessageType", value); }
        }

        public static string XinDiMessageId
        {
            get { return GetParamValue("XinDiMessageId"); }
            set { SetParamValue("XinDiMessageId", value); }
        }

        public static string XinDiVersion
        {
            get { return GetParamValue("XinDiVersion"); }
            set { SetParamValue("XinDiVersion", value); }
        }

        public static string XinDiMallId
        {
            get { return GetParamValue("XinDiMallId"); }
            set { SetParamValue("XinDiMallId", value); }
        }

        public static string XinDiStoreCode
        {
            get { return GetParamValue("XinDiStoreCode"); }
            set { SetParamValue("XinDiStoreCode", value); }
        }

        public static string XinDiMallItemCode
        {
            get { return GetParamValue("XinDiMallItemCode"); }
            set { SetParamValue("XinDiMallItemCode", value); }
        }

        public static string XinDiWebService
        {
            get { return GetParamValue("XinDiWebService"); }
            set { SetParamValue("XinDiWebService", value); }
        }

        /// <summary>
        /// The factor a scale reading is multiplied by (FrmElectronicScale); 1 when unset.
        /// </summary>
        public static decimal ElectronicScaleWeight
        {
            get
            {
                decimal weight;
                return decimal.TryParse(GetParamValue("ElectronicScaleWeight"), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out weight) ? weight : 1;
            }
            set { SetParamValue("ElectronicScaleWeight", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// The scale's serial port (FrmElectronicScale.ChengCom).
        /// </summary>
        public static string ElectronicScaleCom
        {
            get { return GetParamValue("ElectronicScaleCom"); }
            set { SetParamValue("ElectronicScaleCom", value); }
        }

        /// <summary>
        /// The scale's make, an EnumElectronScale name (FrmElectronicScale.electronScaleType).
        /// </summary>
        public static string ElectronicScaleType
        {
            get { return GetParamValue("ElectronicScaleType"); }
            set { SetParamValue("ElectronicScaleType", value); }
        }

        /// <summary>
        /// The scale's decimal digits (FrmElectronicScale.ChengeWeiShu).
        /// </summary>
        public static string ElectronicScaleWeiShu
        {
            get { return GetParamValue("ElectronicScaleWeiShu"); }
            set { SetParamValue("ElectronicScaleWeiShu", value); }
        }

        public static string WshStoreNo
        {
            get { return GetParamValue("WshStoreNo"); }
            set { SetParamValue("WshStoreNo", value); }
        }

        public static string WshCashierId
        {
            get { return GetParamValue("WshCashierId"); }
            set { SetParamValue("WshCashierId", value); }
        }

        public static string WshCashierName
        {
            get { return GetParamValue("WshCashierName"); }
            set { SetParamValue("WshCashierName", value); }
        }

        /// <summary>
        /// The chat-app cloud's id of this branch (GetBranchInfo fills it).
        /// </summary>
        public static string WxId
        {
            get { return GetParamValue("WxId"); }
            set { SetParamValue("WxId", value); }
        }

        /// <summary>
        /// The chat-app cloud's id of this brand (GetBranchInfo fills it).
        /// </summary>
        public static string WxUId
        {
            get { return GetParamValue("WxUId"); }
            set { SetParamValue("WxUId", value); }
        }

        /// <summary>
        /// The chat-app member cloud's address, ending with "/".
        /// </summary>
        public static string WeixinCloudUrl
        {
            get { return GetParamValue("WeixinCloudUrl"); }
            set { SetParamValue("WeixinCloudUrl", value); }
        }

        /// <summary>
        /// This shop's serial number at the chat-app cloud.
        /// </summary>
        public static string WeixinSN
        {
            get { return GetParamValue("WeixinSN"); }
            set { SetParamValue("WeixinSN", value); }
        }

        public static string WeiXinNo
        {
            get { return GetParamValue("WeiXinNo"); }
            set { SetParamValue("WeiXinNo", value); }
        }

        public static string WeiXinPassword
        {
            get { return GetParamValue("WeiXinPassword"); }
            set { SetParamValue("WeiXinPassword", value); }
        }

        public static string WeixinExecuteURL
        {
            get { return GetParamValue("WeixinExecuteURL"); }
            set { SetParamValue("WeixinExecuteURL", value); }
        }

        /// <summary>
        /// The cloud's path for replies to reservation requests.
        /// </summary>
        public static string WeixinResponseReserved
        {
            get { return GetParamValue("WeixinResponseReserved"); }
            set { SetParamValue("WeixinResponseReserved", value); }
        }

        /// <summary>
        /// The ERP's upload address.
        /// </summary>
        public static string ErpLordeDorAddress
        {
            get { return GetParamValue("ErpLordeDorAddress"); }
            set { SetParamValue("ErpLordeDorAddress", value); }
        }

        public static int WeiXinPort
        {
            get { int port; return int.TryParse(GetParamValue("WeiXinPort"), out port) ? port : 0; }
            set { SetParamValue("WeiXinPort", value.ToString()); }
        }

        /// <summary>
        /// The cloud's path for the named call (a setting of that name).
        /// </summary>
        public static string GetRouterProxy(string name)
        {
            return GetParamValue(name);
        }

        /// <summary>
        /// The branch's key at the head office, read from the dongle; there is no dongle here, so
        /// it is empty.
        /// </summary>
        public static string DogId
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Money as printed on slips: two decimals.
        /// </summary>
        public static string GetDecString(decimal value)
        {
            return value.ToString("0.00");
        }

        /// <summary>
        /// Whether the employee holds the named action power (a row of Meal_EmployeeActionPowers).
        /// </summary>
        public static bool IsHaveActionPower(string actionCode, string employeeNo)
        {
            return new Meal_EmployeeActionPowersTableAdapter().CountPower(actionCode, employeeNo) > 0;
        }

        /// Member prices: a member card on the bill prices table charges at its card type's price. Stored as "1"/"0".
        /// </summary>
        public static bool IsUseClubPrice
        {
            get { return GetParamValue("IsUseClubPrice") == "1"; }
            set { SetParamValue("IsUseClubPrice", value ? "1" : "0"); }
        }

        /// <summary>
        /// Percentage charges are taken of the amount paid (ChargeItems.PayAmount) instead of the food total. Stored as "1"/"0".
        /// </summary>
        public static bool IsConsumByPayAmountPercent
        {
            get { return GetParamValue("IsConsumByPayAmountPercent") == "1"; }
            set { SetParamValue("IsConsumByPayAmountPercent", value ? "1" : "0"); }
        }

        /// <summary>
        /// A table's minimum spend is measured against the discounted food total. Stored as "1"/"0".
        /// </summary>
        public static bool IsLowerPayByDiscount
        {
            get { return GetParamValue("IsLowerPayByDiscount") == "1"; }
            set { SetParamValue("IsLowerPayByDiscount", value ? "1" : "0"); }
        }

        /// <summary>
        /// A minimum spend applies once for each business period the table runs through. Stored as "1"/"0".
        /// </summary>
        public static bool IsLowerPayByOffer
        {
            get { return GetParamValue("IsLowerPayByOffer") == "1"; }
            set { SetParamValue("IsLowerPayByOffer", value ? "1" : "0"); }
        }

        /// <summary>
        /// Cards of different owners may pay one bill together. Stored as "1"/"0".
        /// </summary>
        public static bool IsUseDifferentOwnerCardPay
        {
            get { return GetParamValue("IsUseDifferentOwnerCardPay") == "1"; }
            set { SetParamValue("IsUseDifferentOwnerCardPay", value ? "1" : "0"); }
        }

        /// <summary>
        /// Named and unnamed cards may pay one bill together. Stored as "1"/"0".
        /// </summary>
        public static bool IsUseUnAndRigistCard
        {
            get { return GetParamValue("IsUseUnAndRigistCard") == "1"; }
            set { SetParamValue("IsUseUnAndRigistCard", value ? "1" : "0"); }
        }

        /// <summary>
        /// WeChat card mode: a named card stands for its owner's "WX" card. Stored as "1"/"0".
        /// </summary>
        public static bool IsUseWeiXinSendCardModel
        {
            get { return GetParamValue("IsUseWeiXinSendCardModel") == "1"; }
            set { SetParamValue("IsUseWeiXinSendCardModel", value ? "1" : "0"); }
        }

        /// <summary>
        /// The seconds a report query may run (the report functions); 50 when unset.
        /// </summary>
        public static int ReportCommandTimeout
        {
            get
            {
                int timeout;
                return int.TryParse(GetParamValue("ReportCommandTimeout"), out timeout) ? timeout : 50;
            }
            set { SetParamValue("ReportCommandTimeout", value.ToString()); }
        }

        /// <summary>
        /// A copy of the settings for a settings page to edit; UpdateMealEnvironmentSettings
        /// writes it back.
        /// </summary>
        public static CommonActionDataSet.Meal_EnvironmentSettingsDataTable GetMealEnvironmentSettings()
        {
            return new Meal_EnvironmentSettingsTableAdapter().GetData();
        }

        /// <summary>
        /// Writes the page's changed rows and reads the settings afresh.
        /// </summary>
        public static void UpdateMealEnvironmentSettings(CommonActionDataSet.Meal_EnvironmentSettingsDataTable table)
        {
            new Meal_EnvironmentSettingsTableAdapter().Update(table);
            Load();
        }

        private static decimal GetDecimalValue(string paramCode)
        {
            decimal value;
            return decimal.TryParse(GetParamValue(paramCode), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// An unset or unknown name reads as the enum's first member.
        /// </summary>
        private static T GetEnumValue<T>(string paramCode) where T : struct
        {
            T value;
            return Enum.TryParse(GetParamValue(paramCode), out value) ? value : default(T);
        }

        public static bool SubmitByMyself
        {
            get { return GetParamValue("SubmitByMyself") == bool.TrueString; }
            set { SetParamValue("SubmitByMyself", value.ToString()); }
        }

        public static bool ShowIsOwnDrinks
        {
            get { return GetParamValue("ShowIsOwnDrinks") == bool.TrueString; }
            set { SetParamValue("ShowIsOwnDrinks", value.ToString()); }
        }

        public static bool UseScoreExchangeFood
        {
            get { return GetParamValue("UseScoreExchangeFood") == bool.TrueString; }
            set { SetParamValue("UseScoreExchangeFood", value.ToString()); }
        }

        public static bool UseScoreCompensate
        {
            get { return GetParamValue("UseScoreCompensate") == bool.TrueString; }
            set { SetParamValue("UseScoreCompensate", value.ToString()); }
        }

        public static bool IsControlSuitProfitRate
        {
            get { return GetParamValue("IsControlSuitProfitRate") == bool.TrueString; }
            set { SetParamValue("IsControlSuitProfitRate", value.ToString()); }
        }

        public static bool IsControlTatolPrice
        {
            get { return GetParamValue("IsControlTatolPrice") == bool.TrueString; }
            set { SetParamValue("IsControlTatolPrice", value.ToString()); }
        }

        public static bool ControlDailyBusinessReport
        {
            get { return GetParamValue("ControlDailyBusinessReport") == bool.TrueString; }
            set { SetParamValue("ControlDailyBusinessReport", value.ToString()); }
        }

        public static bool IsUseFJ
        {
            get { return GetParamValue("IsUseFJ") == bool.TrueString; }
            set { SetParamValue("IsUseFJ", value.ToString()); }
        }

        public static bool IsUseFw
        {
            get { return GetParamValue("IsUseFw") == bool.TrueString; }
            set { SetParamValue("IsUseFw", value.ToString()); }
        }

        public static bool IsUseZD
        {
            get { return GetParamValue("IsUseZD") == bool.TrueString; }
            set { SetParamValue("IsUseZD", value.ToString()); }
        }

        public static bool IsChangeTableRemainConsume
        {
            get { return GetParamValue("IsChangeTableRemainConsume") == bool.TrueString; }
            set { SetParamValue("IsChangeTableRemainConsume", value.ToString()); }
        }

        public static bool IsUseSpiritInterFace
        {
            get { return GetParamValue("IsUseSpiritInterFace") == bool.TrueString; }
            set { SetParamValue("IsUseSpiritInterFace", value.ToString()); }
        }

        public static bool IsYipanTransCardNo
        {
            get { return GetParamValue("IsYipanTransCardNo") == bool.TrueString; }
            set { SetParamValue("IsYipanTransCardNo", value.ToString()); }
        }

        public static bool IsUseICCardEmpower
        {
            get { return GetParamValue("IsUseICCardEmpower") == bool.TrueString; }
            set { SetParamValue("IsUseICCardEmpower", value.ToString()); }
        }

        public static bool IsUseFingerPrintEmpower
        {
            get { return GetParamValue("IsUseFingerPrintEmpower") == bool.TrueString; }
            set { SetParamValue("IsUseFingerPrintEmpower", value.ToString()); }
        }

        public static int SerialNoReturnCount
        {
            get { int value; return int.TryParse(GetParamValue("SerialNoReturnCount"), out value) ? value : 0; }
            set { SetParamValue("SerialNoReturnCount", value.ToString()); }
        }

        public static int BillSerialNoConut
        {
            get { int value; return int.TryParse(GetParamValue("BillSerialNoConut"), out value) ? value : 0; }
            set { SetParamValue("BillSerialNoConut", value.ToString()); }
        }

        public static int ScoreCompensateRate
        {
            get { int value; return int.TryParse(GetParamValue("ScoreCompensateRate"), out value) ? value : 0; }
            set { SetParamValue("ScoreCompensateRate", value.ToString()); }
        }

        public static decimal SuitProfitRateLowerLimit
        {
            get { return GetDecimalValue("SuitProfitRateLowerLimit"); }
            set { SetParamValue("SuitProfitRateLowerLimit", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        public static decimal SuitProfitRateLimit
        {
            get { return GetDecimalValue("SuitProfitRateLimit"); }
            set { SetParamValue("SuitProfitRateLimit", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        public static decimal TotalPriceRange
        {
            get { return GetDecimalValue("TotalPriceRange"); }
            set { SetParamValue("TotalPriceRange", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        public static EnumSerialNoReturnType SerialNoReturnType
        {
            get { return GetEnumValue<EnumSerialNoReturnType>("SerialNoReturnType"); }
            set { SetParamValue("SerialNoReturnType", value.ToString()); }
        }

        public static EnumDateFormat DateFormat
        {
            get { return GetEnumValue<EnumDateFormat>("DateFormat"); }
            set { SetParamValue("DateFormat", value.ToString()); }
        }

        public static EnumMealOtherInterface MealInterface
        {
            get { return GetEnumValue<EnumMealOtherInterface>("MealInterface"); }
            set { SetParamValue("MealInterface", value.ToString()); }
        }

        public static EnumMealFinanceInterface MealFinanceInterface
        {
            get { return GetEnumValue<EnumMealFinanceInterface>("MealFinanceInterface"); }
            set { SetParamValue("MealFinanceInterface", value.ToString()); }
        }

        public static EnumMealOtherManufacturerInterface MealOtherManufacturer
        {
            get { return GetEnumValue<EnumMealOtherManufacturerInterface>("MealOtherManufacturer"); }
            set { SetParamValue("MealOtherManufacturer", value.ToString()); }
        }

        public static EnumOrderFoodControls OrderFoodControls
        {
            get { return GetEnumValue<EnumOrderFoodControls>("OrderFoodControls"); }
            set { SetParamValue("OrderFoodControls", value.ToString()); }
        }

        /// <summary>
        /// Fast-food mode: dishes are paid as they are ordered.
        /// </summary>
        public static bool IsFastFood
        {
            get { return GetParamValue("IsFastFood") == bool.TrueString; }
            set { SetParamValue("IsFastFood", value.ToString()); }
        }

        /// <summary>
        /// Unsubmitted dishes may not stay on a table that is closed (NewMealBusiness.SaveBill asks to delete them).
        /// </summary>
        public static bool IsSaveFoodsMustSubmit
        {
            get { return GetParamValue("IsSaveFoodsMustSubmit") == bool.TrueString; }
            set { SetParamValue("IsSaveFoodsMustSubmit", value.ToString()); }
        }

        /// <summary>
        /// The handheld terminal checks bills out as well as ordering.
        /// </summary>
        public static bool CheckOutByPDA
        {
            get { return GetParamValue("CheckOutByPDA") == bool.TrueString; }
            set { SetParamValue("CheckOutByPDA", value.ToString()); }
        }

        /// <summary>
        /// The menu of a cashier counter is only the dish types linked to it.
        /// </summary>
        public static bool IsCashierCounter4FoodTypes
        {
            get { return GetParamValue("IsCashierCounter4FoodTypes") == bool.TrueString; }
            set { SetParamValue("IsCashierCounter4FoodTypes", value.ToString()); }
        }

        /// <summary>
        /// A set meal's dishes multiply with the number of sets ordered, whatever their details say.
        /// </summary>
        public static bool IsAddFoodQtyBySuitQty
        {
            get { return GetParamValue("IsAddFoodQtyBySuitQty") == bool.TrueString; }
            set { SetParamValue("IsAddFoodQtyBySuitQty", value.ToString()); }
        }

        /// <summary>
        /// A set meal's dishes keep their own price and the set's saving is kept as SuitPriceDis.
        /// </summary>
        public static bool IsUseSuitDeal
        {
            get { return GetParamValue("IsUseSuitDeal") == bool.TrueString; }
            set { SetParamValue("IsUseSuitDeal", value.ToString()); }
        }

        /// <summary>
        /// Dishes ordered on a member card's bill may not exceed the card's balance (less CardCost).
        /// </summary>
        public static bool IsFoodDuesLimitCardMoney
        {
            get { return GetParamValue("IsFoodDuesLimitCardMoney") == bool.TrueString; }
            set { SetParamValue("IsFoodDuesLimitCardMoney", value.ToString()); }
        }

        /// <summary>
        /// Opening a table orders the dishes of Meal_OpenTableRequiredFoods.
        /// </summary>
        public static bool IsOpenTableRequiredFoods
        {
            get { return GetParamValue("IsOpenTableRequiredFoods") == bool.TrueString; }
            set { SetParamValue("IsOpenTableRequiredFoods", value.ToString()); }
        }

        /// <summary>
        /// On the handheld terminal a set meal's quantity is taken from its zero-priced dish.
        /// </summary>
        public static bool IsPdaSuitQuantity
        {
            get { return GetParamValue("IsPdaSuitQuantity") == bool.TrueString; }
            set { SetParamValue("IsPdaSuitQuantity", value.ToString()); }
        }

        /// <summary>
        /// Kitchen slips print a set meal's dishes under their own names (no "(套)" mark).
        /// </summary>
        public static bool PrintSuitNameForBills
        {
            get { return GetParamValue("PrintSuitNameForBills") == bool.TrueString; }
            set { SetParamValue("PrintSuitNameForBills", value.ToString()); }
        }

        /// <summary>
        /// A table's chat-app order paid in full closes its bill.
        /// </summary>
        public static bool GoodEsayOrderTSAutoCloseBill
        {
            get { return GetParamValue("GoodEsayOrderTSAutoCloseBill") == bool.TrueString; }
            set { SetParamValue("GoodEsayOrderTSAutoCloseBill", value.ToString()); }
        }

        /// <summary>
        /// The table (its Id) that takeaway-platform orders are booked on.
        /// </summary>
        public static string TakeAwayDiningTableId
        {
            get { return GetParamValue("TakeAwayDiningTableId"); }
            set { SetParamValue("TakeAwayDiningTableId", value); }
        }

        /// <summary>
        /// The dish (its Id) a platform order's unknown dish is booked as.
        /// </summary>
        public static string TakeAwayTmpFoodId
        {
            get { return GetParamValue("TakeAwayTmpFoodId"); }
            set { SetParamValue("TakeAwayTmpFoodId", value); }
        }

        /// <summary>
        /// The dishes (their Ids) a platform order's packing and delivery fees are booked as.
        /// </summary>
        public static string Pack4FoodId
        {
            get { return GetParamValue("Pack4FoodId"); }
            set { SetParamValue("Pack4FoodId", value); }
        }


        public static string Delivery4FoodId
        {
            get { return GetParamValue("Delivery4FoodId"); }
            set { SetParamValue("Delivery4FoodId", value); }
        }

        /// <summary>
        /// The customer code of this installation (a forced table unlock skips the network check for "MJFD").
        /// </summary>
        public static string SpecialCustomer
        {
            get { return GetParamValue("SpecialCustomer"); }
            set { SetParamValue("SpecialCustomer", value); }
        }

        /// <summary>
        /// The part of a member card's balance that dishes may not use (IsFoodDuesLimitCardMoney).
        /// </summary>
        public static decimal CardCost
        {
            get { return GetDecimalValue("CardCost"); }
            set { SetParamValue("CardCost", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// The first and last day of the business date's month (the period of monthly limits).
        /// </summary>
        public static DateTime StartMonth
        {
            get { return new DateTime(BusinessDate.Year, BusinessDate.Month, 1); }
        }

        public static DateTime EndMonth
        {
            get { return StartMonth.AddMonths(1).AddDays(-1); }
        }

        private static bool isCashierCounterFound;

        private static AreasManageDataSet.CashierCountersRow cashierCounter;

        /// <summary>
        /// The cashier counter this computer is (found by its IP addresses); null when none is.
        /// </summary>
        public static AreasManageDataSet.CashierCountersRow atCashierCounter
        {
            get
            {
                if (!isCashierCounterFound)
                {
                    System.Collections.Generic.List<string> addresses = new System.Collections.Generic.List<string>();
                    foreach (System.Net.IPAddress address in Obneza.Common.HsHotelEnvironment.ClientMachine.AddressList)
                    {
                        addresses.Add(address.ToString());
                    }
                    cashierCounter = new CashierCounter().GetCashierCounter(addresses.ToArray());
                    isCashierCounterFound = true;
                }
                return cashierCounter;
            }
            set
            {
                cashierCounter = value;
                isCashierCounterFound = true;
            }
        }

        /// <summary>
        /// The business date and period a moment falls in.
        /// </summary>
        public static void GetADatetimeBusinessDateAndHours(DateTime moment, out DateTime businessDate, out MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour)
        {
            businessDate = moment;
            new BusinessHours().GetBusinessDateAndHours(ref businessDate, out businessHour);
        }
    }
}
