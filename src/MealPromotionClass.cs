/*
 * Holds the promotion and member-card state of one meal bill in static fields and works out which
 * gift packages the bill earns, may use or must give back. Callers set BillRow, ArrTableRow and
 * OrderFoodsDT first. Then SetPromotionBaseInfo loads the gift configuration, IniCustomerInfo
 * loads the bill's cards, and IniPromotionInfo loads the promotions, the gift rows and the primary
 * card. SendGifts turns met thresholds into new GiftsListDT rows, while CheckGiftsEnableUse and
 * the properties judge which gifts apply now. The card methods add, switch or remove cards and
 * cancel the gifts tied to them, saving through the table adapters at once or via SaveClubCardList
 * and SaveGilftsList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters;
using Obneza.CRM;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.CRMDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// 餐饮菜例活动处理类
    /// </summary>
    public static class MealPromotionClass
    {
    #region 定义静态对象

        /// <summary>
        /// Adapters for the gift package configuration. SetPromotionBaseInfo reads each of them
        /// once into the matching Gift*DT table, and later lookups scan those in-memory tables
        /// instead of querying again.
        /// </summary>
        static OP_GiftsTableAdapter giftTA = new OP_GiftsTableAdapter();                                                                             //礼包基本数据
        static OP_Gifts4CouponTableAdapter couponTA = new OP_Gifts4CouponTableAdapter();                                                            //优惠券礼包
        static OP_Gifts4DiscountsTableAdapter discountTA = new OP_Gifts4DiscountsTableAdapter();                                                    //折扣礼包
        static OP_Gifts4FoodTableAdapter foodTA = new OP_Gifts4FoodTableAdapter();                                                                  //菜品礼包
        static OP_Gifts4FoodDetailsTableAdapter fooddeatailTA = new OP_Gifts4FoodDetailsTableAdapter();                                             //菜品礼包明细
        static OP_Gifts4PresentTableAdapter presentTA = new OP_Gifts4PresentTableAdapter();                                                         //赠菜礼包
        static OP_Gifts4PresentDetailsTableAdapter presentDetailTA = new OP_Gifts4PresentDetailsTableAdapter();                                     //赠菜礼包明细
        static OP_Gifts4ScoreTableAdapter scoreTA = new OP_Gifts4ScoreTableAdapter();                                                               //积分礼包

        /// <summary>
        /// promotionTA is read by arrangement time in IniPromotionInfo. giftlistTA loads the bill's
        /// gift rows, looks up single rows by ID and gives the current table number. It also saves
        /// GiftsListDT, which several methods do right after changing it.
        /// </summary>
        static Meal_PromotionTableAdapter promotionTA = new Meal_PromotionTableAdapter();                                                           //活动信息
        static Meal_GiftsListTableAdapter giftlistTA = new Meal_GiftsListTableAdapter();                                                            //礼包发放情况记录表

        /// <summary>
        /// Loads and saves the rows that tie member cards to a bill, and answers CheckACardExchange
        /// with a count for a bill and card.
        /// </summary>
        static UseClubCardsTableAdapter usecardTA = new UseClubCardsTableAdapter();                                                                 //账单中使用的会员卡

        /// <summary>
        /// Shared helper for member card lookups, either by owner or as fresh data for one card
        /// number from the centre. It is used whenever cached card records are refreshed.
        /// </summary>
        static ClubCard mclubcard = new ClubCard();

        /// <summary>
        /// Customer and company lookups that fill CustomerRow and CompanyRow, either from a card's
        /// owner or from the bill's customer id.
        /// </summary>
        static Customer customer = new Customer();
        static Company company = new Company();

    #endregion

    #region 定义静态变量
        /// <summary>
        /// The bill being worked on. Most methods read BillRow.Id, and several clear its card,
        /// customer and company fields, so it must be set before those methods run.
        /// </summary>
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsRow BillRow = null;               //全局静态变量   本账单行
        /// <summary>
        /// ArrangeDatetime of this row is the clock for the class. It selects promotions and
        /// anchors relative gift validity in SendGifts. CheckGiftsEnableUse tests it against
        /// validity dates, weekdays, month days and time windows.
        /// </summary>
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ArrangedTablesRow ArrTableRow = null;    //全局静态变量   本账单对应的台位使用记录行
        /// <summary>
        /// Ordered dishes of the bill. FoodSum, ComputeCharge and ComputeFoodNum count only lines
        /// that are not suit details, have OrderFoodCategory 1 and are submitted.
        /// </summary>
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable OrderFoodsDT = null;      //本账单的点菜

        public static bool IsPresentGiftAdd = false;                                                            //赠菜发放标记
        public static bool IsOtherGiftAdd = false;                                                              //其他礼包发放标记

        /// <summary>
        /// Created only by SetPromotionBaseInfo, and only when the Meal_MealGetGift permit is
        /// granted. GetGiftsListFromCenter, GetCardGiftList and UpdateUseGift call it directly, so
        /// they need that call first.
        /// </summary>
        public static UpCenterDataTable4Meal upcenter = null;                                                             //数据中心数据库访问类

        /// <summary>
        /// Gift package headers, keyed by OP_GiftsOID. The typed tables below hold the details per
        /// package type and are joined to a gift list row through its GiftId: coupons for GiftsType
        /// 1, discounts for 4, dishes for 8 and scores for 16.
        /// </summary>
        public static HsHotelDAL.MealDAL.PromotionDataSet.OP_GiftsDataTable GiftDT                                     //全局静态   礼包基本数据表
            = new HsHotelDAL.MealDAL.PromotionDataSet.OP_GiftsDataTable();
     
        public static HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4CouponDataTable GiftCouponDT                        //全局静态  优惠券礼包数据表                              
            = new HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4CouponDataTable();
       
        public static HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4DiscountsDataTable GiftDiscountDT                        //全局静态   折扣礼包数据表
            = new HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4DiscountsDataTable();

        public static HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4ScoreDataTable GiftScoreDT                               //全局静态   积分礼包数据表
            = new HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4ScoreDataTable();

        public static HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4PresentDataTable GiftPresentDT                         //全局静态   赠菜礼包数据表
            = new HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4PresentDataTable();

        public static HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4PresentDetailsDataTable GiftPresentDetailDT             //全局静态   赠菜礼包赠菜明细
            = new HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4PresentDetailsDataTable();

        public static HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodDataTable GiftFoodDT                                    //全局静态   赠菜礼包赠菜明细
            = new HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodDataTable();

        public static HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodDetailsDataTable GiftFoodDetailDT                       //全局静态  赠菜礼包赠菜明细
            = new HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodDetailsDataTable();


        /// <summary>
        /// SendGifts walks these promotions, using the child tables that GetPromotionBaseInfo
        /// attaches to each row: contacts, amount tiers, dish tiers and position tiers.
        /// </summary>
        public static HsHotelDAL.MealDAL.PromotionDataSet.Meal_PromotionDataTable PromotionDT                           //本台位所有可能参与的活动 
            = new HsHotelDAL.MealDAL.PromotionDataSet.Meal_PromotionDataTable();
        /// <summary>
        /// IniPromotionInfo and GetCardGiftList replace this table wholesale, and SendGifts and
        /// GetGiftsListFromCenter add to it. Its rows carry GiftsType, GiftsStatus, LimitUse,
        /// SendBillId and validity dates, which the checks below read.
        /// </summary>
        public static HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable GiftsListDT                           //本帐单已经享受过的礼包记录+发放的礼包 + 下载的礼包
            = new HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable();


        /// <summary>
        /// Cards tied to the bill. Besides its rows it carries ClubCardsDT, a cache of full card
        /// records keyed by ClubCardId. The methods below import or remove a cache entry whenever
        /// they add or remove a card row, so the two stay in step.
        /// </summary>
        public static HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsDataTable UseClubCardsList                         //本账单所使用的会员卡列表
           = new HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsDataTable();


        /// <summary>
        /// Changed by SetPrimiryCard and AddABillUseCard, and cleared by RemoveACard,
        /// ChangeCustomer and RemovePrimiryCardGifts. SendGifts stamps its card id and owner on new
        /// gift rows.
        /// </summary>
        public static HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow PrimiryCardRow = null;                              //全局静态 本账单的首选会员信息,如果无须选择会员则为空

        public static HsHotelDAL.CRMDAL.CustomersRelationsDataSet.CustomersRow CustomerRow = null;                        //全局静态 本账单对应的客户，如果本账单没有对应的首选会员卡，则需要选择本帐单对应的客户信息
        public static HsHotelDAL.CRMDAL.CustomersRelationsDataSet.CompaniesRow CompanyRow = null;                         //全局静态 本账单对应的客户，如果本账单没有对应的首选会员卡，则需要选择本帐单对应的

        public static bool IsScoreExchange = false;                                            //全局静态   本账单是否进行了积分兑换菜例

        /// <summary>
        /// SendGifts sets this to true when at least one new gift row lands in GiftsListDT. Nothing
        /// in this class sets it back to false, ClearThisClassInfo included.
        /// </summary>
        public static bool IsSendGifts = false;                                                //全局静态   是否进行了礼包下载更新
    #endregion

    #region 权限属性
        //优惠菜金额
        private static decimal FoodSum
        {
            get
            {
                // Sums Dues4Food over the qualifying dish lines, which CheckGiftsEnableUse
                // compares with a gift's UseLimitMoney. Example: submitted lines of 80 and 45 plus
                // an unsubmitted line of 30 give 125.
                decimal n = 0;

                foreach (HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow foodsrow in OrderFoodsDT)
                {
                    if (!foodsrow.IsSuitDetail && foodsrow.OrderFoodCategory == 1 && foodsrow.IsSubmitted)
                    {
                        n = n + foodsrow.Dues4Food;
                    }
                }

                return n;
            }
        }
        /// <summary>
        /// Total Balance of the cards flagged IsCanUsePay; a null or false flag adds nothing. Cards
        /// added by GetACustomerClubcards, and the linked card added in SetPrimiryCard, stay out of
        /// the total until AddAPayCard switches them on.
        /// </summary>
        public static decimal CardMoney
        {
            get
            {
                decimal n = 0;

                foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow cardrow in UseClubCardsList)
                {
                    if (!cardrow.IsIsCanUsePayNull() && cardrow.IsCanUsePay)
                    {
                        n = n + cardrow.Balance;
                    }
                }

                return n;
            }
        }

        /// <summary>
        /// Uses the same filter as CardMoney but sums UseBalance, the part of each payable card's
        /// balance set against this bill. ClearCardPayInfo folds these amounts back into Balance.
        /// </summary>
        public static decimal CardUseMonry
        {
            get
            {
                decimal n = 0;

                foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow cardrow in UseClubCardsList)
                {
                    if (!cardrow.IsIsCanUsePayNull() && cardrow.IsCanUsePay)
                    {
                        n = n + cardrow.UseBalance;
                    }
                }

                return n;
            }
        }
        /// <summary>
        /// Total Score of the payable cards, with the same flag filter as CardMoney.
        /// </summary>
        public static decimal CardScore
        {
            get
            {
                decimal n = 0;

                foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow useclubcardinfo in UseClubCardsList)
                {
                    if (useclubcardinfo.IsCanUsePay && !useclubcardinfo.IsIsCanUsePayNull())
                    {
                        n = n + useclubcardinfo.Score;
                    }
                }

                return n;
            }
        }

        /// <summary>
        /// For each gift row with GiftsType 1 and GiftsStatus 2, adds Money4Coupon from the first
        /// coupon configuration whose OP_GiftsOID equals the row's GiftId. Two rows for the same
        /// package count twice, and a row with no configuration adds nothing. Example: two rows of
        /// a 20 coupon and one of a 50 coupon give 90.
        /// </summary>
        public static decimal CouponValue
        {
            get
            {
                decimal couponvalue = 0;

                foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow giftrow in GiftsListDT)
                {
                    if (giftrow.GiftsType == 1 && giftrow.GiftsStatus == 2)
                    {
                        foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4CouponRow row in GiftCouponDT)
                        {
                            if (row.OP_GiftsOID == giftrow.GiftId)
                            {
                                couponvalue += row.Money4Coupon;

                                break;
                            }
                        }
                    }
                }

                return couponvalue;
            }
        }

        /// <summary>
        /// Among the rows with GiftsType 4 and GiftsStatus 2, keeps the one with the latest
        /// UseDatetime and returns FoodDiscountsId from its discount configuration. Only a strictly
        /// later time replaces the kept row, so on a tie the earlier row in table order wins.
        /// Returns Guid.Empty when there is no such row or no matching configuration.
        /// </summary>
        public static Guid PromotionDiscountId
        {
            get
            {
                Guid didcountid = Guid.Empty;
                HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow giftrow = null;

                foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow row in GiftsListDT)
                {
                    if (row.GiftsType == 4 && row.GiftsStatus == 2)
                    {
                        if (giftrow == null)
                            giftrow = row;
                        else if (giftrow.UseDatetime < row.UseDatetime)
                            giftrow = row;
                    }
                }
                if (giftrow != null)
                {
                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4DiscountsRow row in GiftDiscountDT)
                    {
                        if (giftrow.GiftId == row.OP_GiftsOID)
                        {
                            didcountid = row.FoodDiscountsId;

                            break;
                        }
                    }
                }

                return didcountid;
            }
        }

        /// <summary>
        /// Collects the dishes offered by food gifts (GiftsType 8, GiftsStatus 2). Each gift row is
        /// matched to its OP_Gifts4Food row and then to that row's detail rows. The details are
        /// copied into a new table that keeps one row per FoodId.
        /// </summary>
        public static HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodDetailsDataTable PromotionFoodsDT
        {
            get
            {
                HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodDetailsDataTable tempdt = new HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodDetailsDataTable();

                // Sorting the shared default view newest first means that when two gifts offer the
                // same FoodId, the detail of the most recently used gift is kept. The sort stays
                // set on GiftsListDT.DefaultView after the property returns.
                GiftsListDT.DefaultView.Sort = "UseDatetime DESC";

                HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow giftrow = null;
                HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodRow mainpresentrow = null;

                bool isadd = false;
                foreach (System.Data.DataRowView gvr in GiftsListDT.DefaultView)
                {
                    giftrow = gvr.Row as HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow;

                    if (giftrow.GiftsType == 8 && giftrow.GiftsStatus == 2)
                    {
                        foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodRow row in GiftFoodDT)
                        {
                            if (row.OP_GiftsOID == giftrow.GiftId)
                            {
                                mainpresentrow = row;

                                break;
                            }
                        }

                        if (mainpresentrow != null)
                        {
                            foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodDetailsRow row in GiftFoodDetailDT)
                            {
                                if (row.OP_Gifts4FoodOID == mainpresentrow.OP_Gifts4FoodOID)
                                {
                                    // A linear scan of the rows copied so far. isadd true means
                                    // this FoodId is already present, so the detail is skipped.
                                    isadd = false;

                                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4FoodDetailsRow r in tempdt)
                                    {
                                        if (r.FoodId == row.FoodId)
                                        {
                                            isadd = true;

                                            break;
                                        }
                                    }

                                    if (!isadd)
                                        tempdt.ImportRow(row);
                                }
                            }
                        }
                    }
                }

                return tempdt;
            }
        }

        /// <summary>
        /// True when any present gift (GiftsType 2) has not yet been shown, meaning IsShowed is
        /// null or false, and it passes CheckGiftsEnableUse. The scan stops at the first such row.
        /// </summary>
        public static bool IsShowPresentForm
        {
            get
            {
                bool n = false;

                foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow ur in GiftsListDT)
                {
                    if (ur.GiftsType == 2)
                    {
                        if (ur.IsIsShowedNull() || !ur.IsShowed)
                        {
                            if (CheckGiftsEnableUse(ur))
                            {
                                n = true;
                                break;
                            }
                        }
                    }
                }

                return n;
            }
        }

        /// <summary>
        /// Works like IsShowPresentForm, but for every gift type other than 2.
        /// </summary>
        public static bool IsShowOtehrGiftForm
        {
            get
            {
                bool n = false;

                foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow ur in GiftsListDT)
                {
                    if (ur.GiftsType != 2)
                    {
                        if (ur.IsIsShowedNull() || !ur.IsShowed)
                        {
                            if (CheckGiftsEnableUse(ur))
                            {
                                n = true;

                                break;
                            }
                        }
                    }
                }

                return n;
            }
        }
    #endregion

    #region 公共方法

     #region 活动数据处理

        /// <summary>
        /// 获取礼包活动相关数据表且相应的数据表赋值
        /// </summary>
        public static void SetPromotionBaseInfo()
	    {
            // Without the Meal_MealGetGift permit nothing is loaded. upcenter and the gift tables
            // keep their current values, which are empty tables on first use, so later lookups in
            // them find nothing.
            if(HsHotelEnvironment.CheckIMSVersionPermit("Meal_MealGetGift"))
            {
                upcenter = new UpCenterDataTable4Meal();
                GiftDT = giftTA.GetData();
                GiftCouponDT = couponTA.GetData();
                GiftDiscountDT = discountTA.GetData();
                GiftFoodDT = foodTA.GetData();
                GiftFoodDetailDT = fooddeatailTA.GetData();
                GiftPresentDT = presentTA.GetData();
                GiftPresentDetailDT = presentDetailTA.GetData();
                GiftScoreDT = scoreTA.GetData();
            }
	    }

        /// <summary>
        /// 初始化账单的信息
        /// </summary>
        public static void IniCustomerInfo()
        {
            // Replaces the card list with the rows stored for BillRow.Id. Run it before
            // IniPromotionInfo, which reads UseClubCardsList to pick the primary card.
            UseClubCardsList = usecardTA.GetData(BillRow.Id);
        }

        /// <summary>
        /// 初始化活动信息
        /// </summary>
        public static void IniPromotionInfo()
        {
            // Both tables start empty on every call, so without the permit the bill has no
            // promotions and no gift rows. With the permit, promotions are chosen by arrangement
            // time, and their child tables are loaded before the bill's gift rows.
            PromotionDT = new HsHotelDAL.MealDAL.PromotionDataSet.Meal_PromotionDataTable();                 //本台位所有可能参与的活动 
            GiftsListDT = new HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable();              //本帐单已经享受过的礼包记录+发放的礼包 + 下载的礼包
            if (HsHotelEnvironment.CheckIMSVersionPermit("Meal_MealGetGift"))
            {
                PromotionDT = promotionTA.GetDataByArrTime(ArrTableRow.ArrangeDatetime);
                GetPromotionBaseInfo();

                // A failure while reading the bill's gift rows is swallowed, which leaves
                // GiftsListDT as the empty table created above.
                try
                {
                    GiftsListDT = giftlistTA.GetDataByBillId(BillRow.Id);
                }
                catch(Exception) {
                    
                }

            }

            //考虑再次进入输入会员卡的情况
            bool isprimirycard = false;
            if (UseClubCardsList != null && UseClubCardsList.Rows.Count > 0)
            {
                // Refreshes each card row from the centre. The rows are copied to a list first
                // because SetPrimiryCard can add a linked card row to UseClubCardsList, and a
                // foreach over the live collection would then fail.
                foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow usecardrow in UseClubCardsList.Rows.Cast<HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow>().ToList())
                {
                    HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow ncr = mclubcard.GetAClubCardFromCenter(usecardrow.ClubCardNo);
                    if (ncr == null)
                        continue;
                    foreach (HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow ccr in UseClubCardsList.ClubCardsDT)
                    {
                        // A card unknown to the centre is skipped and keeps its cached row.
                        if (ccr.ClubCardId == ncr.ClubCardId)
                        {
                            UseClubCardsList.ClubCardsDT.RemoveV_ClubCardsRow(ccr);
                            break;
                        }
                    }

                    // The old cache entry for this card was removed just above, so this lookup
                    // finds nothing and the fresh centre record is imported in its place.
                    HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow nowr = UseClubCardsList.ClubCardsDT.FindByClubCardId(ncr.ClubCardId);
                    if (nowr == null)
                        UseClubCardsList.ClubCardsDT.ImportRow(ncr);

                    // Every row flagged IsFirstCard goes through SetPrimiryCard, so if several
                    // rows carry the flag, the last one in the list ends up primary.
                    if (usecardrow.IsFirstCard)
                    {
                        isprimirycard = true;
                        SetPrimiryCard(ncr);
                    }
                }
            }

            //取不到中央会员卡信息，则取对应的本地数据
            if (!isprimirycard && !BillRow.IsClubCardNoNull())
            {
                // First fallback, used when no flagged card was refreshed. If the bill stores a
                // card number, the cached record with that number becomes primary; it is cached
                // data, not a centre refresh. This works only when that number also appears in
                // UseClubCardsList.
                foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow usecardrow in UseClubCardsList)
                {
                    if (usecardrow.ClubCardNo == BillRow.ClubCardNo)
                    {
                        foreach (HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow cardrow in UseClubCardsList.ClubCardsDT)
                        {
                            if (cardrow.ClubCardNo == BillRow.ClubCardNo)
                            {
                                isprimirycard = true;
                                SetPrimiryCard(cardrow);
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            // Last fallback. When the bill has at least one card row, the first record in the
            // ClubCardsDT cache becomes primary, whichever row it belongs to. The two breaks make
            // each loop run at most once.
            if (!isprimirycard)
            {
                foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow usecardrow in UseClubCardsList)
                {
                    foreach (HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow r in MealPromotionClass.UseClubCardsList.ClubCardsDT)
                    {
                        MealPromotionClass.SetPrimiryCard(r);
                        break;
                    }

                    break;
                }
            }

            // With no primary card, the customer comes from the bill. GetACustomer is called with
            // false, and again with true if the first call returns nothing. The company is loaded
            // only when the customer has a CompanyId.
            if (PrimiryCardRow == null && !BillRow.IsCustomerIdNull())
            {
                CustomerRow = customer.GetACustomer(BillRow.CustomerId,false);
                if (CustomerRow == null)
                    CustomerRow = customer.GetACustomer(BillRow.CustomerId, true);

                if (CustomerRow != null && !CustomerRow.IsCompanyIdNull())
                    CompanyRow = company.GetACompany(CustomerRow.CompanyId);
            }
        }

        /// <summary>
        /// 获取活动相关数据表且相应的数据表赋值:初始化本餐台可进行的所有活动，获取本餐台内的礼包记录
        /// </summary>
        public static void GetPromotionBaseInfo()           //根据本台位情况，获取相关的活动信息
        {
            // New adapters are made on each call. Only promotions of PromotionType 4 get child
            // data, and SendGifts likewise looks only at that type.
            OP_Promotion4ContactsTableAdapter contactsTA = new OP_Promotion4ContactsTableAdapter();
            OP_Promotion4ChargeTableAdapter chargeTA = new OP_Promotion4ChargeTableAdapter();
            OP_ProCharge4FoodTypeTableAdapter foodtypeTA = new OP_ProCharge4FoodTypeTableAdapter();
            OP_ProCharge4GiftsTableAdapter chargegiftTA = new OP_ProCharge4GiftsTableAdapter();
            OP_Promotion4FoodTableAdapter promotionfoodTA = new OP_Promotion4FoodTableAdapter();
            OP_ProFood4GiftsTableAdapter profoodTA = new OP_ProFood4GiftsTableAdapter();
            OP_Promotion4TimeTableAdapter promotiontimeTA = new OP_Promotion4TimeTableAdapter();
            OP_ProTime4GiftsTableAdapter protimeTA = new OP_ProTime4GiftsTableAdapter();

            foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_PromotionRow row in PromotionDT)
            {
                if (row.PromotionType == 4)                                                                          //赠礼模式   
                {
                    // Contacts are needed only for CustomerType 8, where SendGifts checks the
                    // chosen customer against them.
                    if (row.CustomerType == 8)
                        row.ContactsDT = contactsTA.GetDataByPromotionId(row.OP_PromotionOID);

                    // ChargeType picks the kind of threshold. Type 1 loads amount tiers with their
                    // food types and gifts, type 2 loads dish tiers with gifts, and type 4 loads
                    // position tiers with gifts. Any other value loads nothing, and SendGifts then
                    // grants nothing for it.
                    switch (row.ChargeType)
                    {
                        case 1:                                                                                      //满金额赠礼模式，获取赠品配置信息
                            row.ChargeDT = chargeTA.GetData(row.OP_PromotionOID);
                            foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Promotion4ChargeRow mCrow in row.ChargeDT)
                            {
                                mCrow.FoodTypeDT = foodtypeTA.GetData(mCrow.OP_Promotion4ChargeOID);
                                mCrow.Charge4GiftsDT = chargegiftTA.GetData(mCrow.OP_Promotion4ChargeOID);
                            }
                            break;
                        case 2:                                                                                     //满菜量赠礼模式，获取赠品配置信息
                            row.FoodDT = promotionfoodTA.GetData(row.OP_PromotionOID);
                            foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Promotion4FoodRow mCrow in row.FoodDT)
                            {
                                mCrow.Food4GiftsDT = profoodTA.GetData(mCrow.OP_Promotion4FoodOID);
                            }
                            break;
                        case 4:                                                                                     //满排位数赠礼模式，获取赠品配置信息
                            row.TimeDT = promotiontimeTA.GetData(row.OP_PromotionOID);
                            foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Promotion4TimeRow mCrow in row.TimeDT)
                            {
                                mCrow.Time4GiftsDT = protimeTA.GetData(mCrow.OP_Promotion4TimeOID);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 从数据中心下载本会员卡的礼包记录:如果该配置仅能使用一次，则在传送时进行判断处理
        /// </summary>
        /// <param name="cardid"></param>
        public static void GetGiftsListFromCenter(Guid cardid)
        {
            // Merges the centre's gift rows for cardid into GiftsListDT and saves them. The outer
            // loop runs once per card row of the bill and fetches the gifts of cardid on each
            // pass; rows merged on an earlier pass are found by ID and skipped. With no card rows,
            // nothing is fetched or saved.
            HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable inCenterDT = new HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable();
            foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow r in UseClubCardsList)
            {
                inCenterDT = upcenter.GetCustomerGiftByClubCardId(cardid);

                // A null answer from the centre ends the whole method before the save below. This
                // also holds on a later pass, after rows have already been merged.
                if (inCenterDT == null)
                    return;

                if (inCenterDT.Rows.Count > 0)                                                        //获取中心数据 
                {
                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow row in inCenterDT)
                    {
                        bool isIn = false;
                        // Rows already held under this ID, whether loaded for the bill or merged
                        // earlier, are left untouched.
                        HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow extendrow = GiftsListDT.FindByID(row.ID);

                        if (extendrow != null)
                            isIn = true;

                        if (isIn)
                            continue;

                        // Next the local database is checked by ID. An ID unknown locally is new
                        // and is imported from the centre. A known ID brings in the local copy
                        // only when its GiftsStatus is 1; otherwise the centre row is ignored.
                        HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable temp = giftlistTA.GetDataById(row.ID);

                        HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow temprow = null;
                        if (temp.Rows.Count > 0)
                            temprow = (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow)temp.Rows[0];

                        //无本记录则插入数据
                        if (temprow == null)
                        {
                            GiftsListDT.ImportRow(row);       //添加卡中礼包信息                      

                            HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow giftrow = GiftsListDT.FindByID(row.ID);
                            giftrow.IsDowned = true;

                            // ImportRow keeps the state the row had in the centre table. Forcing
                            // Added makes the giftlistTA.Update below insert the row locally
                            // instead of updating a row that is not stored there.
                            if (giftrow.RowState != DataRowState.Added)                     //记录下载不在发生更改以外的处理
                                giftrow.SetAdded();
                        }
                        else                                                                        //非使用过不访问，使用过则导入否则处理
                        {
                            if (temprow.GiftsStatus == 1)
                            {
                                GiftsListDT.ImportRow(temprow);
                            }
                        }

                    }
                }

                // Saves every pending change in GiftsListDT, not only the rows merged here.
                giftlistTA.Update(GiftsListDT);                                   //插入中央礼包记录获取的数据
            }
        }

        /// <summary>
        /// 账单汇总确认的时候判断是否能够赠送礼包
        /// </summary>
        public static void SendGifts()
        {
            // alist collects the candidate gift rows of this run only. They are compared with
            // GiftsListDT at the end, and nothing is written to the database here, so
            // SaveGilftsList must follow for new rows to persist. One server time stamps all rows
            // of the run.
            HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable alist = new HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable();
            DateTime ServerDateTime = HsHotelEnvironment.GetServerDatetime();

            // Only promotions of PromotionType 4 are considered. A continue inside the
            // customer-type switch below moves on to the next promotion.
            foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_PromotionRow hits4row in PromotionDT)
            {
                if (hits4row.PromotionType == 4)                                                                    //赠礼模式
                {
                    // Customer type 1 needs a primary card. Type 2 needs a customer chosen with no
                    // cards on the bill at all. Type 8 skips a chosen customer who is not in the
                    // contact list. Types 3 and 4 never filter.
                    switch (hits4row.CustomerType)
                    {
                        case 1:                                                                                     //会员
                            if (PrimiryCardRow == null)
                                continue;
                            break;
                        case 2:                                                                                     //非会员
                            if (PrimiryCardRow != null || UseClubCardsList.Rows.Count > 0)
                                continue;
                            if (CustomerRow == null)
                                continue;
                            break;
                        case 8:                                                                                    //指定联系人
                            if (CustomerRow != null)
                            {
                                bool isin = false;
                                foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Promotion4ContactsRow row in hits4row.ContactsDT)
                                {
                                    if (row.ContactId == CustomerRow.Id)
                                    {
                                        isin = true;
                                        break;
                                    }
                                }
                                if (!isin)
                                    continue;
                            }
                            break;
                        case 3:
                            break;
                        case 4:
                            break;
                    }

                    // Every branch grants per met tier. It adds gift4row.Count copies of each gift
                    // the tier lists, each copy a new row with a fresh ID, the tier id in ChargeId
                    // and GiftsStatus 1.
                    switch (hits4row.ChargeType)
                    {
                        case 1:                                                                                         //满金额赠礼模式，获取赠品配置信息
                            decimal fs = 0;
                            foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Promotion4ChargeRow mCrow in hits4row.ChargeDT)
                            {
                                // Amount tier: the total of qualifying dishes whose food type
                                // belongs to the tier is compared with ChargeAmount. Every tier
                                // reached grants its gifts. Example: with tiers at 200 and 500 and
                                // a total of 600, both tiers grant.
                                fs = ComputeCharge(mCrow.FoodTypeDT);

                                if (fs < mCrow.ChargeAmount)
                                    continue;

                                //当前传入的点菜列表中赠品与本次需要赠送的赠品不同则继续执行
                                foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_ProCharge4GiftsRow gift4row in mCrow.Charge4GiftsDT)
                                {
                                    //判断对应的礼包是否已经发过
                                    HsHotelDAL.MealDAL.PromotionDataSet.OP_GiftsRow gifsrow = GiftDT.FindByOP_GiftsOID(gift4row.OP_GiftsOID);

                                    bool iscansend = true;

                                    // Checks for conflicts with candidates already in alist,
                                    // newest first, among rows of the same gift type. A row from
                                    // the same promotion allows the gift and ends the scan. A row
                                    // from another promotion whose VolidDayNum is no larger blocks
                                    // the gift. A row with a larger VolidDayNum is removed and the
                                    // scan goes on. Example: promotion A (VolidDayNum 3) added a
                                    // coupon. Promotion B (5) is then blocked, while promotion C
                                    // (1) removes A's coupon rows and adds its own.
                                    for (int i = alist.Rows.Count - 1; i >= 0; i--)
                                    {
                                        HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow mgl = alist[i];

                                        if (mgl.GiftsType == gifsrow.GiftsType)
                                        {
                                            if (mgl.OP_PromotionOID == hits4row.OP_PromotionOID)
                                            {
                                                iscansend = true;
                                                break;
                                            }
                                            else
                                            {
                                                if (mgl.VolidDayNum <= hits4row.VolidDayNum)
                                                {
                                                    iscansend = false;
                                                    break;
                                                }
                                                else
                                                {
                                                    if (mgl.VolidDayNum > hits4row.VolidDayNum)
                                                        alist.RemoveMeal_GiftsListRow(mgl);
                                                }
                                            }
                                        }
                                    }

                                    if (iscansend)
                                    {
                                        for (int i = 1; i <= gift4row.Count; i++)
                                        {
                                            HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow sendrow = alist.NewMeal_GiftsListRow();

                                            sendrow.ID = Guid.NewGuid();
                                            sendrow.OP_PromotionOID = hits4row.OP_PromotionOID;
                                            sendrow.VolidDayNum = hits4row.VolidDayNum;
                                            sendrow.ChargeId = gift4row.OP_Promotion4ChargeOID;
                                            // A primary card stamps its id on the gift, plus its
                                            // owner as CustomerId when the card is named. Without
                                            // a primary card, both fields stay unset.
                                            if (PrimiryCardRow != null)
                                            {
                                                sendrow.ClubcardId = PrimiryCardRow.ClubCardId;
                                                if (!PrimiryCardRow.IsOwnerIdNull())
                                                    sendrow.CustomerId = PrimiryCardRow.OwnerId;
                                            }
                                            sendrow.GiftId = gift4row.OP_GiftsOID;
                                            sendrow.GiftsType = gifsrow.GiftsType;
                                            sendrow.LimitUse = gift4row.Limituse;
                                            sendrow.SendBillId = BillRow.Id;
                                            sendrow.SendTime = ServerDateTime;
                                            sendrow.SendOperatorId = HsHotelEnvironment.CurrentOperator.Id;
                                            // ValidityDateType 2 makes validity relative: it
                                            // starts one minute before the arrangement time and
                                            // ends ValidityDate4DayNumber days after it. Example:
                                            // arranged at 18:30 with 7 days gives 18:29 that day
                                            // through 18:30 seven days later. Any other type
                                            // copies the package's fixed dates.
                                            switch (gifsrow.ValidityDateType)
                                            {
                                                case 2:
                                                    sendrow.ValidityDate4Begin = ArrTableRow.ArrangeDatetime.AddMinutes(-1);
                                                    sendrow.ValidityDate4End = ArrTableRow.ArrangeDatetime.AddDays(gifsrow.ValidityDate4DayNumber);
                                                    break;
                                                default:
                                                    sendrow.ValidityDate4Begin = gifsrow.ValidityDate4Begin;
                                                    sendrow.ValidityDate4End = gifsrow.ValidityDate4End;
                                                    break;
                                            }
                                            // New gifts start with GiftsStatus 1 and IsDowned
                                            // false. CheckCardGifts later counts both status 1
                                            // rows and rows made on this bill with IsDowned false
                                            // as gifts tied to the card.
                                            sendrow.GiftsStatus = 1;
                                            sendrow.IsUpdate = false;
                                            sendrow.IsDowned = false;

                                            alist.AddMeal_GiftsListRow(sendrow);
                                        }
                                    }
                                }
                            }
                            break;
                        case 2:                                                                                     //满菜量赠礼模式，获取赠品配置信息
                            int foodsqy = 0;
                            foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Promotion4FoodRow mCrow in hits4row.FoodDT)
                            {
                                // Dish tier: ComputeFoodNum gives how many whole multiples of the
                                // tier's Quantity were ordered, and each multiple grants the
                                // tier's gifts again. Example: 5 portions against a Quantity of 2
                                // make 2 rounds, so a gift with Count 1 yields two rows. Zero
                                // multiples skip the tier.
                                foodsqy = ComputeFoodNum(mCrow.FoodId, mCrow.Quantity);

                                if (foodsqy < 1)
                                    continue;

                                //当前传入的点菜列表中赠品与本次需要赠送的赠品不同则继续执行
                                for (int i = 1; i <= foodsqy; i++)
                                {
                                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_ProFood4GiftsRow gift4row in mCrow.Food4GiftsDT)
                                    {
                                        //判断对应的礼包是否已经发过
                                        HsHotelDAL.MealDAL.PromotionDataSet.OP_GiftsRow gifsrow = GiftDT.FindByOP_GiftsOID(gift4row.OP_GiftsOID);

                                        bool iscansend = true;
                                        // From the second round on, the scan meets this
                                        // promotion's own earlier row first and allows the gift,
                                        // so repeated rounds do not block each other.
                                        for (int j = alist.Rows.Count - 1; j >= 0; j--)
                                        {
                                            HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow mgl = alist[j];

                                            if (mgl.GiftsType == gifsrow.GiftsType)
                                            {
                                                if (mgl.OP_PromotionOID == hits4row.OP_PromotionOID)
                                                {
                                                    iscansend = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    if (mgl.VolidDayNum <= hits4row.VolidDayNum)
                                                    {
                                                        iscansend = false;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        if (mgl.VolidDayNum > hits4row.VolidDayNum)
                                                            alist.RemoveMeal_GiftsListRow(mgl);
                                                    }
                                                }
                                            }
                                        }

                                        if (iscansend)
                                        {
                                            for (int mj = 1; mj <= gift4row.Count; mj++)
                                            {
                                                HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow sendrow = alist.NewMeal_GiftsListRow();

                                                sendrow.ID = Guid.NewGuid();
                                                sendrow.OP_PromotionOID = hits4row.OP_PromotionOID;
                                                sendrow.VolidDayNum = hits4row.VolidDayNum;
                                                sendrow.ChargeId = mCrow.OP_Promotion4FoodOID;
                                                if (PrimiryCardRow != null)
                                                {
                                                    sendrow.ClubcardId = PrimiryCardRow.ClubCardId;
                                                    if (!PrimiryCardRow.IsOwnerIdNull())
                                                        sendrow.CustomerId = PrimiryCardRow.OwnerId;
                                                }
                                                sendrow.GiftId = gift4row.OP_GiftsOID;
                                                sendrow.GiftsType = gifsrow.GiftsType;
                                                sendrow.LimitUse = gift4row.Limituse;
                                                sendrow.SendBillId = BillRow.Id;
                                                sendrow.SendTime = ServerDateTime;
                                                sendrow.SendOperatorId = HsHotelEnvironment.CurrentOperator.Id;
                                                switch (gifsrow.ValidityDateType)
                                                {
                                                    case 2:
                                                        sendrow.ValidityDate4Begin = ArrTableRow.ArrangeDatetime.AddMinutes(-1);
                                                        sendrow.ValidityDate4End = ArrTableRow.ArrangeDatetime.AddDays(gifsrow.ValidityDate4DayNumber);
                                                        break;
                                                    default:
                                                        sendrow.ValidityDate4Begin = gifsrow.ValidityDate4Begin;
                                                        sendrow.ValidityDate4End = gifsrow.ValidityDate4End;
                                                        break;
                                                }
                                                sendrow.GiftsStatus = 1;
                                                sendrow.IsUpdate = false;
                                                sendrow.IsDowned = false;

                                                alist.AddMeal_GiftsListRow(sendrow);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case 4:                                                                                     //满排位数赠礼模式，获取赠品配置信息
                            //查出当前餐台表的当前号
                            int? tablenum = giftlistTA.GetTableNumber(BillRow.BusinessDate, BillRow.BusinessHourId, ArrTableRow.ArrangeDatetime);
                            // Position tier: GetTableNumber gives the current number for the
                            // business date, business hour and arrangement time, and a null or
                            // non-positive value counts as 0. Each tier whose LimitCount exceeds
                            // that number grants its gifts. Example: number 3 meets tiers with
                            // LimitCount 5 and 10, but not one with 3.
                            int tcurnum = 0;
                            if (tablenum == null || tablenum < 1)
                                tcurnum = 0;
                            else
                                tcurnum = (int)tablenum;


                            foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Promotion4TimeRow mCrow in hits4row.TimeDT)
                            {
                                if (tcurnum < mCrow.LimitCount)
                                {
                                    //当前传入的点菜列表中赠品与本次需要赠送的赠品不同则继续执行
                                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_ProTime4GiftsRow gift4row in mCrow.Time4GiftsDT)
                                    {
                                        //判断对应的礼包是否已经发过
                                        HsHotelDAL.MealDAL.PromotionDataSet.OP_GiftsRow gifsrow = GiftDT.FindByOP_GiftsOID(gift4row.OP_GiftsOID);

                                        // A gift id that has no header in GiftDT is skipped here.
                                        if (gifsrow != null)
                                        {
                                            bool iscansend = true;

                                            for (int j = alist.Rows.Count - 1; j >= 0; j--)
                                            {
                                                HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow mgl = alist[j];

                                                if (mgl.GiftsType == gifsrow.GiftsType)
                                                {
                                                    if (mgl.OP_PromotionOID == hits4row.OP_PromotionOID)
                                                    {
                                                        iscansend = true;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        if (mgl.VolidDayNum <= hits4row.VolidDayNum)
                                                        {
                                                            iscansend = false;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            if (mgl.VolidDayNum > hits4row.VolidDayNum)
                                                                alist.RemoveMeal_GiftsListRow(mgl);
                                                        }
                                                    }
                                                }
                                            }

                                            if (iscansend)
                                            {
                                                for (int i = 1; i <= gift4row.Count; i++)
                                                {
                                                    HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow sendrow = alist.NewMeal_GiftsListRow();

                                                    sendrow.ID = Guid.NewGuid();
                                                    sendrow.OP_PromotionOID = hits4row.OP_PromotionOID;
                                                    sendrow.VolidDayNum = hits4row.VolidDayNum;
                                                    sendrow.ChargeId = gift4row.OP_Promotion4TimeOID;
                                                    if (PrimiryCardRow != null)
                                                    {
                                                        sendrow.ClubcardId = PrimiryCardRow.ClubCardId;
                                                        if (!PrimiryCardRow.IsOwnerIdNull())
                                                            sendrow.CustomerId = PrimiryCardRow.OwnerId;
                                                    }
                                                    sendrow.GiftId = gift4row.OP_GiftsOID;
                                                    sendrow.GiftsType = gifsrow.GiftsType;
                                                    sendrow.LimitUse = gift4row.Limituse;
                                                    sendrow.SendBillId = BillRow.Id;
                                                    sendrow.SendTime = ServerDateTime;
                                                    sendrow.SendOperatorId = HsHotelEnvironment.CurrentOperator.Id;
                                                    switch (gifsrow.ValidityDateType)
                                                    {
                                                        case 2:
                                                            // Same relative validity as in the other branches,
                                                            // except that it starts one second, not one minute,
                                                            // before the arrangement time.
                                                            sendrow.ValidityDate4Begin = ArrTableRow.ArrangeDatetime.AddSeconds(-1);
                                                            sendrow.ValidityDate4End = ArrTableRow.ArrangeDatetime.AddDays(gifsrow.ValidityDate4DayNumber);
                                                            break;
                                                        default:
                                                            sendrow.ValidityDate4Begin = gifsrow.ValidityDate4Begin;
                                                            sendrow.ValidityDate4End = gifsrow.ValidityDate4End;
                                                            break;
                                                    }
                                                    sendrow.GiftsStatus = 1;
                                                    sendrow.IsUpdate = false;
                                                    sendrow.IsDowned = false;

                                                    alist.AddMeal_GiftsListRow(sendrow);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            //赠送礼包记录
            //检查记录的礼品是否本帐单原有进行整理

            foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow row in alist)
            {
                // Merge step. A candidate is dropped when GiftsListDT already holds a row sent by
                // this bill for the same promotion, tier (ChargeId) and gift, with a SendTime that
                // differs from the candidate's. Held rows with a null ChargeId or SendBillId never
                // match. Surviving candidates are imported, and IsSendGifts is set.
                bool isAlreadyHeld = false;
                foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow srow in GiftsListDT)
                {
                    if (!srow.IsChargeIdNull() && row.OP_PromotionOID == srow.OP_PromotionOID && row.ChargeId == srow.ChargeId && row.GiftId == srow.GiftId && !srow.IsSendBillIdNull() && srow.SendBillId == BillRow.Id)
                    {
                        // Every candidate carries this run's server time, so a matching held row
                        // from an earlier run differs here and counts as already granted.
                        if (row.SendTime != srow.SendTime)
                        {
                            isAlreadyHeld = true;
                            break;
                        }
                    }
                }

                if (!isAlreadyHeld)
                {
                    GiftsListDT.ImportRow(row);
                    IsSendGifts = true;
                }
            }
        }

        /// <summary>
        /// 计算可用点菜金额
        /// </summary>
        /// <param name="mCFoodTypeDT"></param>
        /// <returns></returns>
        public static decimal ComputeCharge(HsHotelDAL.MealDAL.PromotionDataSet.OP_ProCharge4FoodTypeDataTable mCFoodTypeDT)
        {
            // Sums Dues4Food of the qualifying dish lines whose FoodTypeId appears in the tier's
            // food type table; an empty table gives 0. Example: lines of 60 (type A) and 40 (type
            // B) against a tier that lists only A give 60.
            decimal foodsum =  0;

            foreach (HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow ofr in OrderFoodsDT)
            {
                if (!ofr.IsSuitDetail && ofr.OrderFoodCategory == 1 && ofr.IsSubmitted)
                {
                    bool isin=false;
                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_ProCharge4FoodTypeRow row in mCFoodTypeDT)
                    {
                        if (row.FoodTypeId == ofr.FoodTypeId)
                        {
                            isin = true;
                            break;
                        }
                    }
                    if (isin)
                        foodsum = foodsum + ofr.Dues4Food;
                }
            }

            return foodsum;
        }

        /// <summary>
        /// 计算本次可赠送菜量的份数
        /// </summary>
        /// <param name="foodid"></param>
        /// <param name="foodqty"></param>
        /// <returns></returns>
        public static int ComputeFoodNum(Guid foodid, decimal foodqty)
        {
            // Adds up the quantities of qualifying lines for foodid, divides the total by foodqty
            // and rounds down. Example: lines of 2 and 3 portions with foodqty 2 give floor(2.5) =
            // 2. With no such lines the result is 0.
            int ffood = 0;

            decimal fqty = 0;
            foreach (HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow ofr in OrderFoodsDT)
            {
                if (!ofr.IsSuitDetail && ofr.OrderFoodCategory == 1 && ofr.IsSubmitted && ofr.FoodId == foodid)
                {
                    fqty = fqty + ofr.Quantity;
                }
            }

            if (fqty > 0)
            {
                ffood = (int)Math.Floor((fqty / foodqty));
                if (ffood < 1)
                    ffood = 0;
            }
            return ffood;
        }

        /// <summary>
        /// 检查并使用礼包指定页面是否需要显示，并且可以访问
        /// </summary>
        /// <param name="giftRow"></param>
        /// <returns></returns>
        public static bool CheckGiftsEnableUse (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow giftRow)
        {
            //检查有效日期
            if (giftRow.ValidityDate4Begin > ArrTableRow.ArrangeDatetime || giftRow.ValidityDate4End < ArrTableRow.ArrangeDatetime)
                return false;

            //检查使用限定
            if (giftRow.LimitUse == 1 && !giftRow.IsSendBillIdNull())  
            {
                // Before this point, a gift outside its validity dates at the arrangement time has
                // already been rejected. LimitUse 1 ties the gift to the bill that sent it: only
                // that bill may use it, and a row with no sending bill is rejected further down.
                // LimitUse 2 is the reverse: the sending bill may not use it, and any other bill
                // may. Other values set no limit. Ids are compared as text.
                if (giftRow.SendBillId.ToString() != BillRow.Id.ToString())
                    return false;
            }
            if (giftRow.LimitUse == 2 && !giftRow.IsSendBillIdNull())
            {
                if (giftRow.SendBillId.ToString() == BillRow.Id.ToString())
                    return false;
            }
            if (giftRow.LimitUse == 1 && giftRow.IsSendBillIdNull())
            {
                    return false;
            }

            //检查礼包设置有效性
            HsHotelDAL.MealDAL.PromotionDataSet.OP_GiftsRow oGRow = GiftDT.FindByOP_GiftsOID(giftRow.GiftId);
            // The package header must still exist, and the bill's qualifying dish total (FoodSum)
            // must reach its UseLimitMoney.
            if (oGRow == null)
                return false;

            //检查消费满额
            if (oGRow.UseLimitMoney > FoodSum)
                return false;

            // UseDayType 1 sets no day rule, 2 reads a weekday mask and 4 reads a month-day mask.
            // Any other value rejects the gift.
            switch (oGRow.UseDayType)
            {
                case 1:                                     //按时间段
                    break;
                case 2:                                 //按星期
                    if (oGRow.IsUseWeekDayNull())
                        return false;
                    // UseWeekDay is read as one character per day, starting with Monday. DayOfWeek
                    // values 1 to 6 map to indexes 0 to 5, and Sunday (0) maps to index 6.
                    // Example: a Wednesday reads index 2. A "0" there rejects the gift, and any
                    // other character allows it.
                    int cDay = (int)(ArrTableRow.ArrangeDatetime.DayOfWeek);
                    string iWeek = "0";
                    switch (cDay)
                    {
                        case 0:
                            iWeek = oGRow.UseWeekDay.Substring(6, 1);
                            break;
                        default:
                            iWeek = oGRow.UseWeekDay.Substring((cDay - 1), 1);
                            break;
                    }

                    if (iWeek == "0")
                        return false;
                    break;
                case 4:                                  //按月
                    if (oGRow.IsUseMonthDayNull())
                        return false;
                    // UseMonthDay holds one character per day of the month, with day 1 at index 0.
                    // Example: the 15th reads index 14, and a "0" there rejects the gift.
                    int iday = ArrTableRow.ArrangeDatetime.Day;
                    string cmonth = oGRow.UseMonthDay.Substring((iday - 1), 1);
                    if (cmonth == "0")
                        return false;
                    break;
                default:
                    return false;
            }

            //检查使用时间段
            if (oGRow.IsUseTime)
            {
                // With IsUseTime set, the arrangement time must fall inside at least one of four
                // windows, or the gift is rejected. A window counts only when its begin or end is
                // not "00:00". The times are appended to the arrangement date and parsed. If all
                // four windows are unused, the gift is rejected.
                string ofDate = ArrTableRow.ArrangeDatetime.ToString("yyyy-MM-dd ");
                bool nShowform = false;
                if (oGRow.TimeBegin1 != "00:00" || oGRow.TimeEnd1 != "00:00")
                {
                    DateTime bTime = Convert.ToDateTime(ofDate + oGRow.TimeBegin1);
                    DateTime enTime;
                    // An end of "00:00" means midnight at the end of the day. Example: begin 17:00
                    // and end 00:00 with an arrangement at 22:10 gives 17:00 to the next midnight,
                    // which matches. A window such as 22:00 to 02:00 ends before it begins on the
                    // same date, so it matches no time.
                    if (oGRow.TimeEnd1 == "00:00")
                        enTime = Convert.ToDateTime(ofDate + oGRow.TimeEnd1).AddDays(1);
                    else
                        enTime = Convert.ToDateTime(ofDate + oGRow.TimeEnd1);

                    // Both ends of the window are inclusive.
                    if (bTime <= ArrTableRow.ArrangeDatetime && enTime >= ArrTableRow.ArrangeDatetime)
                        nShowform = true;
                }
                // Windows 2 to 4 repeat the same test, and a match in any one of them is enough.
                if (oGRow.TimeBegin2 != "00:00" || oGRow.TimeEnd2 != "00:00")
                {
                    DateTime bTime = Convert.ToDateTime(ofDate + oGRow.TimeBegin2);
                    DateTime enTime;
                    if (oGRow.TimeEnd2 == "00:00")
                        enTime = Convert.ToDateTime(ofDate + oGRow.TimeEnd2).AddDays(1);
                    else
                        enTime = Convert.ToDateTime(ofDate + oGRow.TimeEnd2);

                    if (bTime <= ArrTableRow.ArrangeDatetime && enTime >= ArrTableRow.ArrangeDatetime)
                        nShowform = true;
                }
                if (oGRow.TimeBegin3 != "00:00" || oGRow.TimeEnd3 != "00:00")
                {
                    DateTime bTime = Convert.ToDateTime(ofDate + oGRow.TimeBegin3);
                    DateTime enTime;
                    if (oGRow.TimeEnd3 == "00:00")
                        enTime = Convert.ToDateTime(ofDate + oGRow.TimeEnd3).AddDays(1);
                    else
                        enTime = Convert.ToDateTime(ofDate + oGRow.TimeEnd3);

                    if (bTime <= ArrTableRow.ArrangeDatetime && enTime >= ArrTableRow.ArrangeDatetime)
                        nShowform = true;
                }
                if (oGRow.TimeBegin4 != "00:00" || oGRow.TimeEnd4 != "00:00")
                {
                    DateTime bTime = Convert.ToDateTime(ofDate + oGRow.TimeBegin4);
                    DateTime enTime;
                    if (oGRow.TimeEnd4 == "00:00")
                        enTime = Convert.ToDateTime(ofDate + oGRow.TimeEnd4).AddDays(1);
                    else
                        enTime = Convert.ToDateTime(ofDate + oGRow.TimeEnd4);

                    if (bTime <= ArrTableRow.ArrangeDatetime && enTime >= ArrTableRow.ArrangeDatetime)
                        nShowform = true;
                }
                if (!nShowform)
                    return false;
            }

            return true;
        }
    #endregion

     #region 会员卡和客户数据浏览及修改

        /// <summary>
        /// 根据客户获取本客户账号可用的会员卡
        /// </summary>
        /// <param name="customerid"></param>
        public static  void GetACustomerClubcards(Guid customerid)
        {
            // Adds the customer's cards to the bill without making them payable and pulls their
            // gifts from the centre. Without the Meal_MealGiftGetCustomer permit, it does nothing.
            if (!HsHotelEnvironment.CheckIMSVersionPermit("Meal_MealGiftGetCustomer"))
                return;

            HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsDataTable temp = mclubcard.GetClubCardsByOwnerId(customerid);
            if (temp.Rows.Count > 0)
            {
                foreach (HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow row in temp)
                {
                    bool isexist = false;
                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow existrow in UseClubCardsList)
                    {
                        if (row.ClubCardId == existrow.ClubCardId)
                        {
                            isexist = true;
                            break;
                        }
                    }

                    if (!isexist)
                    {
                        // Cards found by owner start with zero balance and score and IsCanUsePay
                        // false, so they add nothing to CardMoney. AddAPayCard later switches the
                        // flag on and copies in the real balance and score.
                        HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow clubcard= UseClubCardsList.NewUseClubCardsRow();
                        clubcard.Id = Guid.NewGuid();
                        clubcard.ClubCardId = row.ClubCardId;
                        clubcard.ClubCardNo = row.ClubCardNo;
                        clubcard.ClubCardType = row.ClubCardTypeId;
                        clubcard.OwnerId = row.OwnerId;
                        clubcard.Balance = 0m;
                        clubcard.Score = 0m;
                        clubcard.UseBalance = 0m;
                        clubcard.UseScore = 0m;
                        clubcard.IsCanUsePay = false;
                        clubcard.IsFirstCard = false;
                        clubcard.BillId = BillRow.Id;
                        clubcard.IsSaving = row.IsSaving;
                        clubcard.IsScore = row.IsScore;


                        UseClubCardsList.AddUseClubCardsRow(clubcard);


                        HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow nr= UseClubCardsList.ClubCardsDT.FindByClubCardId(row.ClubCardId);
                        if (nr == null)
                            UseClubCardsList.ClubCardsDT.ImportRow(row);

                        // The gift download runs for each newly added card. It relies on upcenter
                        // being set by SetPromotionBaseInfo, and it saves GiftsListDT.
                        GetGiftsListFromCenter(row.ClubCardId);               //下载数据中心的礼包记录
                    }
                }
            }
        }

        /// <summary>
        /// 在给定会员卡号的情况下检查并且账单对应的使用表中加入本会员卡的信息
        /// </summary>
        /// <param name="addRow"></param>
        /// <returns></returns>
        public static bool AddAPayCard(HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow addRow)
        {
            // Returns true when the card is now usable for payment on the bill, and false when it
            // is refused. A null card is refused at once.
            if (addRow == null)
                return false;

            // A card already payable is refused as a duplicate, but the check does not apply in
            // IsPdaClubCardPay mode. A card that is present but not payable, such as one added by
            // GetACustomerClubcards, is switched on with the balance and score from addRow, and no
            // new row is made.
            foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow usecardrow in UseClubCardsList)
            {
                if (usecardrow.ClubCardId == addRow.ClubCardId && usecardrow.IsCanUsePay && !EnvironmentClass.IsPdaClubCardPay)
                {
                    HshotelMessage.CheckInformationMessage("会员卡" + addRow.ClubCardNo + "已经在会员卡列表中，不能重复录入");
                    return false;
                }
                if (usecardrow.ClubCardId == addRow.ClubCardId && !usecardrow.IsCanUsePay)
                {
                    usecardrow.IsCanUsePay = true;
                    usecardrow.Balance = addRow.Balance;
                    usecardrow.Score = addRow.Score;
                    return true;
                }
            }

            //如果不允许使用不同用户的卡提示 
            if (PrimiryCardRow != null && !PrimiryCardRow.IsOwnerIdNull() && !addRow.IsOwnerIdNull() 
                                      && !MealEnvironment.IsUseDifferentOwnerCardPay && PrimiryCardRow.OwnerId != addRow.OwnerId)
            {
                // Owner rules apply only when there is a primary card and both owners are known.
                // Cards of different owners are refused unless
                // MealEnvironment.IsUseDifferentOwnerCardPay allows them. In IsPdaClubCardPay mode
                // this refusal, and the next one, throws instead of showing a message.
                if (!EnvironmentClass.IsPdaClubCardPay)
                {
                    HshotelMessage.CheckInformationMessage("不能使用不同客户的会员卡");
                    return false;
                }
                else
                {
                    throw new Exception("不能使用不同客户的会员卡");
                }
            }
            //不允许使用未记名卡与记名卡进行支付
            if (PrimiryCardRow != null && !PrimiryCardRow.IsOwnerIdNull() && addRow.IsOwnerIdNull() && !MealEnvironment.IsUseUnAndRigistCard)
            {
                if (!EnvironmentClass.IsPdaClubCardPay)
                {
                    HshotelMessage.CheckInformationMessage("不能同时使用记名卡与未记名卡同时结账");
                    return false;
                }
                else
                {
                    throw new Exception("不能同时使用记名卡与未记名卡同时结账");
                }
            }
            // Covers the opposite mix, an unnamed primary card with a named new card, which is
            // refused unless IsUseUnAndRigistCard is set. This refusal always shows a message and
            // returns false, even in IsPdaClubCardPay mode.
            if (PrimiryCardRow != null && PrimiryCardRow.IsOwnerIdNull() && !addRow.IsOwnerIdNull() && !MealEnvironment.IsUseUnAndRigistCard)
            {
                HshotelMessage.CheckInformationMessage("不能同时使用记名卡与未记名卡同时结账");
                return false;
            }

            // Creates a new payable row with the card's current balance and score and nothing used
            // yet. The full card record also goes into the ClubCardsDT cache if it is not already
            // there.
            HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow  clubcard=UseClubCardsList.NewUseClubCardsRow();
            clubcard.Id=Guid.NewGuid();
            clubcard.ClubCardId=addRow.ClubCardId;
            clubcard.ClubCardNo=addRow.ClubCardNo;
            clubcard.ClubCardType=addRow.ClubCardTypeId;
            if (!addRow.IsOwnerIdNull())
                clubcard.OwnerId = addRow.OwnerId;
            clubcard.Balance=addRow.Balance;
            clubcard.Score=addRow.Score;
            clubcard.UseBalance=0m;
            clubcard.UseScore=0m;
            clubcard.IsCanUsePay=true;
            clubcard.IsFirstCard=false;
            clubcard.BillId=BillRow.Id;
            clubcard.IsSaving=addRow.IsSaving;
            clubcard.IsScore=addRow.IsScore;

            UseClubCardsList.AddUseClubCardsRow(clubcard);

            //加入会员信息表
            HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow nr = UseClubCardsList.ClubCardsDT.FindByClubCardId(addRow.ClubCardId);
            if (nr == null)
                UseClubCardsList.ClubCardsDT.ImportRow(addRow);              

            // On a bill without a primary card, the first card added becomes primary. That can
            // also bring in a card whose number starts with WX and load the customer.
            if (PrimiryCardRow == null)
                SetPrimiryCard(addRow);

            return true;
        }

        /// <summary>
        /// 添加一个会员卡作为首选会员卡
        /// </summary>
        /// <param name="cardRow"></param>
        public static void SetPrimiryCard(HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow cardRow)
        {
            // Makes cardRow, or a card linked to it, the bill's primary card, moves the
            // IsFirstCard flag onto it, and reloads the customer and company from its owner. A
            // null card changes nothing.
            if (cardRow == null)
                return;

            // Applies when IsUseWeiXinSendCardModel is on and the chosen card is named and its
            // number does not start with WX. In that case, the owner's first card whose number
            // starts with WX, in any letter case, is fetched from the centre and used instead.
            // Numbers of two characters or fewer are not swapped.
            if (MealEnvironment.IsUseWeiXinSendCardModel && !cardRow.IsOwnerIdNull() && cardRow.ClubCardNo.Length >2 && cardRow.ClubCardNo.Substring(0, 2).ToUpper() != "WX")
            {
                HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsDataTable clubcards = mclubcard.GetClubCardsByOwnerId(cardRow.OwnerId);

                HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow clubcardrow=null;
                foreach (HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow r in clubcards)
                {
                    if (r.ClubCardNo.Length > 2 && r.ClubCardNo.Substring(0,2).ToUpper() == "WX")
                    {
                        clubcardrow = mclubcard.GetAClubCardFromCenter(r.ClubCardNo);
                        break;
                    }
                }

                if (clubcardrow != null)
                {
                    bool isin = false;
                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow lr in UseClubCardsList)
                    {
                        if (lr.ClubCardId == clubcardrow.ClubCardId)
                        {
                            isin = true;
                            break;
                        }
                    }

                    // The linked card joins the bill as a non-payable row, and its record is added
                    // to the cache.
                    if (!isin)
                    {
                        HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow clubcard = UseClubCardsList.NewUseClubCardsRow();
                        clubcard.Id = Guid.NewGuid();
                        clubcard.ClubCardId = clubcardrow.ClubCardId;
                        clubcard.ClubCardNo = clubcardrow.ClubCardNo;
                        clubcard.ClubCardType = clubcardrow.ClubCardTypeId;
                        if (!clubcardrow.IsOwnerIdNull())
                            clubcard.OwnerId = clubcardrow.OwnerId;
                        clubcard.Balance = clubcardrow.Balance;
                        clubcard.Score = clubcardrow.Score;
                        clubcard.UseBalance = 0m;
                        clubcard.UseScore = 0m;
                        clubcard.IsCanUsePay = false;
                        clubcard.IsFirstCard = false;
                        clubcard.BillId = BillRow.Id;
                        clubcard.IsSaving = clubcardrow.IsSaving;
                        clubcard.IsScore = clubcardrow.IsScore;

                        UseClubCardsList.AddUseClubCardsRow(clubcard);

                        //加入会员信息表
                        HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow nr = UseClubCardsList.ClubCardsDT.FindByClubCardId(clubcardrow.ClubCardId);
                        if (nr == null)
                            UseClubCardsList.ClubCardsDT.ImportRow(clubcardrow);
                    }

                    if (clubcardrow != null)
                        cardRow = clubcardrow;
                }
            }

            PrimiryCardRow = cardRow;

            // Clears IsFirstCard on rows with other card ids and sets it on rows with the primary
            // card's number, so the flag moves to this card.
            foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow uscrow in UseClubCardsList)
            {
                if (uscrow.ClubCardId != cardRow.ClubCardId)
                {
                    if (uscrow.IsFirstCard)
                        uscrow.IsFirstCard = false;
                }
                if (uscrow.ClubCardNo == cardRow.ClubCardNo)
                {
                    uscrow.IsFirstCard = true;
                }
            }

            // Customer and company are reset. For a named card they are reloaded from the owner.
            // An unnamed primary card leaves the bill with no customer or company.
            CustomerRow = null;                                                     //本帐单的客户信息更新
            CompanyRow = null;
            if (!PrimiryCardRow.IsOwnerIdNull())
            {
                if (CustomerRow != null && (CustomerRow.Id == PrimiryCardRow.OwnerId))
                    return;

                CustomerRow = customer.GetACustomer(PrimiryCardRow.OwnerId, false);
                if (!CustomerRow.IsCompanyIdNull())
                    CompanyRow = company.GetACompany(CustomerRow.CompanyId);
                else
                    CompanyRow = null;
               
            }
        }

        #endregion

     #region 删除或取消会员卡及礼包

        /// <summary>
        /// 移除一个会员卡，移除后如果原来发放了礼包，会导致礼包取消，或者运行返回false
        /// </summary>
        /// <param name="mCardNo"></param>
        /// <returns></returns>
        public static bool RemoveACard(string mCardNo)
        {
            // Removes the card numbered mCardNo from the bill and cancels its gifts. It refuses,
            // with a message, when the card was used for a score exchange on this bill. It also
            // refuses when score granted by the card's score gifts exceeds its current centre
            // score, or when the user declines the confirmation.
            HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow removecard=null;
            CRM.ScoreAdjustment cc = new Obneza.CRM.ScoreAdjustment();

            foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow r in UseClubCardsList)
            {
                if (r.ClubCardNo == mCardNo)
                {
                    removecard = r;
                    break;
                }
            }

            // The card is found by number. Its id then decides whether it is the primary card and
            // which gift rows belong to it.
            Guid cardid = removecard.ClubCardId;
            bool isprimiry = false;
            if (PrimiryCardRow != null && cardid == PrimiryCardRow.ClubCardId)
                isprimiry = true;
            
            //取消会员卡操作
            if (MealPromotionClass.CheckACardExchange(removecard.ClubCardId))
            {
                HshotelMessage.CheckInformationMessage("会员卡 "+mCardNo+" 进行了积分兑换，不能移除");
                return false;
            }

            // CheckCardGifts decides whether the card has gifts to cancel. CheckCardScore decides
            // whether the score those gifts granted can still be taken back.
            bool isuseGift = CheckCardGifts(removecard.ClubCardId);
            if (isuseGift)
            {
                if (!CheckCardScore(removecard.ClubCardId, removecard.ClubCardNo))
                {
                    HshotelMessage.CheckInformationMessage("会员卡 " + mCardNo + " 使用了积分礼包，发放的积分已经被使用，不能移除本卡");
                    return false;
                }

                if (!HshotelMessage.DeleteQueryMessage("会员卡 " + mCardNo + " 发放或使用了礼包，移除会员卡后将取消这些礼包，是否继续"))
                {
                    return false;
                }
            }

            // The card row is deleted and the list saved at once, before any gift row is touched.
            removecard.Delete();
            usecardTA.Update(UseClubCardsList);

            // The cached record with the same number is removed too, so later lookups in the cache
            // no longer find the card.
            foreach (HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow ccr in UseClubCardsList.ClubCardsDT)
            {
                if (ccr.ClubCardNo == mCardNo)
                {
                    UseClubCardsList.ClubCardsDT.RemoveV_ClubCardsRow(ccr);
                    break;
                }
            }

            //取消礼包处理
            if (isuseGift)
            {
                // Walks backwards because calling Delete on a row still in the Added state removes
                // it from the table at once. Each of the card's gifts is deleted. A used score
                // gift (GiftsStatus 2, GiftsType 16) first takes its Score back from the card
                // through AdjustScore with a negative amount. Example: a used gift worth 100
                // points adjusts the card by -100.
                for (int i = GiftsListDT.Rows.Count - 1; i >= 0; i--)
                {
                    HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow r = GiftsListDT[i];
                    if (!r.IsClubcardIdNull() && r.ClubcardId == cardid)
                    {
                        if (r.GiftsStatus == 2 && r.GiftsType==16)
                        {
                            foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4ScoreRow scorerow in GiftScoreDT )
                            {
                                if(scorerow.OP_GiftsOID==r.GiftId)
                                {
                                    cc.AdjustScore(mCardNo,null,-(decimal)scorerow.Score,"取消积分礼包");

                                    break;
                                }
                            }
                        }
                        r.Delete();
                    }
                }

                giftlistTA.Update(GiftsListDT);
            }

            //检查并处理首选会员卡
            if (isprimiry)
            {
                // Removing the primary card also detaches the customer and company from the bill
                // and leaves no primary card. A DiscountCategory of 4 or 1 falls back to 0.
                PrimiryCardRow = null;
                CustomerRow = null;
                CompanyRow = null;
                BillRow.SetClubCardNoNull();
                BillRow.SetClubCardTypeIdNull();
                BillRow.SetCustomerIdNull();
                BillRow.SetCompanyIdNull();
                if (BillRow.DiscountCategory == 4 || BillRow.DiscountCategory == 1)
                    BillRow.DiscountCategory = 0;               //有时候操作 5 4 出菜后，进行整单折扣元，帐单就会异常
            }

            return true;
        }

        //清除本账单中会员卡的支付信息
        public static void ClearCardPayInfo()
        {
            // Folds the amounts set against this bill into the balances. Example: Balance 500 with
            // UseBalance 120 becomes Balance 380 with UseBalance 0. Only payable cards with a
            // positive UseBalance change.
            foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow usecardrow in UseClubCardsList)
            {
                if (usecardrow.IsCanUsePay && usecardrow.UseBalance > 0)
                {
                    usecardrow.Balance = usecardrow.Balance - usecardrow.UseBalance;
                    usecardrow.UseBalance = 0;
                }
            }
        }
    #endregion

        

     #region 数据处理

        /// <summary>
        /// 清除本类中的数据值
        /// </summary>
        public static void ClearThisClassInfo()
        {
            // Drops the bill, arrangement, orders, primary card, customer, company and score
            // exchange flag, and resets the card, promotion and gift tables. The gift
            // configuration tables, upcenter and IsSendGifts keep their values.
            BillRow = null;
            ArrTableRow = null;
            OrderFoodsDT = null;

            PrimiryCardRow = null;
            CustomerRow = null;
            CompanyRow = null;

            IsScoreExchange = false;

            UseClubCardsList.Reset();
            PromotionDT.Reset();                      
            GiftsListDT.Reset();  
            UseClubCardsList.Reset();   

        }

        /// <summary>
        /// 保存会员卡数据
        /// </summary>
        public static void SaveClubCardList()
        {
            // An empty list is not saved. A save error is shown as a message and not rethrown, so
            // the method returns normally either way.
            if (UseClubCardsList.Rows.Count < 1)
                return;

            try
            {
                usecardTA.Update(UseClubCardsList);
            }
            catch (Exception ex)
            {
                HshotelMessage.CheckInformationMessage(ex.Message);
            }
        }

        /// <summary>
        /// Saves GiftsListDT in the same way SaveClubCardList saves the card list: skips an empty
        /// table and shows any error as a message.
        /// </summary>
        public static void SaveGilftsList()
        {
            if (GiftsListDT.Rows.Count < 1)
                return;

            try
            {
                giftlistTA.Update(GiftsListDT);
            }
            catch (Exception ex)
            { 
                HshotelMessage.CheckInformationMessage(ex.Message);
            }
        }

        /// <summary>
        /// True when the database reports at least one score exchange for this bill and card. A
        /// null count means none.
        /// </summary>
        public static bool CheckACardExchange(Guid ClubcardId)
        {
            bool n = false;
            int? exchangecount = usecardTA.CheckACardExchange(BillRow.Id, ClubcardId);
            if (exchangecount == null || exchangecount < 1)
                n = false;
            else
                n = true;

            return n;
        }

        /// <summary>
        /// True when the card has a gift with GiftsStatus 1, or a gift created on this bill
        /// (IsDowned false and SendBillId equal to the bill). Rows without a card id are ignored.
        /// </summary>
        public static bool CheckCardGifts(Guid Cardid)
        {
            bool n = false;
            foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow row in GiftsListDT)
            {

                if (!row.IsClubcardIdNull())
                {
                    if (row.ClubcardId == Cardid && row.GiftsStatus == 1)
                    {
                        n = true;
                        break;
                    }
                    else if (row.ClubcardId == Cardid && !row.IsDowned && row.SendBillId == BillRow.Id)              //本单产生的记录
                    {
                        n = true;
                        break;
                    }
                }
            }

            return n;
        }

        /// <summary>
        /// Adds up the Score of every used score gift (GiftsStatus 2, GiftsType 16) on the card
        /// and, if the sum is positive, compares it with the card's score at the centre. Example:
        /// 200 granted against 150 left returns false, and 200 against 300 returns true. A card the
        /// centre cannot find also returns false. With nothing granted, no lookup is made.
        /// </summary>
        public static bool CheckCardScore(Guid Cardid,string mCardNo)
        {
            bool isok = true;

            decimal grantscore = 0;
            foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow giftrow in GiftsListDT)
            {
                if (!giftrow.IsClubcardIdNull() && giftrow.ClubcardId == Cardid && giftrow.GiftsStatus == 2 && giftrow.GiftsType == 16)
                {
                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4ScoreRow r in GiftScoreDT)
                    {
                        if (r.OP_GiftsOID == giftrow.GiftId)
                        {
                            grantscore += (decimal)r.Score;
                            break;
                        }
                    }
                }
            }

            if (grantscore > 0)
            {
                HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow ncr = mclubcard.GetAClubCardFromCenter(mCardNo);
                if (ncr == null || grantscore > ncr.Score)
                    return false;
            }

            return isok;
        }

     #endregion


        /// <summary>
        /// Checks whether the bill's customer may be replaced; with no customer it allows the
        /// change. Each card owned by the current customer is checked. A score exchange refuses at
        /// once, and a card with gifts must pass CheckCardScore. If any card has gifts, the user
        /// must confirm once.
        /// </summary>
        public static bool CheckChangeCustomer()
        {
            if (CustomerRow == null)
                return true;

            bool n = false;
            foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow r in UseClubCardsList)
            {
                if (!r.IsOwnerIdNull() && r.OwnerId == CustomerRow.Id)
                {
                    if (CheckACardExchange(r.ClubCardId))
                    {
                        HshotelMessage.CheckInformationMessage("已经使用了积分兑换菜例，不能更换联系人");
                        return false;
                    }

                    bool isuseGift = CheckCardGifts(r.ClubCardId);
                    if (isuseGift)
                    {
                        n=true;
                        if (!CheckCardScore(r.ClubCardId, r.ClubCardNo))
                        {
                            HshotelMessage.CheckInformationMessage("会员卡 " + r.ClubCardNo + " 使用了积分礼包，发放的积分已经被使用，不能移除本卡");
                            return false;
                        }
                    }
                }
            }

            if (n)
            {
                if (!HshotelMessage.DeleteQueryMessage("联系人发放或使用了礼包，更改联系人后将取消这些礼包，是否继续"))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces the bill's customer. The old customer's cards leave the bill with their gifts,
        /// used score gifts are reversed, and both lists are saved. Then the bill's card, customer
        /// and company fields are cleared. For a new customer, the remaining cards are refreshed,
        /// and those the new customer owns become primary. This method asks nothing, so
        /// CheckChangeCustomer must run first.
        /// </summary>
        public static void ChangeCustomer(HsHotelDAL.CRMDAL.CustomersRelationsDataSet.CustomersRow newCustomerRow,bool IsRemoveCard)
        {
            CRM.ScoreAdjustment cc = new Obneza.CRM.ScoreAdjustment();
            if (CustomerRow != null)
            {
                // Loops backwards because deleting a row added in this session removes it from the
                // table at once.
                for (int j = UseClubCardsList.Rows.Count - 1; j >= 0; j--)
                {
                    HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow r = UseClubCardsList[j];
                    if (r.IsOwnerIdNull())
                        continue;

                    if (r.OwnerId == CustomerRow.Id)
                    {
                        // IsRemoveCard only decides whether the cached card record is dropped. The
                        // card row itself is deleted either way.
                        if (IsRemoveCard)
                        {
                            foreach (HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow ccr in UseClubCardsList.ClubCardsDT)
                            {
                                if (ccr.ClubCardNo == r.ClubCardNo)
                                {
                                    UseClubCardsList.ClubCardsDT.RemoveV_ClubCardsRow(ccr);
                                    break;
                                }
                            }
                        }

                        // Gifts are cancelled only with the Meal_MealGetGift permit, and the gift
                        // list is saved once for each removed card.
                        if(HsHotelEnvironment.CheckIMSVersionPermit("Meal_MealGetGift"))
                        {
                            //取消礼包处理
                            for (int i = GiftsListDT.Rows.Count - 1; i >= 0; i--)
                            {
                                HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow gr = GiftsListDT[i];
                                if (!gr.IsClubcardIdNull() && gr.ClubcardId == r.ClubCardId)
                                {
                                    if (gr.GiftsStatus == 2 && gr.GiftsType == 16)
                                    {
                                        foreach (HsHotelDAL.MealDAL.PromotionDataSet.OP_Gifts4ScoreRow scorerow in GiftScoreDT)
                                        {
                                            if (scorerow.OP_GiftsOID == gr.GiftId)
                                            {
                                                cc.AdjustScore(r.ClubCardNo, null, -(decimal)scorerow.Score, "取消积分礼包");
                                                break;
                                            }
                                        }
                                    }

                                    gr.Delete();
                                }
                            }

                            giftlistTA.Update(GiftsListDT);
                        }

                        r.Delete();
                    }
                }

                usecardTA.Update(UseClubCardsList);
            }

            PrimiryCardRow = null;
            CustomerRow = null;
            CompanyRow = null;
            BillRow.SetClubCardNoNull();
            BillRow.SetClubCardTypeIdNull();
            BillRow.SetCustomerIdNull();
            BillRow.SetCompanyIdNull();
            if (BillRow.DiscountCategory == 4 || BillRow.DiscountCategory == 1)
                BillRow.DiscountCategory = 0;               //有时候操作 5 4 出菜后，进行整单折扣元，帐单就会异常

            // Passing null only clears the customer.
            if (newCustomerRow == null)
                return;

            if (UseClubCardsList.Rows.Count > 0)
            {
                // Uses a snapshot list for the same reason as IniPromotionInfo: SetPrimiryCard may
                // add rows. Each card the centre finds gets a fresh cache entry. When several
                // cards belong to the new customer, the last one processed ends up primary.
                foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow r in UseClubCardsList.Rows.Cast<HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow>().ToList())
                {
                    HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow ncr = mclubcard.GetAClubCardFromCenter(r.ClubCardNo);
                    if (ncr == null)
                        continue;
                    foreach (HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow ccr in UseClubCardsList.ClubCardsDT)
                    {
                        if (ccr.ClubCardId == ncr.ClubCardId)
                        {
                            UseClubCardsList.ClubCardsDT.RemoveV_ClubCardsRow(ccr);
                            break;
                        }
                    }

                    HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow nowr = UseClubCardsList.ClubCardsDT.FindByClubCardId(ncr.ClubCardId);
                    if (nowr == null)
                    {
                        UseClubCardsList.ClubCardsDT.ImportRow(ncr);
                    }

                    if (!r.IsOwnerIdNull() && r.OwnerId == newCustomerRow.Id)
                    {
                        r.IsFirstCard = true;
                        SetPrimiryCard(ncr);
                    }
                }
            }

            // The customer is reloaded by id. The bill's CustomerId is set from it, and so is
            // CompanyId when the customer has a company.
            CustomerRow=customer.GetACustomer(newCustomerRow.Id,false);

           
            BillRow.CustomerId = CustomerRow.Id;
            if (!CustomerRow.IsCompanyIdNull())
            {
                CompanyRow = company.GetACompany(CustomerRow.CompanyId);
                BillRow.CompanyId = CompanyRow.Id;
            }
        }

        /// <summary>
        /// Guard run before tables are joined or merged; it returns true or throws and never
        /// returns false. It reads the first bill found for the dining table. It throws when there
        /// is no bill, when the bill has a score exchange, or, with the Meal_MealGetGift permit,
        /// when the bill used gifts.
        /// </summary>
        public static bool CheckTableCanCombine(Guid tableId, string tablename)
        {
            HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsDataTable tempTable = new 
                HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsDataTable();
            
            HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter ta =
                new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter();
            HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsRow diningtable = null;
            
			tempTable = ta.GetDataByDiningTableId(tableId);

            if (tempTable.Rows.Count < 1)
                throw new Exception("获取账单信息错误，请与管理员联系");

            diningtable = (HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsRow)tempTable.Rows[0];
            if (ta.CheckFoodExchange(diningtable.Id).GetValueOrDefault() != 0)
            {
                throw new Exception("台位 "+tablename+" 使用了积分兑换菜例不能进行联台或并台");
            }     


            if (HsHotelEnvironment.CheckIMSVersionPermit("Meal_MealGetGift"))
            {
                int? usegifts = (int?)ta.CheckUseGifts(diningtable.Id);
                if (usegifts.GetValueOrDefault() != 0)
                {
                    throw new Exception("台位 " + tablename + " 使用了礼包不能进行联台或并台");
                }
            }

            return true;
        }


        /// <summary>
        /// Removes the gifts this bill sent so the primary card can be changed. With an empty gift
        /// list it returns true at once and leaves the primary card and bill fields as they are.
        /// Otherwise it refuses if a used score gift was sent by this bill, and asks for
        /// confirmation when any gift was. It then deletes those rows, saves, and clears the
        /// primary card, customer, company and bill fields.
        /// </summary>
        public static bool RemovePrimiryCardGifts()
        {
            bool isuse = false;
            if(GiftsListDT.Rows.Count<1)
                return true;

            foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow usegift in GiftsListDT)
            {
                if (!usegift.IsSendBillIdNull() && usegift.SendBillId == BillRow.Id)
                {
                    isuse = true;

                    if (usegift.GiftsStatus == 2 && usegift.GiftsType == 16)
                    {
                        HshotelMessage.CheckInformationMessage("会员卡 " + PrimiryCardRow.ClubCardNo + " 发放了积分礼包，并且已经使用，不能更换会员卡");
                        return false;
                    }
                }
            }

            if (isuse)
            {
                if (!HshotelMessage.DeleteQueryMessage("会员卡 " + PrimiryCardRow.ClubCardNo + " 发放了礼包，更换会员卡会删除这些礼包，是否继续？", System.Windows.Forms.MessageBoxDefaultButton.Button1))
                {
                    return false;
                }
            }

            // A snapshot list allows rows to be deleted during the walk, because Delete on a newly
            // added row removes it from the table.
            foreach (HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow usegift in GiftsListDT.Rows.Cast<HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow>().ToList())
            {
                if (!usegift.IsSendBillIdNull() && usegift.SendBillId == BillRow.Id)
                {
                    usegift.Delete();
                }
            }

            giftlistTA.Update(GiftsListDT);

            //检查并处理首选会员卡
            PrimiryCardRow = null;
            CustomerRow = null;
            CompanyRow = null;
            BillRow.SetClubCardNoNull();
            BillRow.SetClubCardTypeIdNull();
            BillRow.SetCustomerIdNull();
            BillRow.SetCompanyIdNull();
            if (BillRow.DiscountCategory == 4 || BillRow.DiscountCategory == 1)
                BillRow.DiscountCategory = 0;               //有时候操作 5 4 出菜后，进行整单折扣元，帐单就会异常

            return true;

        }

        /// <summary>
        /// Writes a payable card row for Billid straight to the database through a separate table,
        /// without touching UseClubCardsList.
        /// </summary>
        public static void AddABillUseCard(Guid Billid, HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow vclubcardsrow)
        {
            HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsDataTable useClubCardsDT = new HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsDataTable();
            HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow ncclubcardrow = useClubCardsDT.NewUseClubCardsRow();
            ncclubcardrow.Id = Guid.NewGuid();
            ncclubcardrow.ClubCardId = vclubcardsrow.ClubCardId;
            ncclubcardrow.ClubCardNo = vclubcardsrow.ClubCardNo;
            ncclubcardrow.ClubCardType = vclubcardsrow.ClubCardTypeId;
            if (!vclubcardsrow.IsOwnerIdNull())
                ncclubcardrow.OwnerId = vclubcardsrow.OwnerId;
            ncclubcardrow.Balance = vclubcardsrow.Balance;
            ncclubcardrow.Score = vclubcardsrow.Score;
            ncclubcardrow.UseBalance = 0m;
            ncclubcardrow.UseScore = 0m;
            ncclubcardrow.IsCanUsePay = true;
            ncclubcardrow.IsFirstCard = false;
            ncclubcardrow.BillId = Billid;
            ncclubcardrow.IsSaving = vclubcardsrow.IsSaving;
            ncclubcardrow.IsScore = vclubcardsrow.IsScore;

            useClubCardsDT.AddUseClubCardsRow(ncclubcardrow);

            //处理上层台位会员信息
            if (MealEnvironment.IsUseWeiXinSendCardModel && !vclubcardsrow.IsOwnerIdNull() && vclubcardsrow.ClubCardNo.Length > 2 && vclubcardsrow.ClubCardNo.Substring(0, 2).ToUpper() != "WX")
            {
                // In IsUseWeiXinSendCardModel mode, a named card whose number does not start with
                // WX brings in the owner's first card that does, as a non-payable row flagged
                // IsFirstCard. PrimiryCardRow is set to that card, or to null when the centre
                // yields no such card. Outside this mode PrimiryCardRow is left unchanged.
                HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsDataTable clubcards = mclubcard.GetClubCardsByOwnerId(vclubcardsrow.OwnerId);

                HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow clubcardrow = null;
                foreach (HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow r in clubcards)
                {
                    if (r.ClubCardNo.Length > 2 && r.ClubCardNo.Substring(0,2).ToUpper() == "WX")
                    {
                        clubcardrow = mclubcard.GetAClubCardFromCenter(r.ClubCardNo);
                        break;
                    }
                }

                if (clubcardrow != null)
                {
                    bool isin = false;
                    foreach (HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow lr in useClubCardsDT)
                    {
                        if (lr.ClubCardId == clubcardrow.ClubCardId)
                        {
                            isin = true;
                            break;
                        }
                    }

                    if (!isin)
                    {
                        HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow clubcard = useClubCardsDT.NewUseClubCardsRow();
                        clubcard.Id = Guid.NewGuid();
                        clubcard.ClubCardId = clubcardrow.ClubCardId;
                        clubcard.ClubCardNo = clubcardrow.ClubCardNo;
                        clubcard.ClubCardType = clubcardrow.ClubCardTypeId;
                        if (!clubcardrow.IsOwnerIdNull())
                            clubcard.OwnerId = clubcardrow.OwnerId;
                        clubcard.Balance = clubcardrow.Balance;
                        clubcard.Score = clubcardrow.Score;
                        clubcard.UseBalance = 0m;
                        clubcard.UseScore = 0m;
                        clubcard.IsCanUsePay = false;
                        clubcard.IsFirstCard = true;
                        clubcard.BillId = Billid;
                        clubcard.IsSaving = clubcardrow.IsSaving;
                        clubcard.IsScore = clubcardrow.IsScore;


                        useClubCardsDT.AddUseClubCardsRow(clubcard);

                    }
                }

                PrimiryCardRow = clubcardrow;
            }


            // Both rows, when both are made, are saved in a single call.
            usecardTA.Update(useClubCardsDT);
        }
     #endregion

        /// <summary>
        /// 从数据中央获取实时礼包剩余情况,调用前必须设置礼包使用情况的会员卡
        /// </summary>
        /// <param name="cardid"></param>
        public static void GetCardGiftList(Guid cardid)
        {
            // Replaces GiftsListDT with the centre's gift rows for cardid, or with an empty table
            // when the centre returns null. It then drops rows whose validity does not cover the
            // server's current time. It needs upcenter from SetPromotionBaseInfo.
            GiftsListDT= upcenter.GetCustomerGiftByClubCardId(cardid);
            if (GiftsListDT == null)
                GiftsListDT = new HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable();

            DateTime serverdate = HsHotelEnvironment.GetServerDatetime();
            if (GiftsListDT.Rows.Count > 0)
            {
                // Loops backwards so that removing a row does not shift the rows still to be
                // checked. Example: with the server time on the 10th, a gift valid from the 1st to
                // the 9th is dropped.
                for (int i = GiftsListDT.Rows.Count - 1; i >= 0; i--)
                {
                    HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListRow row = GiftsListDT[i];
                    if (row.ValidityDate4Begin > serverdate|| row.ValidityDate4End <serverdate)
                    {
                        GiftsListDT.RemoveMeal_GiftsListRow(row);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Sends the given gift rows to the data centre together with the hotel's branch number.
        /// </summary>
        public static void UpdateUseGift(HsHotelDAL.MealDAL.PromotionDataSet.Meal_GiftsListDataTable upgiftdt)
        {
            upcenter.UpdateCustomerGifts2DataCenter(HsHotelEnvironment.HotelBaseInfo.BranchNo, upgiftdt);
        }
    }
}
