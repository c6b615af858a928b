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
        private static string GetParamValue(string paramCode)
        {
            if (settings == null)
            {
                Load();
            }
            CommonActionDataSet.Meal_EnvironmentSettingsRow row = settings.FindByParamCode(paramCode);
            return row == null || row.IsParamValueNull() ? string.Empty : row.ParamValue;
        }

        private static void SetParamValue(string paramCode, string paramValue)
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
    }
}
