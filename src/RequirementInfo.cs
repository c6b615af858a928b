/*
 * Plain data holder for one requirement's number, name, spell and type, set together by the
 * constructor and freely writable afterwards.
 */
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class RequirementInfo
    {
        /// <summary>
        /// Arguments are stored as given, including null.
        /// </summary>
        public RequirementInfo(string requirementNo, string requirementName, string requirementSpell, string requirementType)
        {
            RequirementNo = requirementNo;
            RequirementName = requirementName;
            RequirementSpell = requirementSpell;
            RequirementType = requirementType;

        }

        public string RequirementNo { get; set; }

        public string RequirementName { get; set; }

        public string RequirementSpell { get; set; }

        public string RequirementType { get; set; }
    }
}
