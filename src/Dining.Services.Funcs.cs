/*
 * Recomputes how a set meal's price difference is spread over its dishes for the order held in
 * mSuitCaptainsRow, and marks dishes bought by score exchange. For each matching order,
 * SetSuitClubPrice decides whether to clear the club price difference, apply a promotion price
 * from the MealEnvironment.diningPromotionFoods cache, or apply a club card price from
 * mealBusiness. It then passes the suit-level difference times quantity to
 * SetSuitFoodsPricePromotionDis or SetSuitFoodsClubPrice, which split it over the dish rows in
 * proportion to their Price and write the per-unit shares back. Suit-level differences are stored
 * through mealBusiness update calls, while dish-row changes stay in the in-memory OrderFoods
 * tables. SetFoodExchange only adjusts flags, Discount and ClubPriceDis on dish rows in memory.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;
using System.Windows.Forms;
using Obneza.HsHotelDAL.CRMDAL;
using System.Data;
using Newtonsoft.Json;

//餐厅系统业务类
namespace Obneza.Meal
{
    #region Dining
    /// <summary>
    ///点餐服务业务类
    /// </summary>
    public partial class Dining
    {
        /// <summary>
        /// 按会计价设置套餐金额
        /// </summary>
        public void SetSuitClubPrice()
        {
            // foodsPriceTable starts empty and is replaced only in the club price branch; the
            // non-club branch below never reads it.
            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.ClubPriceFoodsDataTable foodsPriceTable = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.ClubPriceFoodsDataTable();
            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow captainsOrder4Suit;

            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrdersRow;

            // Club card pricing applies only when the environment enables it and a club card is
            // attached; otherwise the else branch clears any club difference left on the suit and
            // only refreshes the promotion difference.
            if (MealEnvironment.IsUseClubPrice && V_ClubCardsRow != null)
            {
                //会计商品价格明细
                foodsPriceTable = mealBusiness.QueryClubPriceSuits(V_ClubCardsRow.ClubCardTypeId);

                // With no club prices for this card type, the method returns before touching any
                // order, so no suit, promotional ones included, is recalculated on this path.
                if (foodsPriceTable.Rows.Count == 0)
                {
                    return;
                }
                // Only the row whose CaptainsOrderId equals mSuitCaptainsRow.Id is processed; if
                // mSuitCaptainsRow is null the loop changes nothing.
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow tmpCaptainsOrdersRow in meal_CaptainsOrdersDataTable)
                {
                    captainsOrdersRow = (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow)tmpCaptainsOrdersRow;

                    if (mSuitCaptainsRow != null && captainsOrdersRow.CaptainsOrderId == mSuitCaptainsRow.Id)
                    {
                        captainsOrder4Suit = captainsOrdersRow.CaptainsOrders4Suit;

                        // The branches are tried in order: score exchange first, then zero price
                        // or missing SuitId, then promotion, and only then the club price, so a
                        // promotional suit never receives a club price difference on this path.
                        if (captainsOrder4Suit.IsScoreExchange)
                        {
                            if (captainsOrder4Suit.ClubPriceDis != 0)
                            {
                                // The reset happens only when a non-zero difference exists, so
                                // repeated calls make no further database writes for an already
                                // cleared suit.
                                captainsOrder4Suit.ClubPriceDis = 0;

                                //处理下面的菜品
                                Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsDataTable = captainsOrdersRow.OrderFoods;

                                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in orderFoodsDataTable)
                                {
                                    if (orderFoodsRow.ClubPriceDis != 0)
                                    {
                                        //套餐问题-会计价套餐
                                        orderFoodsRow.ClubPriceDis = 0;
                                        // With ClubPriceDis now 0 the subtraction drops out and
                                        // the charge becomes Dues4Food times the Discount percent,
                                        // e.g. Dues4Food 88 and Discount 90 give 79.2.
                                        orderFoodsRow.Charge4Food = Math.Round((orderFoodsRow.Dues4Food - orderFoodsRow.ClubPriceDis * orderFoodsRow.Quantity) * orderFoodsRow.Discount / 100, 2);
                                    }
                                }

                                // The suit row already holds the zero in memory; this call stores
                                // it for the suit's Id.
                                mealBusiness.UpdateCaptainsOrders4SuitsClubPriceDis(captainsOrdersRow.CaptainsOrders4Suit.Id, 0);
                            }
                        }
                        else if (captainsOrder4Suit.Price4Suit == 0 || captainsOrder4Suit.IsSuitIdNull())
                        {
                            // A suit with no price or no SuitId has nothing to match against the
                            // club price table, so it gets the same clearing as the score exchange
                            // branch.
                            if (captainsOrder4Suit.ClubPriceDis != 0)
                            {
                                captainsOrder4Suit.ClubPriceDis = 0;

                                //处理下面的菜品
                                Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsDataTable = captainsOrdersRow.OrderFoods;

                                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in orderFoodsDataTable)
                                {
                                    if (orderFoodsRow.ClubPriceDis != 0)
                                    {
                                        //套餐问题-会计价套餐
                                        orderFoodsRow.ClubPriceDis = 0;
                                        orderFoodsRow.Charge4Food = Math.Round((orderFoodsRow.Dues4Food - orderFoodsRow.ClubPriceDis * orderFoodsRow.Quantity) * orderFoodsRow.Discount / 100, 2);
                                    }
                                }

                                mealBusiness.UpdateCaptainsOrders4SuitsClubPriceDis(captainsOrdersRow.CaptainsOrders4Suit.Id, 0);
                            }
                        }
                        else if (captainsOrder4Suit.IsPromotion) //处理优惠套餐
                        {
                            #region 处理优惠套餐

                            // Promotion foods are cached per key in
                            // MealEnvironment.diningPromotionFoods; when this order belongs to
                            // another arranged table, its list is loaded once by that table's
                            // ArrangeDatetime and stored under the fetched table's Id.
                            if (ArrangedTable.Id != captainsOrdersRow.ArrangedTableId)
                            {
                                if (!MealEnvironment.diningPromotionFoods.ContainsKey(captainsOrdersRow.ArrangedTableId))
                                {
                                    // If the arranged table is not found, nothing is cached and
                                    // the ContainsKey test below decides whether the suit is
                                    // processed.
                                    Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTableRow = mealBusiness.GetAMealArrangedTable(captainsOrdersRow.ArrangedTableId);

                                    if (arrangedTableRow != null)
                                    {
                                        MealEnvironment.diningPromotionFoods.Add(arrangedTableRow.Id, mealBusiness.GetPromotionFoods(arrangedTableRow.ArrangeDatetime));
                                    }
                                }
                            }

                            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable promotionFoodsDataTable;

                            // The current table's list is looked up under ArrangedTable.BillId,
                            // while other tables' lists sit under their ArrangedTableId, so both
                            // keys are checked before one is chosen.
                            if ((MealEnvironment.diningPromotionFoods.ContainsKey(ArrangedTable.BillId)) || (MealEnvironment.diningPromotionFoods.ContainsKey(captainsOrdersRow.ArrangedTableId)))
                            {
                                DataRow[] foundRows;

                                // The key follows the same choice: the order's own table id when
                                // it is another table, the current BillId otherwise.
                                if (ArrangedTable.Id != captainsOrdersRow.ArrangedTableId)  //同一天
                                {
                                    MealEnvironment.diningPromotionFoods.TryGetValue(captainsOrdersRow.ArrangedTableId, out promotionFoodsDataTable);

                                    // The filter matches the suit's SuitId against FoodId in the
                                    // promotion list; only the first match is used.
                                    foundRows = promotionFoodsDataTable.Select("FoodId='" + captainsOrder4Suit.SuitId + "'");
                                }
                                else
                                {
                                    MealEnvironment.diningPromotionFoods.TryGetValue(ArrangedTable.BillId, out promotionFoodsDataTable);

                                    foundRows = promotionFoodsDataTable.Select("FoodId='" + captainsOrder4Suit.SuitId + "'");
                                }

       
                                if (foundRows.Length > 0)
                                {
                                    Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow promotionFoodRow = ((Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow)(foundRows[0]));

                                    // mClubPriceType picks the price column: 1 to 4 map to Price2
                                    // to Price5, any other value to Price. For a suit priced 100,
                                    // type 2 and Price3 of 80, PricePromotionDis becomes 20.
                                    if (mClubPriceType == 1)
                                    {
                                        captainsOrder4Suit.PricePromotionDis = captainsOrder4Suit.Price4Suit - promotionFoodRow.Price2;
                                    }
                                    else if (mClubPriceType == 2)
                                    {
                                        captainsOrder4Suit.PricePromotionDis = captainsOrder4Suit.Price4Suit - promotionFoodRow.Price3;
                                    }
                                    else if (mClubPriceType == 3)
                                    {
                                        captainsOrder4Suit.PricePromotionDis = captainsOrder4Suit.Price4Suit - promotionFoodRow.Price4;
                                    }
                                    else if (mClubPriceType == 4)
                                    {
                                        captainsOrder4Suit.PricePromotionDis = captainsOrder4Suit.Price4Suit - promotionFoodRow.Price5;
                                    }
                                    else
                                    {
                                        captainsOrder4Suit.PricePromotionDis = captainsOrder4Suit.Price4Suit - promotionFoodRow.Price;
                                    }

                                    // The promotion id travels with the difference so the dish
                                    // rows and the stored suit row record which promotion set it.
                                    captainsOrder4Suit.PricePromotionId = promotionFoodRow.PromotionId;

                                    Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsDataTable = captainsOrdersRow.OrderFoods;

                                    // The per-unit difference is multiplied by the suit quantity,
                                    // so two suits with a difference of 20 spread 40 over the
                                    // dishes; the return value is not used.
                                    SetSuitFoodsPricePromotionDis(captainsOrder4Suit.PricePromotionDis * captainsOrder4Suit.Quantity, ref orderFoodsDataTable, captainsOrder4Suit.PricePromotionId);

                                    // Stores both the difference and the promotion id for this
                                    // suit row.
                                    mealBusiness.UpdateCaptainsOrders4SuitsPricePromotionDis(captainsOrder4Suit.Id, captainsOrder4Suit.PricePromotionDis, captainsOrder4Suit.PricePromotionId);
                                }
                            }

                            #endregion
                        }
                        else
                        {
                            // Only the first club price row whose foodid matches the SuitId is
                            // used; with none, the suit keeps its current ClubPriceDis.
                            DataRow[] rows = foodsPriceTable.Select("foodid = '" + captainsOrder4Suit.SuitId.ToString() + "'");

                            if (rows.Length >= 1)
                            {
                                Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.ClubPriceFoodsRow row = rows[0] as Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.ClubPriceFoodsRow;

                                // ClubPriceDis is how far the club price lies below the suit
                                // price, e.g. a 128 suit with a club price of 108 gives 20; it
                                // turns negative if the club price is higher.
                                captainsOrder4Suit.ClubPriceDis = captainsOrder4Suit.Price4Suit - row.Price;

                                Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsDataTable = captainsOrdersRow.OrderFoods;

                                // The dishes receive the total difference for all ordered suits,
                                // per-unit difference times suit quantity.
                                SetSuitFoodsClubPrice(captainsOrder4Suit.ClubPriceDis * captainsOrder4Suit.Quantity, ref orderFoodsDataTable);

                                mealBusiness.UpdateCaptainsOrders4SuitsClubPriceDis(captainsOrdersRow.CaptainsOrders4Suit.Id, captainsOrder4Suit.ClubPriceDis);
                            }
                        }
                    }
                }
            }
            else
            {
                // Without club pricing, only the promotion difference is refreshed and any club
                // difference is cleared afterwards.
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow tmpCaptainsOrdersRow in meal_CaptainsOrdersDataTable)
                {
                    captainsOrdersRow =  (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow)tmpCaptainsOrdersRow;

                    if (mSuitCaptainsRow != null && captainsOrdersRow.CaptainsOrderId == mSuitCaptainsRow.Id)
                    {
                        captainsOrder4Suit = captainsOrdersRow.CaptainsOrders4Suit;

                        if (captainsOrder4Suit.IsPromotion) //处理优惠套餐
                        {
                            #region 处理优惠套餐

                            // The same per-table caching of promotion foods as in the club branch.
                            if (ArrangedTable.Id != captainsOrdersRow.ArrangedTableId)
                            {
                                if (!MealEnvironment.diningPromotionFoods.ContainsKey(captainsOrdersRow.ArrangedTableId))
                                {
                                    Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ArrangedTablesRow arrangedTableRow = mealBusiness.GetAMealArrangedTable(captainsOrdersRow.ArrangedTableId);

                                    if (arrangedTableRow != null)
                                    {
                                        MealEnvironment.diningPromotionFoods.Add(arrangedTableRow.Id, mealBusiness.GetPromotionFoods(arrangedTableRow.ArrangeDatetime));
                                    }
                                }
                            }

                            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable promotionFoodsDataTable;

                            // The key choice mirrors the club branch: BillId for the current
                            // table, ArrangedTableId for another.
                            if ((MealEnvironment.diningPromotionFoods.ContainsKey(ArrangedTable.BillId)) || (MealEnvironment.diningPromotionFoods.ContainsKey(captainsOrdersRow.ArrangedTableId)))
                            {
                                DataRow[] foundRows;

                                if (ArrangedTable.Id != captainsOrdersRow.ArrangedTableId)  //同一天
                                {
                                    MealEnvironment.diningPromotionFoods.TryGetValue(captainsOrdersRow.ArrangedTableId, out promotionFoodsDataTable);

                                    foundRows = promotionFoodsDataTable.Select("FoodId='" + captainsOrder4Suit.SuitId + "'");
                                }
                                else
                                {
                                    MealEnvironment.diningPromotionFoods.TryGetValue(ArrangedTable.BillId, out promotionFoodsDataTable);

                                    foundRows = promotionFoodsDataTable.Select("FoodId='" + captainsOrder4Suit.SuitId + "'");
                                }

                                if (foundRows.Length > 0)
                                {
                                    Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow promotionFoodRow = ((Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow)(foundRows[0]));

                                    //更新套餐优惠/销售价差额PricePromotionDis
                                    if ((captainsOrder4Suit.Price4Suit != 0) && (captainsOrder4Suit.PricePromotionDis != (captainsOrder4Suit.Price4Suit - promotionFoodRow.Price)))
                                    {
                                        // Here only the base Price column is used, whatever
                                        // mClubPriceType is. The update runs only when the stored
                                        // difference differs from Price4Suit minus Price, so an
                                        // unchanged suit causes no write.
                                        captainsOrder4Suit.PricePromotionDis = captainsOrder4Suit.Price4Suit - promotionFoodRow.Price;

                                        captainsOrder4Suit.PricePromotionId = promotionFoodRow.PromotionId;

                                        Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsDataTable = captainsOrdersRow.OrderFoods;

                                        SetSuitFoodsPricePromotionDis(captainsOrder4Suit.PricePromotionDis * captainsOrder4Suit.Quantity, ref orderFoodsDataTable, captainsOrder4Suit.PricePromotionId);

                                        mealBusiness.UpdateCaptainsOrders4SuitsPricePromotionDis(captainsOrder4Suit.Id, captainsOrder4Suit.PricePromotionDis, captainsOrder4Suit.PricePromotionId);
                                    }
                                    else if (captainsOrder4Suit.Price4Suit == 0)  //兑换的套餐 更新套餐优惠/销售价差额PricePromotionDis设置为0
                                    {
                                        // A suit with price 0 gets a zero difference. The helper
                                        // returns false at once for a zero total, so its dishes
                                        // keep their current PricePromotionDis, while the zero and
                                        // the promotion id are still stored.
                                        captainsOrder4Suit.PricePromotionDis = 0;

                                        captainsOrder4Suit.PricePromotionId = promotionFoodRow.PromotionId;

                                        Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsDataTable = captainsOrdersRow.OrderFoods;

                                        SetSuitFoodsPricePromotionDis(captainsOrder4Suit.PricePromotionDis * captainsOrder4Suit.Quantity, ref orderFoodsDataTable, captainsOrder4Suit.PricePromotionId);

                                        mealBusiness.UpdateCaptainsOrders4SuitsPricePromotionDis(captainsOrder4Suit.Id, captainsOrder4Suit.PricePromotionDis, captainsOrder4Suit.PricePromotionId);
                                    }
                                }
                            }

                            #endregion
                        }

                        // This runs for every matching suit, promotional or not, so club
                        // differences do not survive when club pricing is off.
                        if (captainsOrder4Suit.ClubPriceDis != 0)
                        {
                            captainsOrder4Suit.ClubPriceDis = 0;

                            //处理下面的菜品
                            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsDataTable = captainsOrdersRow.OrderFoods;

                            foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in orderFoodsDataTable)
                            {
                                if (orderFoodsRow.ClubPriceDis != 0)
                                {
                                    //套餐问题-会计价套餐
                                    orderFoodsRow.ClubPriceDis = 0;
                                    // This is the same recalculation as in the club branch: the
                                    // charge falls back to Dues4Food times the Discount percent.
                                    orderFoodsRow.Charge4Food = Math.Round((orderFoodsRow.Dues4Food - orderFoodsRow.ClubPriceDis * orderFoodsRow.Quantity) * orderFoodsRow.Discount / 100, 2);
                                }
                            }

                            mealBusiness.UpdateCaptainsOrders4SuitsClubPriceDis(captainsOrdersRow.CaptainsOrders4Suit.Id, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置套餐下菜品的价格(会计价)
        /// </summary>
        /// <param name="sumSuitTotal">套餐价格</param>
        /// <param name="detailsTable">套餐下菜品明细</param>
        private bool SetSuitFoodsClubPrice(decimal sumSuitTotal, ref Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable detailsTable)
        {
            // A zero total returns false before any dish row is touched.
            if (sumSuitTotal == 0)  //套餐金额为0，问题兑换券首次出现
            {
                return false;
            }

            decimal foodsSumPrice = 0;
            decimal foodTotal = 0;

            // Summing the current per-unit shares times quantity detects an earlier spread of the
            // same total; if it matches, the rows are left as they are and true is returned.
            foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in detailsTable)
            {
                foodsSumPrice += (orderFoodRow.Quantity * orderFoodRow.ClubPriceDis);
            }

            if (foodsSumPrice == sumSuitTotal) { return true; }

            Food foodService = new Food();
            // data holds one copy per FoodId; ImportRow copies rows, so adding quantities here
            // leaves detailsTable unchanged.
            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable data = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();

            //数量问题
            foodsSumPrice = 0;
            foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodrow in detailsTable)
            {
                bool isContinue = false;

                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodrow2 in data)
                {
                    if (foodrow2.FoodId == foodrow.FoodId)
                    {
                        foodrow2.Quantity = foodrow2.Quantity + foodrow.Quantity;
                        isContinue = true;
                        break;
                    }
                }

                // foodsSumPrice becomes the list value of all dish rows, quantity times Price,
                // duplicates included, and is the base for the proportional split.
                foodsSumPrice += foodrow.Quantity * foodrow.Price;

                if (!isContinue) { data.ImportRow(foodrow); }
            }

            // Copying through the sorted view puts the dearest, then most numerous, dishes first,
            // which decides which rows absorb the rounding remainder below.
            data.DefaultView.Sort = "Price DESC,Quantity DESC";

            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable data2 = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();

            foreach (DataRowView row in data.DefaultView)
            {
                Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow Item = row.Row as Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow;

                data2.ImportRow(Item);
            }

            // With no positive list value there is nothing to split by, and true is returned with
            // the rows unchanged.
            if (foodsSumPrice <= 0) { return true; }

            // foodTotal tracks how much of the total is still unassigned.
            foodTotal = sumSuitTotal;

            for (int i = 0; i < data2.Count; i++)
            {
                if (data2[i].Quantity == 0) { continue; }

                // Each share is Price times total over list value, cut to a whole number. Example:
                // a total of 30 over dish A at 40 x1 and dish B at 20 x2 (list value 80) gives A
                // 15 and B 7, leaving foodTotal 30 - 15 - 14 = 1.
                decimal price = Decimal.Truncate(data2[i].Price * (sumSuitTotal / foodsSumPrice));

                data2[i].Price = price;

                data2[i].Dues4Food = Math.Round(data2[i].Price * data2[i].Quantity, 2);

                // Dues4Food and Charge4Food are set on the copy in data2; only Price is carried
                // back to detailsTable below. Charge4Food is 0 unless OrderFoodCategory is 1.
                data2[i].Charge4Food = data2[i].OrderFoodCategory == 1 ? Math.Round(data2[i].Dues4Food * data2[i].Discount / 100, 2) : 0;

                foodTotal = foodTotal - (price * data2[i].Quantity);
            }

            if (foodTotal != 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in data2)
                {
                    // The first remainder pass adds 1 to each priced row while the leftover covers
                    // its whole quantity. In the example A rises to 16 and foodTotal drops to 0,
                    // so B (0/2 below 1) is skipped.
                    if ((orderFoodRow.Quantity > 0) && (orderFoodRow.Price > 0) && (foodTotal / orderFoodRow.Quantity >= 1))
                    {
                        orderFoodRow.Price += 1;

                        foodTotal -= orderFoodRow.Quantity;
                    }
                }
            }

            if (foodTotal != 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in data2)
                {
                    // If something is still left, the first single-quantity row with a positive
                    // share takes all of it, so the total can be met exactly even with fractions.
                    if ((orderFoodRow.Quantity == 1) && (orderFoodRow.Price > 0))
                    {
                        orderFoodRow.Price = orderFoodRow.Price + foodTotal;

                        foodTotal = 0;

                        break;
                    }
                }

            }

            if (foodTotal != 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in data2)
                {
                    // As a last resort, the first single-quantity row with a zero share takes the
                    // leftover.
                    if ((orderFoodRow.Quantity == 1) && (orderFoodRow.Price == 0))
                    {
                        orderFoodRow.Price = orderFoodRow.Price + foodTotal;

                        foodTotal = 0;

                        break;
                    }
                }

            }

            // Every detail row with a matching FoodId, duplicates included, gets the same per-unit
            // share as ClubPriceDis. Its charge becomes Dues4Food less the share times quantity,
            // taken at the Discount percent.
            foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in data2)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow1 in detailsTable)
                {
                    if (orderFoodRow.FoodId == orderFoodRow1.FoodId)
                    {
                        orderFoodRow1.ClubPriceDis = orderFoodRow.Price;

                        orderFoodRow1.Charge4Food = Math.Round((orderFoodRow1.Dues4Food - orderFoodRow1.ClubPriceDis * orderFoodRow1.Quantity) * orderFoodRow1.Discount / 100, 2);

                    }
                }
            }
            // false means part of a positive total found no row to hold it; a negative leftover
            // still returns true.
            if (foodTotal > 0) { return false; }

            return true;
        }


        /// <summary>
        /// 设置套餐下菜品的价格(优惠套餐价)
        /// </summary>
        /// <param name="sumSuitTotal">套餐价格</param>
        /// <param name="detailsTable">套餐下菜品明细</param>
        private bool SetSuitFoodsPricePromotionDis(decimal sumSuitTotal, ref Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable detailsTable, Guid mPricePromotionId)
        {
            // This is the same zero guard as the club spread, and it is how the zero-price
            // promotion suit keeps its dishes unchanged.
            if (sumSuitTotal == 0)  //套餐金额为0，问题兑换券首次出现
            {
                return false;
            }

            decimal foodsSumPrice = 0;
            decimal foodTotal = 0;

            // The check for an earlier spread uses PricePromotionDis instead of ClubPriceDis; the
            // merge, sort and split below follow SetSuitFoodsClubPrice step for step.
            foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in detailsTable)
            {
                foodsSumPrice += (orderFoodRow.Quantity * orderFoodRow.PricePromotionDis);
            }

            if (foodsSumPrice == sumSuitTotal) { return true; }

            Food foodService = new Food();
            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable data = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();

            //数量问题
            foodsSumPrice = 0;
            // Duplicates by FoodId are merged into copies in data, while the list value sums every
            // row's quantity times Price.
            foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodrow in detailsTable)
            {
                bool isContinue = false;

                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow foodrow2 in data)
                {
                    if (foodrow2.FoodId == foodrow.FoodId)
                    {
                        foodrow2.Quantity = foodrow2.Quantity + foodrow.Quantity;
                        isContinue = true;
                        break;
                    }
                }

                foodsSumPrice += foodrow.Quantity * foodrow.Price;

                if (!isContinue) { data.ImportRow(foodrow); }
            }

            // The dearest-first order again decides which rows take the remainder.
            data.DefaultView.Sort = "Price DESC,Quantity DESC";

            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable data2 = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable();

            foreach (DataRowView row in data.DefaultView)
            {
                Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow Item = row.Row as Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow;

                data2.ImportRow(Item);
            }

            if (foodsSumPrice <= 0) { return true; }

            foodTotal = sumSuitTotal;

            for (int i = 0; i < data2.Count; i++)
            {
                if (data2[i].Quantity == 0) { continue; }

                // Example: a difference of 40 over dish A at 60 x1 and dish B at 30 x1 (list value
                // 90) gives truncated shares 26 and 13, leaving 1.
                decimal price = Decimal.Truncate(data2[i].Price * (sumSuitTotal / foodsSumPrice));

                data2[i].Price = price;

                data2[i].Dues4Food = Math.Round(data2[i].Price * data2[i].Quantity, 2);

                data2[i].Charge4Food = data2[i].OrderFoodCategory == 1 ? Math.Round(data2[i].Dues4Food * data2[i].Discount / 100, 2) : 0;

                foodTotal = foodTotal - (price * data2[i].Quantity);
            }

            if (foodTotal != 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in data2)
                {
                    // In that example the leftover 1 goes to A, giving 27 and 13, which add up to
                    // 40.
                    if ((orderFoodRow.Quantity > 0) && (orderFoodRow.Price > 0) && (foodTotal / orderFoodRow.Quantity >= 1))
                    {
                        orderFoodRow.Price += 1;

                        foodTotal -= orderFoodRow.Quantity;
                    }
                }
            }

            if (foodTotal != 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in data2)
                {
                    // Any rest goes whole to the first single-quantity row with a positive share.
                    if ((orderFoodRow.Quantity == 1) && (orderFoodRow.Price > 0))
                    {
                        orderFoodRow.Price = orderFoodRow.Price + foodTotal;

                        foodTotal = 0;

                        break;
                    }
                }

            }

            if (foodTotal != 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in data2)
                {
                    // If a rest still remains, it goes to the first single-quantity row with a
                    // zero share.
                    if ((orderFoodRow.Quantity == 1) && (orderFoodRow.Price == 0))
                    {
                        orderFoodRow.Price = orderFoodRow.Price + foodTotal;

                        foodTotal = 0;

                        break;
                    }
                }
            }

    
            // Matching detail rows get the share as PricePromotionDis, are marked as promotional
            // with mPricePromotionId, and have their charge recomputed from Dues4Food less that
            // share times quantity.
            foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in data2)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow1 in detailsTable)
                {
                    if (orderFoodRow.FoodId == orderFoodRow1.FoodId)
                    {
                        orderFoodRow1.PricePromotionDis = orderFoodRow.Price;

                        orderFoodRow1.IsPromotion = true;

                        orderFoodRow1.PricePromotionId = mPricePromotionId;

                        orderFoodRow1.Charge4Food = Math.Round((orderFoodRow1.Dues4Food - orderFoodRow1.PricePromotionDis * orderFoodRow1.Quantity) * orderFoodRow1.Discount / 100, 2);
                    }
                }
            }
            // Returns false only when a positive leftover found no row.
            if (foodTotal > 0) { return false; }

            return true;
        }


        /// <summary>
        /// 设置兑换的套餐及菜品
        /// </summary>
        public void SetFoodExchange() 
        {
            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.ClubPriceFoodsDataTable foodsPriceTable = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.ClubPriceFoodsDataTable();

            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow captainsOrder4Suit;

            Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrdersRow;

            // Walks every order row. Only the suit order matching mSuitCaptainsRow has its dishes
            // flagged from the suit's IsScoreExchange, while dishes of other orders keep their
            // flag and only have their prices reset. Nothing here is written through mealBusiness.
            foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow tmpCaptainsOrdersRow in meal_CaptainsOrdersDataTable)
            {
                captainsOrdersRow = (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow)tmpCaptainsOrdersRow;

                if (mSuitCaptainsRow != null && captainsOrdersRow.CaptainsOrderId == mSuitCaptainsRow.Id)
                {
                    captainsOrder4Suit = captainsOrdersRow.CaptainsOrders4Suit;

                    // For a score exchange suit, every dish loses its club share, is flagged as
                    // exchanged and gets Discount 100, which means no percentage reduction in the
                    // charge formulas above.
                    if (captainsOrder4Suit.IsScoreExchange)
                    {
                        //处理下面的菜品
                        Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsDataTable = captainsOrdersRow.OrderFoods;

                        foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in orderFoodsDataTable)
                        {
                            orderFoodsRow.ClubPriceDis = 0;

                            orderFoodsRow.IsScoreExchange = true;

                            orderFoodsRow.Discount = 100;
                        }
                    }
                    else
                    {
                        //处理下面的菜品
                        Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoodsDataTable = captainsOrdersRow.OrderFoods;

                        // A normal suit clears the flag on all its dishes without changing their
                        // prices.
                        foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in orderFoodsDataTable)
                        {
                            orderFoodsRow.IsScoreExchange = false;
                        }
                    }
                }
                else
                { 
                    //处理下面的菜品
                    foreach (Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in captainsOrdersRow.OrderFoods)
                    {
                        // Dishes already flagged as exchanged outside the suit are reset the same
                        // way, so their club share stays 0 and Discount stays 100.
                        if (orderFoodsRow.IsScoreExchange)
                        {
                            orderFoodsRow.ClubPriceDis = 0;

                            orderFoodsRow.Discount = 100;
                        }
                    }

                }
            }
        }
    }
}
#endregion
