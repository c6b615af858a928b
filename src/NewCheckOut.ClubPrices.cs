/*
 * Works out the money on a meal bill at checkout. It edits DataTables that the partial class
 * shares: the displayed order rows, the order and suit-order rows behind them, and the paid and
 * pending payment lists. Mobile-pay logs are totalled per channel and written into the payment
 * lists. Promotion prices are marked first. Member prices are then applied only to rows that are
 * not marked as promotions, so the promotion step must run before the member-price step for that
 * exclusion to hold. Each time a discount changes, the row's Charge4Food is recomputed with one
 * shared formula. A separate, display-only member saving is worked out when member prices are not
 * applied, and the bill totals themselves come from chargeitems.
 */
using System;
using System.Linq;
using System.Data;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;
using ThoughtWorks.QRCode.Codec;
using System.Data.OleDb;
using WshBLL;
using Newtonsoft.Json;
using System.Messaging;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;
using static Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet;

namespace Obneza.Meal
{
    public partial class NewCheckOut
    {
        /// <summary>
        /// 设置小程序支付信息
        /// </summary>
        public void SetMobilePay() {
            // Loads the mobile-pay log rows for the current bill. A null result leaves both
            // payment lists unchanged.
            NewMealBusinessDataSet.Meal_AliPayLogsDataTable tb = aliPayTa.GetABillPayData(mbillRow.Id);
            if(null == tb) {
                return;
            }
            // There are three buckets: PayType containing "微信", PayType containing "支付宝", and
            // every other PayType.
            decimal WxAmount = 0;
            decimal AliPayAmount = 0;
            decimal SJAmount = 0;
            
            if(tb.Rows.Count > 0) {
                foreach(NewMealBusinessDataSet.Meal_AliPayLogsRow item in tb) {
                    // Only logs with Status 100 are counted. For example, two "微信" rows of 30 and
                    // 20 with status 100 and one "支付宝" row with another status give WxAmount 50
                    // and AliPayAmount 0.
                    if(item.Status == 100) {
                        if(item.PayType.Contains("微信")) {
                            WxAmount += item.PayAmount;
                        } else if(item.PayType.Contains("支付宝")) {
                            AliPayAmount += item.PayAmount;
                        } else {
                            SJAmount += item.PayAmount;
                        }
                    }
                }
            }
            bool Ishave;
            // A channel is handled only when its payment-method row is set and its total is above
            // zero. A zero total leaves any existing row for that method unchanged rather than
            // resetting it.
            if(mWXCardRow != null && WxAmount > 0) {
                Ishave = false;
                // The loop has no break, so every paid-list row with this method is overwritten
                // with the channel total.
                if(mPayedListDT.Rows.Count > 0) {
                    foreach(NewMealBusinessDataSet.PayedListRow item in mPayedListDT) {
                        if(item.PaymentMethodId == mWXCardRow.Id) {
                            if(item.PayAmount != WxAmount) {
                                item.PayAmount = WxAmount;
                            }
                            Ishave = true;
                        }
                    }
                }
                // Only the first pending row with this method is updated, because the loop breaks
                // on the first match.
                if(mPayListDT.Rows.Count > 0) {
                    foreach(NewMealBusinessDataSet.Meal_PaymentListRow item in mPayListDT) {
                        if(item.PaymentMethodId == mWXCardRow.Id) {
                            if(item.PayAmount != WxAmount) {
                                item.PayAmount = WxAmount;
                            }
                            Ishave = true;
                            break;
                        }
                    }
                }
                // A new pending row is added only when neither list held the method. It is bound
                // to the bill and the primary arranged table, so mPrimaryArr must be set here.
                if(!Ishave) {
                    NewMealBusinessDataSet.Meal_PaymentListRow newrow = mPayListDT.NewMeal_PaymentListRow();
                    newrow.Id = Guid.NewGuid();
                    newrow.BillId = mbillRow.Id;
                    newrow.PaymentMethodId = mWXCardRow.Id;
                    newrow.PayAmount = WxAmount;
                    newrow.ArrangedTableId = mPrimaryArr.Id;
                    mPayListDT.AddMeal_PaymentListRow(newrow);
                }
            }
            // The Alipay total goes through the same three steps: overwrite paid rows, update the
            // first pending row, or else add a new pending row.
            if(mAliCardRow != null && AliPayAmount > 0) {
                Ishave = false;
                if(mPayedListDT.Rows.Count > 0) {
                    foreach(NewMealBusinessDataSet.PayedListRow item in mPayedListDT) {
                        if(item.PaymentMethodId == mAliCardRow.Id) {
                            if(item.PayAmount != AliPayAmount) {
                                item.PayAmount = AliPayAmount;
                            }
                            Ishave = true;
                        }
                    }
                }
                if(mPayListDT.Rows.Count > 0) {
                    foreach(NewMealBusinessDataSet.Meal_PaymentListRow item in mPayListDT) {
                        if(item.PaymentMethodId == mAliCardRow.Id) {
                            if(item.PayAmount != AliPayAmount) {
                                item.PayAmount = AliPayAmount;
                            }
                            Ishave = true;
                            break;
                        }
                    }
                }
                if(!Ishave) {
                    NewMealBusinessDataSet.Meal_PaymentListRow newrow = mPayListDT.NewMeal_PaymentListRow();
                    newrow.Id = Guid.NewGuid();
                    newrow.BillId = mbillRow.Id;
                    newrow.PaymentMethodId = mAliCardRow.Id;
                    newrow.PayAmount = AliPayAmount;
                    newrow.ArrangedTableId = mPrimaryArr.Id;
                    mPayListDT.AddMeal_PaymentListRow(newrow);
                }
            }
            // The total of the other channels goes through the same three steps, against
            // mSJCardRow.
            if(mSJCardRow != null && SJAmount > 0) {
                Ishave = false;
                if(mPayedListDT.Rows.Count > 0) {
                    foreach(NewMealBusinessDataSet.PayedListRow item in mPayedListDT) {
                        if(item.PaymentMethodId == mSJCardRow.Id) {
                            if(item.PayAmount != SJAmount) {
                                item.PayAmount = SJAmount;
                            }
                            Ishave = true;
                        }
                    }
                }
                if(mPayListDT.Rows.Count > 0) {
                    foreach(NewMealBusinessDataSet.Meal_PaymentListRow item in mPayListDT) {
                        if(item.PaymentMethodId == mSJCardRow.Id) {
                            if(item.PayAmount != SJAmount) {
                                item.PayAmount = SJAmount;
                            }
                            Ishave = true;
                            break;
                        }
                    }
                }
                if(!Ishave) {
                    NewMealBusinessDataSet.Meal_PaymentListRow newrow = mPayListDT.NewMeal_PaymentListRow();
                    newrow.Id = Guid.NewGuid();
                    newrow.BillId = mbillRow.Id;
                    newrow.PaymentMethodId = mSJCardRow.Id;
                    newrow.PayAmount = SJAmount;
                    newrow.ArrangedTableId = mPrimaryArr.Id;
                    mPayListDT.AddMeal_PaymentListRow(newrow);
                }
            }
        }

        /// <summary>
        /// 计算账务
        /// </summary>
        public void ComputeConsumeValue() {
            // Fills the three consume fields in one call. The combined bills, the food discount
            // table and the club card row are passed so the calculation can take them into
            // account.
            chargeitems.NewComputeConsume(mbillRow.Id, false, out mConsumeValue, out mConsumeDiscountValue, out mConsumeClubPriceDis, OtherCombinedBills, mMealFoodDiscontDT,clubcardrow);
            // Overwrites the returned discount value with the total minus that value minus the
            // club-price discount. For example, a total of 200, a returned value of 180 and a club
            // discount of 5 give 200 - 180 - 5 = 15.
            mConsumeDiscountValue = mConsumeValue - mConsumeDiscountValue - mConsumeClubPriceDis;
        }

        /// <summary>
        /// 设置营销价格
        /// </summary>
        public void SetPromotionFoods() {
            NewMealBusinessDataSet.PromotionFoodsRow pfRow = null;
            // Suit-detail, group-buy, score-exchange and category-2 rows are skipped, so their
            // price fields keep whatever they held.
            foreach(NewMealBusinessDataSet.OrderFoodsRow item in dispayOrderFoodsDT) {
                pfRow = null;
               if (item.IsSuitDetail || item.IsGroupBuyFood ||item.IsScoreExchange || item.OrderFoodCategory == 2){
                    continue;
                } 
                // A suit priced 0 with quantity 1 has every discount cleared and Discount set to
                // 100, but its Charge4Food is not recomputed on this path.
                if(item.IsSuit && (item.Price == 0 && item.Quantity == 1)) {
                    item.PricePromotionDis = 0;
                    item.SetPricePromotionIdNull();
                    item.ClubPriceDis = 0;
                    item.Discount = 100;
                    item.IsPromotion = false;
                    continue;
                }
                // When there are promotion rows, the first one whose FoodId matches wins.
                if(null != mPromotionFoodsDT && mPromotionFoodsDT.Rows.Count > 0) {
                    foreach(NewMealBusinessDataSet.PromotionFoodsRow item2 in mPromotionFoodsDT) {
                        if(item.FoodId == item2.FoodId) {
                            pfRow = item2;
                            break;
                        }
                    }
                    if(null != pfRow) {
                        // The promotion discount is the list price minus the promotion price.
                        // ClubPriceDis is cleared and Discount set to 100 so the promotion does
                        // not stack with either. For example, price 38, promotion 30 and quantity
                        // 2 give PricePromotionDis 8 and Charge4Food (38 - 8) * 2 = 60.
                        item.PricePromotionDis = item.Price - pfRow.Price;
                        item.PricePromotionId = pfRow.PromotionId;
                        item.ClubPriceDis = 0;
                        item.Discount = 100;
                        item.IsPromotion = true;
                    } else {
                        // With no matching promotion, the promotion fields are cleared but the
                        // existing ClubPriceDis and Discount are kept.
                        item.PricePromotionDis = 0;
                        item.SetPricePromotionIdNull();
                        item.IsPromotion = false;
                    }
                    // Charge4Food is the unit price less the suit, club and promotion discounts,
                    // times quantity, plus ProductionAmount, scaled by Discount as a percentage,
                    // and rounded to 2 decimals with Math.Round's default midpoint rule.
                    item.Charge4Food = Math.Round(((item.Price - item.SuitPriceDis - item.ClubPriceDis - item.PricePromotionDis) * item.Quantity + item.ProductionAmount) * item.Discount / 100, 2);
                } else {
                    // With an empty or null promotion table, every row is treated as unmatched and
                    // then repriced.
                    item.PricePromotionDis = 0;
                    item.SetPricePromotionIdNull();
                    item.IsPromotion = false;
                    item.Charge4Food = Math.Round(((item.Price - item.SuitPriceDis - item.ClubPriceDis - item.PricePromotionDis) * item.Quantity + item.ProductionAmount) * item.Discount / 100, 2);
                }

            }          
        }

        /// <summary>
        /// 设置会员价
        /// </summary>
        public void SetClubPrice() {
            // Member pricing runs when the setting is on and there is either a card row or a card
            // type id on the bill. It also runs whenever WhyClubPriceDT has rows, even with the
            // setting off.
            if((MealEnvironment.IsUseClubPrice && (this.clubcardrow != null || !mbillRow.IsClubCardTypeIdNull())) || (null != WhyClubPriceDT && WhyClubPriceDT.Rows.Count > 0)) {
                // The foods table starts empty rather than null. The suits table may stay null
                // until a suit override or query fills it.
                MealBusinessDataSet.ClubPriceFoodsDataTable ClubPriceFoodsDT = new MealBusinessDataSet.ClubPriceFoodsDataTable();
                MealBusinessDataSet.ClubPriceFoodsDataTable ClubPriceSuitsDT = null;

                // The card row's type takes precedence over the type id stored on the bill.
                if(MealEnvironment.IsUseClubPrice && null != this.clubcardrow) {
                    ClubPriceFoodsDT = mealbusiness.QueryClubPriceFoods(this.clubcardrow.ClubCardTypeId);
                    ClubPriceSuitsDT = mealbusiness.QueryClubPriceSuits(this.clubcardrow.ClubCardTypeId);
                } else if(MealEnvironment.IsUseClubPrice && !mbillRow.IsClubCardTypeIdNull()) {
                    ClubPriceFoodsDT = mealbusiness.QueryClubPriceFoods(mbillRow.ClubCardTypeId);
                    ClubPriceSuitsDT = mealbusiness.QueryClubPriceSuits(mbillRow.ClubCardTypeId);
                } 
                // Each override row either replaces the price of a row with the same FoodId or is
                // added as a new row. Suits and non-suits are kept in separate tables while this
                // runs.
                if(null != WhyClubPriceDT && WhyClubPriceDT.Rows.Count > 0) {
                    foreach(NewMealBusinessDataSet.Meal_WhyClubPriceRow item in WhyClubPriceDT) {
                        if(item.IsSuit) {
                            if(null == ClubPriceSuitsDT) {
                                ClubPriceSuitsDT = new MealBusinessDataSet.ClubPriceFoodsDataTable();
                            }
                            MealBusinessDataSet.ClubPriceFoodsRow sCpfRow = null;
                            foreach(MealBusinessDataSet.ClubPriceFoodsRow cpiRow in ClubPriceSuitsDT) {
                                // Suit overrides match on foodid only, so the first stored row for
                                // that food takes the price whatever its SpecificationNo.
                                if(cpiRow.foodid == item.FoodId) {
                                    sCpfRow = cpiRow;
                                    break;
                                }
                            }
                            if(sCpfRow != null) {
                                sCpfRow.Price = item.Price;
                            } else {
                                sCpfRow = ClubPriceSuitsDT.NewClubPriceFoodsRow();
                                sCpfRow.foodid = item.FoodId;
                                sCpfRow.SpecificationNo = Convert.ToInt32(item.SpecificationNo);
                                sCpfRow.Price = item.Price;
                                ClubPriceSuitsDT.AddClubPriceFoodsRow(sCpfRow);
                            }
                        } else {
                            if(null == ClubPriceFoodsDT) {
                                ClubPriceFoodsDT = new MealBusinessDataSet.ClubPriceFoodsDataTable();
                            }
                            MealBusinessDataSet.ClubPriceFoodsRow cpfRow = null;
                            foreach(MealBusinessDataSet.ClubPriceFoodsRow cpiRow in ClubPriceFoodsDT) {
                                if(cpiRow.foodid == item.FoodId) {
                                    cpfRow = cpiRow;
                                    break;
                                }
                            }
                            if(cpfRow != null) {
                                cpfRow.Price = item.Price;
                            } else {
                                cpfRow = ClubPriceFoodsDT.NewClubPriceFoodsRow();
                                cpfRow.foodid = item.FoodId;
                                cpfRow.SpecificationNo = Convert.ToInt32(item.SpecificationNo);
                                cpfRow.Price = item.Price;
                                ClubPriceFoodsDT.AddClubPriceFoodsRow(cpfRow);
                            }
                        }
                    }
                }

                // Suit prices are copied into the foods table with ImportRow, so all lookups below
                // run against a single table.
                if(null != ClubPriceSuitsDT && ClubPriceSuitsDT.Rows.Count > 0) {
                    foreach(MealBusinessDataSet.ClubPriceFoodsRow item in ClubPriceSuitsDT) {
                        ClubPriceFoodsDT.ImportRow(item);
                    }
                }

                // With no member prices at all, the method returns without touching any row and
                // without changing isUseClubPrice.
                if(ClubPriceFoodsDT.Rows.Count == 0) {
                    return;
                } else {
                    foreach(NewMealBusinessDataSet.OrderFoodsRow item in dispayOrderFoodsDT) {
                        // Rows already priced by SetPromotionFoods keep their promotion price and
                        // get no member price.
                        if(item.IsPromotion) {//有营销的菜品不用计算会员价格
                            continue;
                        }
                        if(item.IsSuit) {
                            // A suit redeemed with a group-buy coupon is found in mUseGBSuitDT by
                            // CaptainsOrders4SuitId and keeps its current pricing.
                            bool isUseGroupBuyNumber = false;
                            if(null != this.mUseGBSuitDT && mUseGBSuitDT.Rows.Count > 0) {
                                foreach(NewMealBusinessDataSet.Meal_UseGroupBuyCouponsRow item2 in mUseGBSuitDT) {
                                    if(item2.CaptainsOrders4SuitId == item.Id) {
                                        isUseGroupBuyNumber = true;
                                        break;
                                    }
                                }
                                if(isUseGroupBuyNumber) {
                                    continue;
                                }
                            }
                            // For a free suit or one with an empty FoodId, any nonzero club
                            // discount is cleared on both the display row and the suit-order row.
                            // When the discount is already 0, the code falls through to the
                            // lookup.
                            if(item.Price == 0 || item.FoodId == Guid.Empty) {
                                if(item.ClubPriceDis != 0) {
                                    item.ClubPriceDis = 0;
                                    item.Charge4Food = Math.Round(((item.Price - item.SuitPriceDis - item.ClubPriceDis - item.PricePromotionDis) * item.Quantity + item.ProductionAmount) * item.Discount / 100, 2);
                                    NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow c4sRow = cap4suitDT.FindById(item.Id);
                                    c4sRow.ClubPriceDis = 0;
                                    continue; 
                                }
                            }
                            if(item.IsPromotion) {
                                continue;
                            }
                            // Suits are looked up by foodid alone, and the first match is used.
                            DataRow[] cpfRow = ClubPriceFoodsDT.Select("foodid = '" + item.FoodId.ToString() + "'");
                            if(cpfRow.Length >= 1) {
                                if(item.Price == 0) {
                                    item.ClubPriceDis = 0;
                                    item.Charge4Food = Math.Round(((item.Price - item.SuitPriceDis - item.ClubPriceDis - item.PricePromotionDis) * item.Quantity + item.ProductionAmount) * item.Discount / 100, 2);
                                    NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow c4sRow = cap4suitDT.FindById(item.Id);
                                    c4sRow.ClubPriceDis = 0;
                                } else {
                                    // The display row's discount is based on Price, while the
                                    // suit-order row's is based on its own Price4Suit. For
                                    // example, Price 88 and a member price of 78 give a
                                    // ClubPriceDis of 10.
                                    MealBusinessDataSet.ClubPriceFoodsRow cpRow = cpfRow[0] as MealBusinessDataSet.ClubPriceFoodsRow;
                                    item.ClubPriceDis = item.Price - cpRow.Price;
                                    item.Charge4Food = Math.Round(((item.Price - item.SuitPriceDis - item.ClubPriceDis - item.PricePromotionDis) * item.Quantity + item.ProductionAmount) * item.Discount / 100, 2);
                                    NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow c4sRow = cap4suitDT.FindById(item.Id);
                                    // FindById is expected to return a suit-order row for every
                                    // suit display row Id.
                                    c4sRow.ClubPriceDis = c4sRow.Price4Suit - cpRow.Price;
                                }

                            }
                        } else if(!item.IsSuitDetail && item.OrderFoodCategory != 2) {
                            // Score-exchange rows lose every club and promotion discount on both
                            // the display row and the order row.
                            if(item.IsScoreExchange) {
                                item.ClubPriceDis = 0;
                                item.IsPromotion = false;
                                item.PricePromotionDis = 0;
                                item.SetPricePromotionIdNull();
                                // Here ProductionAmount is added per unit before multiplying by
                                // Discount and Quantity. For example, Price 20, ProductionAmount
                                // 2, Quantity 3 and Discount 100 give (20 + 2) * 100 * 3 / 100 =
                                // 66.
                                item.Charge4Food = Math.Round(((item.Price - item.SuitPriceDis - item.ClubPriceDis - item.PricePromotionDis + item.ProductionAmount) * item.Discount * item.Quantity) / 100, 2); ;
                                NewMealBusinessDataSet.OrderFoodsRow orRow = orderFoodsDT.FindById(item.Id);
                                orRow.ClubPriceDis = 0;
                                orRow.IsPromotion = false;
                                orRow.PricePromotionDis = 0;
                                orRow.SetPricePromotionIdNull();
                                orRow.Charge4Food = Math.Round(((orRow.Price - orRow.SuitPriceDis - orRow.ClubPriceDis - orRow.PricePromotionDis) * orRow.Quantity + orRow.ProductionAmount) * orRow.Discount / 100, 2);
                            } else {
                                if(item.IsPromotion) {
                                    continue;
                                }
                                // Non-suit rows must match both foodid and SpecificationNo. A row
                                // with no match keeps its existing ClubPriceDis.
                                DataRow[] cpfRow = ClubPriceFoodsDT.Select("foodid = '" + item.FoodId.ToString() + "' and SpecificationNo = '" + item.SpecificationNo.ToString() + "'");
                                if(cpfRow.Length >= 1) {
                                    MealBusinessDataSet.ClubPriceFoodsRow cpRow = cpfRow[0] as MealBusinessDataSet.ClubPriceFoodsRow;
                                    // The display row and the order row are each repriced from
                                    // their own Price. This assumes every display row Id exists in
                                    // orderFoodsDT.
                                    item.ClubPriceDis = item.Price - cpRow.Price;
                                    item.Charge4Food = Math.Round(((item.Price - item.SuitPriceDis - item.ClubPriceDis - item.PricePromotionDis) * item.Quantity + item.ProductionAmount) * item.Discount / 100, 2);
                                    NewMealBusinessDataSet.OrderFoodsRow orRow = orderFoodsDT.FindById(item.Id);
                                    orRow.ClubPriceDis = orRow.Price - cpRow.Price;
                                    orRow.Charge4Food = Math.Round(((orRow.Price - orRow.SuitPriceDis - orRow.ClubPriceDis - orRow.PricePromotionDis) * orRow.Quantity + orRow.ProductionAmount) * orRow.Discount / 100, 2);
                                }
                            }
                        }
                    }
                    // The flag is set once the pass runs, even if no row found a member price.
                    this.isUseClubPrice = true;
                    return;
                }
                
            } else {
                // With member pricing off, any nonzero club discount is reverted and Charge4Food
                // recomputed. Suit rows are mirrored into cap4suitDT and other rows into
                // orderFoodsDT.
                foreach(NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT) {
                    if(row.ClubPriceDis != 0) {
                        row.ClubPriceDis = 0;
                        row.Charge4Food = Math.Round(((row.Price - row.SuitPriceDis - row.ClubPriceDis - row.PricePromotionDis) * row.Quantity + row.ProductionAmount) * row.Discount / 100, 2);
                        if(row.IsSuit) {
                            // On this path the suit-order row has only its discount cleared; no
                            // charge field is recomputed on it.
                            NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow c4sRow = cap4suitDT.FindById(row.Id);
                            c4sRow.ClubPriceDis = 0;
                        } else {
                            NewMealBusinessDataSet.OrderFoodsRow orRow = orderFoodsDT.FindById(row.Id);
                            orRow.ClubPriceDis = 0;
                            orRow.Charge4Food = Math.Round(((orRow.Price - orRow.SuitPriceDis - orRow.ClubPriceDis - orRow.PricePromotionDis) * orRow.Quantity + orRow.ProductionAmount) * orRow.Discount / 100, 2);
                        }
                        
                    }
                }

                this.isUseClubPrice = false;
            }
           
        }

        /// <summary>
        /// 当设置显示会员价格时，计算会员价
        /// </summary>
        public void ComputeClubPriceDiscount() {
            // The amount is reset first, so any early return leaves it at 0 rather than at a stale
            // total.
            mDispalyClubPriceAmount = 0;
            if(!isDiaplayClubPriceDiscount) {
                return;
            }
            // The display estimate is skipped when IsUseClubPrice is true, so a saving already in
            // the prices is not shown a second time.
            if(this.IsUseClubPrice) {
                return;
            }
            foreach(NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT) {
                // Promotion and category-2 rows add nothing to the estimate.
                if(row.IsPromotion || row.OrderFoodCategory == 2) {
                    continue;
                }
                if(row.IsSuit) {
                    // Suits redeemed with a group-buy coupon are skipped, as in SetClubPrice.
                    bool isUseGroupBuyNumber = false;
                    if(null != this.mUseGBSuitDT && mUseGBSuitDT.Rows.Count > 0) {
                        foreach(NewMealBusinessDataSet.Meal_UseGroupBuyCouponsRow item2 in mUseGBSuitDT) {
                            if(item2.CaptainsOrders4SuitId == row.Id) {
                                isUseGroupBuyNumber = true;
                                break;
                            }
                        }
                        if(isUseGroupBuyNumber) {
                            continue;
                        }
                    }
                    // This path changes the rows themselves: it clears a free or food-less suit's
                    // club discount and its suit-order row's discount, not just the displayed
                    // amount.
                    if(row.Price == 0 || row.FoodId == Guid.Empty) {
                        if(row.ClubPriceDis != 0) {
                            row.ClubPriceDis = 0;
                            row.Charge4Food = Math.Round(((row.Price - row.SuitPriceDis - row.ClubPriceDis - row.PricePromotionDis) * row.Quantity + row.ProductionAmount) * row.Discount / 100, 2);
                            NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow c4sRow = cap4suitDT.FindById(row.Id);
                            c4sRow.ClubPriceDis = 0;
                            continue;
                        }
                    }
                    if(row.IsPromotion) {
                        continue;
                    }
                    // The catalogue row is found by FoodId. A missing food, or a suit priced 0,
                    // adds nothing.
                    NewMealBusinessDataSet.FoodsRow foodRow = this.foodDT.FindById(row.FoodId);
                    if(null != foodRow && row.Price != 0) {
                        // The setting chooses which catalogue price column counts as the member
                        // price; any other value adds nothing. For example, Price 50, Price3 45,
                        // quantity 2 and "单价3" add 10. Nothing is clamped, so a higher column
                        // price lowers the total.
                        switch(MealEnvironment.PayBillDisplayWhichOneClubPrice) {
                            case "单价2":
                                mDispalyClubPriceAmount += (row.Price - foodRow.Price2) * row.Quantity;
                                break;
                            case "单价3":
                                mDispalyClubPriceAmount += (row.Price - foodRow.Price3) * row.Quantity;
                                break;
                            case "单价4":
                                mDispalyClubPriceAmount += (row.Price - foodRow.Price4) * row.Quantity;
                                break;
                            case "单价5":
                                mDispalyClubPriceAmount += (row.Price - foodRow.Price5) * row.Quantity;
                                break;
                            default:
                                break;

                        }
                    }
                } else if (!row.IsSuitDetail && row.OrderFoodCategory != 2 && !row.IsScoreExchange && !row.IsPromotion) {
                    NewMealBusinessDataSet.FoodsRow foodRow = this.foodDT.FindById(row.FoodId);
                    if(null != foodRow) {
                        switch(MealEnvironment.PayBillDisplayWhichOneClubPrice) {
                            case "单价2":
                                mDispalyClubPriceAmount += (row.Price - foodRow.Price2) * row.Quantity;
                                break;
                            case "单价3":
                                mDispalyClubPriceAmount += (row.Price - foodRow.Price3) * row.Quantity;
                                break;
                            case "单价4":
                                mDispalyClubPriceAmount += (row.Price - foodRow.Price4) * row.Quantity;
                                break;
                            case "单价5":
                                mDispalyClubPriceAmount += (row.Price - foodRow.Price5) * row.Quantity;
                                break;
                            default:
                                break;
                        }
                    }
                }
                
            }
        }
    }
}
