using Obneza.HsHotelDAL;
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
    }
}
