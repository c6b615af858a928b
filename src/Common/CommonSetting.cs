namespace Obneza.Common
{
    /// <summary>
    /// Settings shared by the modules, kept with the restaurant's (Meal_EnvironmentSettings).
    /// </summary>
    public class CommonSetting
    {
        /// <summary>
        /// Whether the stock module keeps the goods (the setting WithStock).
        /// </summary>
        public bool WithStock
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("WithStock") == bool.TrueString; }
            set { Obneza.Meal.MealEnvironment.SetParamValue("WithStock", value.ToString()); }
        }
    }
}
