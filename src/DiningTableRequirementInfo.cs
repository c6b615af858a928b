using System.Collections.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// A table's requirements as the kitchen reads them (MealBusiness.QueryDiningRequirement): the
    /// serving mode (EnumServingFoodsSetting), the comment, and the tastes and avoided foods.
    /// </summary>
    public class DiningTableRequirementInfo
    {
        public DiningTableRequirementInfo(int servingSetting, string comment, List<RequirementInfo> requirementList)
        {
            ServingSetting = servingSetting;
            Comment = comment;
            RequirementList = requirementList;
        }

        public int ServingSetting { get; set; }

        public string Comment { get; set; }

        public List<RequirementInfo> RequirementList { get; set; }
    }
}
