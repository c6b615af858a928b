using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    // NewCheckOut (NewCheckOut.cs ... NewCheckOut.12.cs) is brought into the build by another part
    // of the work. Until it is, this is the one member of it that MealPrint.SetPartPayList reads, so
    // that MealPrint, and Dining with it, build. Delete this file when NewCheckOut.cs is built.
    public partial class NewCheckOut
    {
        public NewMealBusinessDataSet.PayedListDataTable PayedListDT { get; set; }
    }
}
