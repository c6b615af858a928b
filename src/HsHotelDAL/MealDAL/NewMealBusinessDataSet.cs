using System;

namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class NewMealBusinessDataSet
    {
        public partial class FoodsRow
        {
            /// <summary>
            /// The dish's other sizes and their prices (FoodMultiSpecification), set when the
            /// menu is loaded; null when the dish has none.
            /// </summary>
            public FoodMultiSpecificationDataTable MultiSpeci { get; set; }

            /// <summary>
            /// The cooking methods offered for the dish (ProductionMethods4Food), set when the
            /// menu is loaded; null when the dish has none.
            /// </summary>
            public FoodDataSet.ProductionMethodsDataTable ProductionMethods { get; set; }
        }

        public partial class FoodsDataTable
        {
            /// <summary>
            /// The dish with this number, or null.
            /// </summary>
            public FoodsRow FindByFoodNo(string foodNo)
            {
                foreach (FoodsRow row in this)
                {
                    if (row.No == foodNo)
                    {
                        return row;
                    }
                }
                return null;
            }
        }

        public partial class FoodMultiSpecificationDataTable
        {
            /// <summary>
            /// The size of the dish with this size number, or null.
            /// </summary>
            public FoodMultiSpecificationRow FindByFoodIdAndSptNo(Guid foodId, string specificationNo)
            {
                foreach (FoodMultiSpecificationRow row in this)
                {
                    if (row.FoodId == foodId && row.SpecificationNo == specificationNo)
                    {
                        return row;
                    }
                }
                return null;
            }
        }

        public partial class Meal_OrderFoodProductionMethodsDataTable
        {
            /// <summary>
            /// Adds a copy of the row (from any table of this kind) as a new row of this table:
            /// every value but the Id, which this table numbers itself.
            /// </summary>
            public Meal_OrderFoodProductionMethodsRow ImportARow(Meal_OrderFoodProductionMethodsRow row)
            {
                Meal_OrderFoodProductionMethodsRow copy = NewMeal_OrderFoodProductionMethodsRow();
                foreach (System.Data.DataColumn column in Columns)
                {
                    if (column != IdColumn && row.Table.Columns.Contains(column.ColumnName))
                    {
                        copy[column] = row[column.ColumnName];
                    }
                }
                AddMeal_OrderFoodProductionMethodsRow(copy);
                return copy;
            }

            /// <summary>
            /// The method (taste, food to avoid) of that name, or null.
            /// </summary>
            public Meal_OrderFoodProductionMethodsRow FindByProductionName(string productionMethodName)
            {
                foreach (Meal_OrderFoodProductionMethodsRow row in this)
                {
                    if (row.RowState != System.Data.DataRowState.Deleted && row.ProductionMethodName == productionMethodName)
                    {
                        return row;
                    }
                }
                return null;
            }
        }
    }
}
