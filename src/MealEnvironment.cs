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

        /// <summary>
        /// The days whose settled bills stay in the current tables after their day: the day-end
        /// close moves those of BusinessDate − MealRemainDays − 1 and before (the setting
        /// MealRemainDays; 0 when unset).
        /// </summary>
        public static int MealRemainDays
        {
            get { int days; return int.TryParse(GetParamValue("MealRemainDays"), out days) ? days : 0; }
            set { SetParamValue("MealRemainDays", value.ToString()); }
        }

        private static DateTime? runTime;

        /// <summary>
        /// When this station's day-end close first looked (server time): it waits five minutes
        /// after it before it closes a day (AutomaticCarryOver.CheckCanCarryOver).
        /// </summary>
        public static DateTime RunTime
        {
            get
            {
                if (runTime == null)
                {
                    runTime = Obneza.Common.HsHotelEnvironment.GetServerDatetime();
                }
                return runTime.Value;
            }
            set { runTime = value; }
        }

        /// <summary>
        /// Whether the day-end close may run: -1 when no business period is set (no business date
        /// can be told), 1 while a bill of a day to close (GetMinBusinessDate to businessDate −
        /// MealRemainDays − 1) is not settled, else 0.
        /// </summary>
        public static int CheckCanDayMove(DateTime businessDate)
        {
            if (new BusinessHours().GetBusinessHours(true).Count == 0)
            {
                return -1;
            }
            return new DayMoveTableAdapter().GetOpenBillsCount(GetMinBusinessDate(businessDate), businessDate.Date.AddDays(-MealRemainDays - 1)) > 0 ? 1 : 0;
        }

        /// <summary>
        /// The first business date not closed yet.
        /// </summary>
        public static DateTime GetMinBusinessDate(DateTime businessDate)
        {
            return new DayMoveTableAdapter().GetMinBusinessDate(businessDate);
        }

        private static System.Collections.Generic.Dictionary<string, string[]> dayMoveTables;

        /// <summary>
        /// Readies the history tables Meal_History_X for the close (each gets the columns of its
        /// current table Meal_X that it lacks) and keeps the list of the tables to move.
        /// </summary>
        public static void PrestrainDayMoveData()
        {
            dayMoveTables = new DayMoveTableAdapter().PrepareHistoryTables();
        }

        /// <summary>
        /// Closes the business date: its settled bills, with their table sessions, ordered dishes
        /// and payments, move to the history tables where they exist, and the next day becomes
        /// the first one not closed.
        /// </summary>
        public static void DayMove(DateTime businessDate)
        {
            if (dayMoveTables == null)
            {
                PrestrainDayMoveData();
            }
            new DayMoveTableAdapter().DayMove(businessDate, dayMoveTables);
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

        /// <summary>
        /// The payment method (PaymentMethods.Id) that charges the room-charge interface (挂账).
        /// </summary>
        public static int SpiritPaymentMethodId
        {
            get { int id; return int.TryParse(GetParamValue("SpiritPaymentMethodId"), out id) ? id : 0; }
            set { SetParamValue("SpiritPaymentMethodId", value.ToString()); }
        }

        /// <summary>
        /// An operator without a permission asks for an authorisation card rather than an approver.
        /// </summary>
        public static bool IsUseCard4Empower
        {
            get { return GetParamValue("IsUseCard4Empower") == bool.TrueString; }
            set { SetParamValue("IsUseCard4Empower", value.ToString()); }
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

        // The checkout's settings (NewCheckOut, GrReport4CheckOut, JKCloudClass).

        /// <summary>
        /// A bill may be settled with dishes not yet submitted to the kitchen; they are submitted at checkout (TabPageMealSettings).
        /// </summary>
        public static bool IsEnableCheckoutHavingUnsubmittedFoods
        {
            get { return GetParamValue("IsEnableCheckoutHavingUnsubmittedFoods") == bool.TrueString; }
            set { SetParamValue("IsEnableCheckoutHavingUnsubmittedFoods", value.ToString()); }
        }

        /// <summary>
        /// The checkout screen keeps a held bill's payments and discounts (TabPageMealSettings).
        /// </summary>
        public static bool IsHoldCheckoutSettings
        {
            get { return GetParamValue("IsHoldCheckoutSettings") == bool.TrueString; }
            set { SetParamValue("IsHoldCheckoutSettings", value.ToString()); }
        }

        /// <summary>
        /// A settled table is free at once; otherwise it waits to be cleared (TabPageMealSettings).
        /// </summary>
        public static bool IsClearupTableAfterCheckout
        {
            get { return GetParamValue("IsClearupTableAfterCheckout") == bool.TrueString; }
            set { SetParamValue("IsClearupTableAfterCheckout", value.ToString()); }
        }

        /// <summary>
        /// Fast-food mode: no submit rule at checkout, and a settled table is always free.
        /// </summary>
        public static bool IsFastFood
        {
            get { return GetParamValue("IsFastFood") == bool.TrueString; }
            set { SetParamValue("IsFastFood", value.ToString()); }
        }

        /// <summary>
        /// Every dish must be submitted before the bill is opened for checkout.
        /// </summary>
        public static bool IsSaveFoodsMustSubmit
        {
            get { return GetParamValue("IsSaveFoodsMustSubmit") == bool.TrueString; }
            set { SetParamValue("IsSaveFoodsMustSubmit", value.ToString()); }
        }

        /// <summary>
        /// Dishes sold by weight must have their weight entered before checkout.
        /// </summary>
        public static bool IsPayCheckWeigh
        {
            get { return GetParamValue("IsPayCheckWeigh") == bool.TrueString; }
            set { SetParamValue("IsPayCheckWeigh", value.ToString()); }
        }

        /// <summary>
        /// A member card pays at most its balance at the centre less the card cost.
        /// </summary>
        public static bool IsFoodDuesLimitCardMoney
        {
            get { return GetParamValue("IsFoodDuesLimitCardMoney") == bool.TrueString; }
            set { SetParamValue("IsFoodDuesLimitCardMoney", value.ToString()); }
        }

        /// <summary>
        /// Handheld terminals may not settle bills.
        /// </summary>
        public static bool IsPdaUnCheckOut
        {
            get { return GetParamValue("IsPdaUnCheckOut") == bool.TrueString; }
            set { SetParamValue("IsPdaUnCheckOut", value.ToString()); }
        }

        /// <summary>
        /// The DingYun ticket interface is in use.
        /// </summary>
        public static bool IsUseDingYunInterfase
        {
            get { return GetParamValue("IsUseDingYunInterfase") == bool.TrueString; }
            set { SetParamValue("IsUseDingYunInterfase", value.ToString()); }
        }

        /// <summary>
        /// The member service (微生活) is in use at checkout.
        /// </summary>
        public static bool IsUseWshInterface
        {
            get { return GetParamValue("IsUseWshInterface") == bool.TrueString; }
            set { SetParamValue("IsUseWshInterface", value.ToString()); }
        }

        /// <summary>
        /// The waiter app (锦康) is in use.
        /// </summary>
        public static bool IsUseJKCloud
        {
            get { return GetParamValue("IsUseJKCloud") == bool.TrueString; }
            set { SetParamValue("IsUseJKCloud", value.ToString()); }
        }

        /// <summary>
        /// Set meals are split into their dishes for the bill's figures.
        /// </summary>
        public static bool IsUseSuitDeal
        {
            get { return GetParamValue("IsUseSuitDeal") == bool.TrueString; }
            set { SetParamValue("IsUseSuitDeal", value.ToString()); }
        }

        /// <summary>
        /// Mobile orders are paid before they reach the table; their payments come with the bill.
        /// </summary>
        public static bool MKOrderAfterPayment
        {
            get { return GetParamValue("MKOrderAfterPayment") == bool.TrueString; }
            set { SetParamValue("MKOrderAfterPayment", value.ToString()); }
        }

        /// <summary>
        /// The checkout bill marks discounted dishes with 折.
        /// </summary>
        public static bool MarkDiscountFoodForPayBill
        {
            get { return GetParamValue("MarkDiscountFoodForPayBill") == bool.TrueString; }
            set { SetParamValue("MarkDiscountFoodForPayBill", value.ToString()); }
        }

        /// <summary>
        /// The checkout bill shows the member price of each dish.
        /// </summary>
        public static bool PayBillDisplayClubPrice
        {
            get { return GetParamValue("PayBillDisplayClubPrice") == bool.TrueString; }
            set { SetParamValue("PayBillDisplayClubPrice", value.ToString()); }
        }

        /// <summary>
        /// Bills print a set meal's name before its dishes.
        /// </summary>
        public static bool PrintSuitNameForBills
        {
            get { return GetParamValue("PrintSuitNameForBills") == bool.TrueString; }
            set { SetParamValue("PrintSuitNameForBills", value.ToString()); }
        }

        /// <summary>
        /// Bills sum the dishes by their parent dish type.
        /// </summary>
        public static bool PrinterDisPlayParentFoodType
        {
            get { return GetParamValue("PrinterDisPlayParentFoodType") == bool.TrueString; }
            set { SetParamValue("PrinterDisPlayParentFoodType", value.ToString()); }
        }

        /// <summary>
        /// Bills show a set meal's dishes at their share of the set price.
        /// </summary>
        public static bool IsBillDisplaySuitFoodAllotPrice
        {
            get { return GetParamValue("IsBillDisplaySuitFoodAllotPrice") == bool.TrueString; }
            set { SetParamValue("IsBillDisplaySuitFoodAllotPrice", value.ToString()); }
        }

        /// <summary>
        /// Which price the checkout bill shows as member price: "无", "单价2" to "单价5".
        /// </summary>
        public static string PayBillDisplayWhichOneClubPrice
        {
            get { return GetParamValue("PayBillDisplayWhichOneClubPrice"); }
            set { SetParamValue("PayBillDisplayWhichOneClubPrice", value); }
        }

        /// <summary>
        /// The welcome line of the checkout bill.
        /// </summary>
        public static string PayBillDisplayWelcomeSign
        {
            get { return GetParamValue("PayBillDisplayWelcomeSign"); }
            set { SetParamValue("PayBillDisplayWelcomeSign", value); }
        }

        /// <summary>
        /// The welcome line of the pre-checkout bill.
        /// </summary>
        public static string PrintBillDisplayWelcomeSign
        {
            get { return GetParamValue("PrintBillDisplayWelcomeSign"); }
            set { SetParamValue("PrintBillDisplayWelcomeSign", value); }
        }

        /// <summary>
        /// The software vendor line of the checkout bill.
        /// </summary>
        public static string PayBillDisplaySoftwareVendors
        {
            get { return GetParamValue("PayBillDisplaySoftwareVendors"); }
            set { SetParamValue("PayBillDisplaySoftwareVendors", value); }
        }

        /// <summary>
        /// A customer code that turns on its own behaviour ("MJFD").
        /// </summary>
        public static string SpecialCustomer
        {
            get { return GetParamValue("SpecialCustomer"); }
            set { SetParamValue("SpecialCustomer", value); }
        }

        /// <summary>
        /// What a member card costs, kept back from its balance when it pays (IsFoodDuesLimitCardMoney).
        /// </summary>
        public static decimal CardCost
        {
            get { decimal value; return decimal.TryParse(GetParamValue("CardCost"), out value) ? value : 0; }
            set { SetParamValue("CardCost", value.ToString()); }
        }

        public static EnumOddmentSetting OddmentSetting
        {
            get { return GetEnumValue<EnumOddmentSetting>("OddmentSetting"); }
            set { SetParamValue("OddmentSetting", value.ToString()); }
        }

        /// <summary>
        /// The last business date handed to the finance system (yyyy-MM-dd); empty when none is.
        /// </summary>
        public static string BusinessDateLock
        {
            get { return GetParamValue("BusinessDateLock"); }
            set { SetParamValue("BusinessDateLock", value); }
        }

        /// <summary>
        /// The date's data are in the finance system (on or before BusinessDateLock) and may not change.
        /// </summary>
        public static bool IsBusinessDateLock(DateTime date)
        {
            DateTime locked;
            return DateTime.TryParse(BusinessDateLock, out locked) && date.Date <= locked.Date;
        }

        /// <summary>
        /// The first day of the business date's month.
        /// </summary>
        public static DateTime StartMonth
        {
            get { return new DateTime(BusinessDate.Year, BusinessDate.Month, 1); }
        }

        /// <summary>
        /// The last day of the business date's month.
        /// </summary>
        public static DateTime EndMonth
        {
            get { return StartMonth.AddMonths(1).AddDays(-1); }
        }

        private static AreasManageDataSet.CashierCountersRow cashierCounter;

        /// <summary>
        /// The cashier counter this computer is: by default the one of its addresses, else the
        /// counter of the loopback address.
        /// </summary>
        public static AreasManageDataSet.CashierCountersRow atCashierCounter
        {
            get
            {
                if (cashierCounter == null)
                {
                    System.Collections.Generic.List<string> addresses = new System.Collections.Generic.List<string>();
                    foreach (System.Net.IPAddress address in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
                    {
                        addresses.Add(address.ToString());
                    }
                    addresses.Add(System.Net.IPAddress.Loopback.ToString());
                    cashierCounter = new CashierCounter().GetCashierCounter(addresses.ToArray());
                }
                return cashierCounter;
            }
            set { cashierCounter = value; }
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

        private static bool isCashierCounterFound;

        /// <summary>
        /// The business date and period a moment falls in.
        /// </summary>
        public static void GetADatetimeBusinessDateAndHours(DateTime moment, out DateTime businessDate, out MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour)
        {
            businessDate = moment;
            new BusinessHours().GetBusinessDateAndHours(ref businessDate, out businessHour);
        }

        /// <summary>
        /// The kitchen (a kitchen department, FoodTypes.DepartmentId) whose dishes this kitchen
        /// station marks done; set by the kitchen host.
        /// </summary>
        public static Guid atKitchenSite { get; set; }

        private static Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow currentOperator;

        /// <summary>
        /// The operator of the handheld terminal's current call (the host sets it); the logged-in
        /// operator otherwise.
        /// </summary>
        public static Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow CurrentOperator
        {
            get { return currentOperator ?? Obneza.Common.HsHotelEnvironment.CurrentOperator; }
            set { currentOperator = value; }
        }

        /// <summary>
        /// The promotion dishes of each bill (or table session) read so far, by its id.
        /// </summary>
        public static System.Collections.Generic.Dictionary<Guid, MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable> diningPromotionFoods
            = new System.Collections.Generic.Dictionary<Guid, MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable>();

        /// <summary>
        /// Promotion dishes (特价菜) are priced at their promotion prices.
        /// </summary>
        public static bool IsPromotionFoodsActive
        {
            get { return GetParamValue("IsPromotionFoodsActive") == bool.TrueString; }
            set { SetParamValue("IsPromotionFoodsActive", value.ToString()); }
        }

        /// <summary>
        /// The bill is printed at checkout (the basic settings page's PrintBillWhenCheckout).
        /// </summary>
        public static bool IsPrintBillWhenCheckout
        {
            get { return GetParamValue("PrintBillWhenCheckout") == bool.TrueString; }
            set { SetParamValue("PrintBillWhenCheckout", value.ToString()); }
        }

        /// <summary>
        /// Marking a dish done in the kitchen prints its pass slip (传菜单).
        /// </summary>
        public static bool IsPrint4TransBill
        {
            get { return GetParamValue("IsPrint4TransBill") == bool.TrueString; }
            set { SetParamValue("IsPrint4TransBill", value.ToString()); }
        }

        /// <summary>
        /// The pass slip's layout: "58", "label" or the 80 mm one (any other value).
        /// </summary>
        public static string TransBillStyle
        {
            get { return GetParamValue("TransBillStyle"); }
            set { SetParamValue("TransBillStyle", value); }
        }
    }
}
