/*
 * Writes a restaurant bill at checkout: it holds the bill, pays part of it, or settles it. It also
 * writes the wallet-payment log. Each public checkout method opens a connection and starts a
 * transaction. It passes that transaction to the static helpers, which write the payment split,
 * the per-bill tables, the member-card deductions and the hotel charge, and then it commits. The
 * in-memory DataTables are accepted only after the commit. If any write throws, the transaction is
 * disposed uncommitted and rolled back, and the rows keep their pending Added/Modified states so
 * the same call can be retried.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using Obneza.HsHotelDAL.CRMDAL;

namespace Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters
{
    /// <summary>
    /// The checkout's writes (NewCheckOut): holding a bill, paying part of it, settling it and
    /// the wallet-payment log. Each writes all it touches in one transaction.
    /// </summary>
    public partial class Meal_BillsTableAdapter
    {
        /// <summary>
        /// Holds the bill for checkout: the bill row, its payment split (the rows not yet paid),
        /// its dish-type discounts, the points taken as cash and the deposits used.
        /// </summary>
        public void SavePayInfo(NewMealBusinessDataSet.Meal_BillsDataTable billDT, NewMealBusinessDataSet.Meal_PaymentListDataTable payListDT,
            NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable foodDiscountDT, NewMealBusinessDataSet.Meal_ScoreCompensateDataTable scoreCompensateDT,
            NewMealBusinessDataSet.Meal_BillUseDepositDataTable billDepositDT)
        {
            // Because both objects are in using blocks, an exception before Commit disposes the
            // uncommitted transaction, and Npgsql rolls it back.
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Three arguments bind to the private static Update below, which does nothing when
                // the table is null or has no pending changes.
                Update(billDT, "Meal_Bills", transaction);
                // Every live row of payListDT is written under this bill's Id; the payment rows
                // carry no bill of their own here.
                foreach (NewMealBusinessDataSet.Meal_BillsRow bill in Live(billDT))
                {
                    // paid=false and partPay=false store the lines as unpaid with no time and no
                    // operator, so the next WritePaymentSplit for this bill replaces them.
                    WritePaymentSplit(transaction, bill.Id, payListDT, false, false, null);
                    WriteBillTables(transaction, bill.Id, foodDiscountDT, scoreCompensateDT, billDepositDT);
                }
                transaction.Commit();
            }
            // Reached only after Commit, so a failed save leaves every table's changes pending.
            AcceptAll(billDT, payListDT, foodDiscountDT, scoreCompensateDT, billDepositDT);
        }

        /// <summary>
        /// Pays the split now (its rows become payments made) without settling the bill: the
        /// member cards pay what they were set to, and a room or group charge writes its line.
        /// </summary>
        public void PayPartAmount(NewMealBusinessDataSet.Meal_BillsRow billRow, NewMealBusinessDataSet.Meal_ArrangedTablesRow primaryArr,
            NewMealBusinessDataSet.Meal_PaymentListDataTable payListDT, Guid operatorId, string roomNo, Guid registrationGuestId, Guid masterFolioId,
            string chargeReceiptNo, int chargeId, decimal amount, string description, string billId, bool isGroup, PromotionDataSet.UseClubCardsDataTable useClubCards)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // The flag is set before Update so that it is among the changes written. Update
                // writes every changed row of billRow's table, not only billRow.
                billRow.IsPartPay = true;
                Update(billRow.Table, "Meal_Bills", transaction);
                // paid=true stores the lines as paid, with the database time and operator. The
                // delete in WritePaymentSplit removes only unpaid lines, so these stay through
                // later saves and the final settlement.
                WritePaymentSplit(transaction, billRow.Id, payListDT, true, true, operatorId);
                PayWithCards(transaction, billRow, useClubCards, operatorId);
                // Does nothing unless roomNo is non-empty or isGroup is true.
                WriteHotelCharge(transaction, billRow.Id, roomNo, registrationGuestId, masterFolioId, chargeReceiptNo, chargeId, amount, description, isGroup, operatorId);
                transaction.Commit();
            }
            // The split now exists in the database as paid lines, so it is emptied and accepted.
            // The next part payment or checkout then starts from an empty split.
            billRow.Table.AcceptChanges();
            payListDT.Clear();
            payListDT.AcceptChanges();
        }

        /// <summary>
        /// Settles the bill: the bill, its table sessions, slips, set meals and dishes as checkout
        /// left them; the split becomes payments made; the dish-type discounts, points taken as
        /// cash, member cards (what they pay, the points the bill earns), gifts, deposits,
        /// group-buy coupons and wallet-payment log; the kitchen notices and print lines of the
        /// dishes submitted at checkout; a room or group charge; and the tables are freed
        /// (isClearUpTable) or left to be cleared. All in one transaction.
        /// </summary>
        public void PayBill(NewMealBusinessDataSet.Meal_BillsDataTable billDT, NewMealBusinessDataSet.Meal_ArrangedTablesDataTable arrDT,
            NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable capDT, NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable cap4suitDT,
            NewMealBusinessDataSet.OrderFoodsDataTable orderFoodsDT, NewMealBusinessDataSet.PayedListDataTable payedListDT,
            NewMealBusinessDataSet.Meal_PaymentListDataTable payListDT, NewMealBusinessDataSet.Meal_ArrangedTablesRow primaryArr,
            NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable foodDiscountDT, NewMealBusinessDataSet.Meal_ScoreCompensateDataTable scoreCompensateDT,
            bool isCombineOrderFoods, DateTime businessDate, MealBusinessBaseInfoDataSet.BussinessHoursRow businessHour, string cashierCounterNo,
            decimal score, string roomNo, Guid registrationGuestId, Guid masterFolioId, string chargeReceiptNo, int chargeId, decimal amount,
            string description, string billId, bool isGroup, List<Guid> putOnTableFoods, List<Guid> foodMadeFoods,
            NewMealBusinessDataSet.Production_MessagesDataTable productionMessages, bool isClearUpTable,
            PromotionDataSet.UseClubCardsDataTable useClubCards, PromotionDataSet.Meal_GiftsListDataTable gifts,
            NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable foodsPrintInfo, string consumerString, WeiShengHuoDataSet.Meal_WshCardsDataTable wshCards,
            NewMealBusinessDataSet.Meal_AliPayLogsDataTable aliPayLogs, NewMealBusinessDataSet.Meal_PaymentListRow depositRow,
            NewMealBusinessDataSet.Meal_BillUseDepositDataTable billDepositDT, NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable gbSuits,
            NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable gbCoupons, HotelBaseInfoDataSet.PaymentMethodsRow gbSuitPayRow,
            HotelBaseInfoDataSet.PaymentMethodsRow gbCouponPayRow)
        {
            // billId must parse as a Guid, or the constructor throws. It must also match a row in
            // billDT, or the next line has no row to read.
            NewMealBusinessDataSet.Meal_BillsRow bill = billDT.FindById(new Guid(billId));
            // Guid.Empty stands for "no operator". WritePaymentSplit and WriteHotelCharge turn it
            // into NULL, while PayWithCards logs it as given.
            Guid operatorId = bill.IsOperatorIdNull() ? Guid.Empty : bill.OperatorId;
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // The bill is settled as it stands, unless another cashier settled it meanwhile.
                if (Convert.ToBoolean(Scalar(transaction, "select IsCheckedOut from dbo.Meal_Bills where Id = @p0 for update", bill.Id)))
                {
                    // The message says the table is already checked out and cannot be settled
                    // twice.
                    throw new Exception("台位已结账，不能重复结账");
                }
                bill.IsCheckedOut = true;
                // Takes the pay time from the database clock. The same value is later stamped on
                // any combined table's bill.
                bill.PayDatetime = (DateTime)Scalar(transaction, "select localtimestamp");
                Update(billDT, "Meal_Bills", transaction);
                // Written by SQL rather than through the row, so the in-memory bill does not carry
                // the business date, hour, counter or serial. businessDate.Date drops the time,
                // and a null businessHour stores NULL.
                Execute(transaction, "update dbo.Meal_Bills set BusinessDate = @p1, BusinessHourId = @p2, CashierCounterNo = @p3, BalanceSerialNo = @p4 where Id = @p0",
                    bill.Id, businessDate.Date, businessHour == null ? (object)null : businessHour.Id, cashierCounterNo, NewBalanceSerialNo(transaction, businessDate));

                // Combined tables' sessions go over to this bill, whose settlement closes theirs.
                foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow arr in Live(arrDT))
                {
                    // A session still on another bill closes that bill with the same pay time and
                    // moves to this one. Sessions with no bill are left unchanged.
                    if (!arr.IsBillIdNull() && arr.BillId != bill.Id)
                    {
                        // Only IsCheckedOut and PayDatetime are set on the other bill; its
                        // payments and tables are not touched here.
                        Execute(transaction, "update dbo.Meal_Bills set IsCheckedOut = true, PayDatetime = @p1 where Id = @p0", arr.BillId, bill.PayDatetime);
                        arr.BillId = bill.Id;
                    }
                }
                // Saved after the loop, so the BillId moves made above are part of the changes
                // written.
                Update(arrDT, "Meal_ArrangedTables", transaction);
                Update(capDT, "Meal_CaptainsOrders", transaction);
                Update(cap4suitDT, "Meal_CaptainsOrders4Suits", transaction);
                Update(orderFoodsDT, "Meal_OrderFoods", transaction);
                // Paid lines edited at checkout, such as earlier part payments, are saved as rows.
                // The new split is inserted separately on the next line.
                Update(payedListDT, "Meal_PaymentList", transaction);
                // paid=true with partPay=false: the split becomes final payments stamped with this
                // time and the bill's operator.
                WritePaymentSplit(transaction, bill.Id, payListDT, true, false, operatorId);
                WriteBillTables(transaction, bill.Id, foodDiscountDT, scoreCompensateDT, billDepositDT);
                PayWithCards(transaction, bill, useClubCards, operatorId);
                // Points earned go onto the bill's member card only when the score is non-zero and
                // the bill has a card. The log row records the bill number, or NULL when the bill
                // has none.
                if (score != 0 && !bill.IsClubCardNoNull())
                {
                    Execute(transaction, "update dbo.ClubCards set Score = Score + @p1 where ClubCardNo = @p0", bill.ClubCardNo, score);
                    Execute(transaction, "insert into dbo.ClubCardScoreLogs (Id, ClubCardNo, BillNo, Score, Reason, LogTime) values (gen_random_uuid(), @p0, @p1, @p2, '餐饮消费积分', localtimestamp)",
                        bill.ClubCardNo, bill.IsNoNull() ? null : bill.No, score);
                }
                // Gifts are optional. A null table is skipped explicitly here, as the shadowing
                // Update would also do.
                if (gifts != null)
                {
                    Update(gifts, "Meal_GiftsList", transaction);
                }
                // Kitchen notices are inserted by SQL, mapping SendTime to CreateTime and IsEnded
                // to IsResolved. A null table yields no rows, and the table is accepted with the
                // rest after the commit.
                foreach (NewMealBusinessDataSet.Production_MessagesRow message in Live(productionMessages))
                {
                    Execute(transaction, "insert into dbo.Production_Messages (Id, FpMessage, CreateTime, IsResolved) values (@p0, @p1, @p2, @p3)",
                        message.Id, message.FpMessage, message.SendTime, message.IsEnded);
                }
                // Skipped when null or unchanged.
                Update(foodsPrintInfo, "Meal_FoodsPrintInfo", transaction);
                if (wshCards != null)
                {
                    Update(wshCards, "Meal_WshCards", transaction);
                }
                Update(aliPayLogs, "Meal_AliPayLogs", transaction);
                // Suit coupons and plain coupons get the same treatment; either table may be null.
                foreach (NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable coupons in new[] { gbSuits, gbCoupons })
                {
                    if (coupons != null)
                    {
                        // The coupons are saved first; then each live coupon is flagged
                        // IsCheckedout directly in the database. The flag is not set on the
                        // in-memory row.
                        Update(coupons, "Meal_UseGroupBuyCoupons", transaction);
                        foreach (NewMealBusinessDataSet.Meal_UseGroupBuyCouponsRow coupon in Live(coupons))
                        {
                            Execute(transaction, "update dbo.Meal_UseGroupBuyCoupons set IsCheckedout = true where Id = @p0", coupon.Id);
                        }
                    }
                }
                // Written only for a room or group charge.
                WriteHotelCharge(transaction, bill.Id, roomNo, registrationGuestId, masterFolioId, chargeReceiptNo, chargeId, amount, description, isGroup, operatorId);

                // The tables: free at once, or waiting to be cleared (EnumDiningTableStatus 1, 8);
                // their checkout locks go.
                foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow arr in Live(arrDT))
                {
                    // isClearUpTable true gives status 1, otherwise 8.
                    Execute(transaction, "update dbo.Meal_ArrangedTables set Status = @p1 where Id = @p0", arr.Id, isClearUpTable ? 1 : 8);
                    // The lock is matched by the table's number through DiningTables. Afterwards
                    // DiningLockTableAdapter.CheckCanPay counts 0 for that table.
                    Execute(transaction, "delete from dbo.DiningLock where TableNo in (select DiningTableNo from dbo.DiningTables where Id = @p0)", arr.DiningTableId);
                }
                transaction.Commit();
            }
            // Accepted only after the commit; null tables are skipped.
            AcceptAll(billDT, arrDT, capDT, cap4suitDT, orderFoodsDT, payedListDT, payListDT, foodDiscountDT, scoreCompensateDT, productionMessages,
                foodsPrintInfo, aliPayLogs, billDepositDT, gbSuits, gbCoupons, gifts, wshCards);
            if (useClubCards != null)
            {
                useClubCards.AcceptChanges();
            }
        }

        /// <summary>
        /// The checkout serial of a bill settled now: J, the business date and its count.
        /// </summary>
        public static string NewBalanceSerialNo(NpgsqlTransaction transaction, DateTime businessDate)
        {
            // The prefix is "J" plus the 8-digit date, 9 characters in total, so the counter
            // starts at character 10.
            string prefix = "J" + businessDate.ToString("yyyyMMdd");
            // Takes the highest counter among serials with this prefix and adds 1, or starts at 1
            // when there are none. For example, a highest serial ending 0041 gives 0042. "0000"
            // pads to four digits; a count above 9999 prints five digits.
            return prefix + Convert.ToInt32(Scalar(transaction, "select coalesce(max(cast(substring(BalanceSerialNo from 10) as int)), 0) + 1 from dbo.Meal_Bills where BalanceSerialNo like @p0", prefix + "%")).ToString("0000");
        }

        /// <summary>
        /// Saves the wallet-payment log rows (a payment taken or its state).
        /// </summary>
        public int WXCardCheckOut(NewMealBusinessDataSet.Meal_AliPayLogsDataTable aliPayLogs)
        {
            // Two arguments bind to the inherited Update and run without a transaction of this
            // class.
            return Update(aliPayLogs, "Meal_AliPayLogs");
        }

        public int WXCardCheckOut(NewMealBusinessDataSet.Meal_AliPayLogsRow row)
        {
            // Clone copies the schema only, and ImportRow copies the row together with its
            // RowState, so only this row is written.
            DataTable table = row.Table.Clone();
            table.ImportRow(row);
            int count = Update(table, "Meal_AliPayLogs");
            // Accepting the copy does not touch the original row, so the original is accepted
            // here.
            row.AcceptChanges();
            return count;
        }

        /// <summary>
        /// The split's rows replace the bill's rows not yet paid; as payments made (paid) they
        /// stay on, with the time and the operator, and as part payments (partPay) a reversal keeps them.
        /// </summary>
        private static void WritePaymentSplit(NpgsqlTransaction transaction, Guid billId, NewMealBusinessDataSet.Meal_PaymentListDataTable payListDT, bool paid, bool partPay, Guid? operatorId)
        {
            // Only this bill's unpaid lines are removed, so saving the split again replaces it
            // rather than duplicating it. Paid lines always remain.
            Execute(transaction, "delete from dbo.Meal_PaymentList where BillId = @p0 and not IsPayed", billId);
            foreach (NewMealBusinessDataSet.Meal_PaymentListRow pay in Live(payListDT))
            {
                // @p7 fills both IsPayed and the time: the time is the database's only when paid,
                // and NULL otherwise.
                Execute(transaction, "insert into dbo.Meal_PaymentList (Id, BillId, PaymentMethodId, PayAmount, ArrangedTableId, CardNo, PaymentSN, IsPayed, PayDateTime, OperatorId, IsPartPay) "
                    + "values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, case when @p7 then localtimestamp end, @p8, @p9)",
                    pay.Id, billId, pay.PaymentMethodId, pay.PayAmount, pay.IsArrangedTableIdNull() ? (object)null : pay.ArrangedTableId,
                    pay.IsCardNoNull() ? null : pay.CardNo, pay.IsPaymentSNNull() ? null : pay.PaymentSN, paid, operatorId == Guid.Empty ? null : operatorId, partPay);
            }
        }

        /// <summary>
        /// The bill's dish-type discounts, points taken as cash and deposits used become the ones given.
        /// </summary>
        private static void WriteBillTables(NpgsqlTransaction transaction, Guid billId, NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable foodDiscountDT,
            NewMealBusinessDataSet.Meal_ScoreCompensateDataTable scoreCompensateDT, NewMealBusinessDataSet.Meal_BillUseDepositDataTable billDepositDT)
        {
            // Each of the three tables is deleted and reinserted for the bill. A null or empty
            // table leaves the bill with none of those rows; for example, a null foodDiscountDT
            // removes all its dish-type discounts.
            Execute(transaction, "delete from dbo.Meal_FoodDiscountSetting where BillId = @p0", billId);
            foreach (NewMealBusinessDataSet.Meal_FoodDiscountSettingRow row in Live(foodDiscountDT))
            {
                Execute(transaction, "insert into dbo.Meal_FoodDiscountSetting (Id, BillId, FoodTypeId, Discount) values (@p0, @p1, @p2, @p3)", row.Id, billId, row.FoodTypeId, row.Discount);
            }
            Execute(transaction, "delete from dbo.Meal_ScoreCompensate where BillId = @p0", billId);
            foreach (NewMealBusinessDataSet.Meal_ScoreCompensateRow row in Live(scoreCompensateDT))
            {
                Execute(transaction, "insert into dbo.Meal_ScoreCompensate (Id, BillId, ClubCardId, Scores, CompensateAmount, OperatorId, OperateTime) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    row.Id, billId, row.ClubCardId, row.Scores, row.CompensateAmount, row.OperatorId, row.OperateTime);
            }
            Execute(transaction, "delete from dbo.Meal_BillUseDeposit where BillId = @p0", billId);
            foreach (NewMealBusinessDataSet.Meal_BillUseDepositRow row in Live(billDepositDT))
            {
                // Only the deposit's Id and the bill are stored.
                Execute(transaction, "insert into dbo.Meal_BillUseDeposit (Id, BillId) values (@p0, @p1)", row.Id, billId);
            }
        }

        /// <summary>
        /// The member cards on the bill: kept with it (UseClubCards), and each card that pays
        /// gives its balance and points used, logged.
        /// </summary>
        private static void PayWithCards(NpgsqlTransaction transaction, NewMealBusinessDataSet.Meal_BillsRow bill, PromotionDataSet.UseClubCardsDataTable useClubCards, Guid operatorId)
        {
            // With no card table, nothing is saved and no card is charged.
            if (useClubCards == null)
            {
                return;
            }
            // Every card row is saved, including cards that pay nothing.
            Update(useClubCards, "UseClubCards", transaction);
            string billNo = bill.IsNoNull() ? null : bill.No;
            foreach (PromotionDataSet.UseClubCardsRow card in Live(useClubCards))
            {
                // A card pays only when IsCanUsePay is set and true.
                if (card.IsIsCanUsePayNull() || !card.IsCanUsePay)
                {
                    continue;
                }
                if (card.UseBalance != 0)
                {
                    // The log row is selected from ClubCards after the deduction, so it records
                    // the new balance. For example, balance 500 with UseBalance 120 becomes 380,
                    // logged as adjustment -120, balance 380, pay 120. No matching card means no
                    // update and no log.
                    Execute(transaction, "update dbo.ClubCards set Balance = Balance - @p1 where ClubCardNo = @p0", card.ClubCardNo, card.UseBalance);
                    Execute(transaction, "insert into dbo.CRM_ClubCardSavingLogs (Id, ClubCardNo, OccurDateTime, AdjustmentValue, Balance, PayAmount, ConsumeNo, OperatorId, Comment) "
                        + "select gen_random_uuid(), ClubCardNo, localtimestamp, -@p1, Balance, @p1, @p2, @p3, '餐饮消费' from dbo.ClubCards where ClubCardNo = @p0",
                        card.ClubCardNo, card.UseBalance, billNo, operatorId);
                }
                if (card.UseScore != 0)
                {
                    // Points used are taken off the card and logged as a negative score.
                    Execute(transaction, "update dbo.ClubCards set Score = Score - @p1 where ClubCardNo = @p0", card.ClubCardNo, card.UseScore);
                    Execute(transaction, "insert into dbo.ClubCardScoreLogs (Id, ClubCardNo, BillNo, Score, Reason, LogTime) values (gen_random_uuid(), @p0, @p1, -@p2, '餐饮积分抵扣', localtimestamp)",
                        card.ClubCardNo, billNo, card.UseScore);
                }
            }
        }

        /// <summary>
        /// What is charged to a hotel room (roomNo) or group account (isGroup): the line the
        /// hotel's front office takes in.
        /// </summary>
        private static void WriteHotelCharge(NpgsqlTransaction transaction, Guid billId, string roomNo, Guid registrationGuestId, Guid masterFolioId,
            string chargeReceiptNo, int chargeId, decimal amount, string description, bool isGroup, Guid operatorId)
        {
            // Returns for a null or empty roomNo unless isGroup is true. A group charge is written
            // even with no room number.
            if (string.IsNullOrEmpty(roomNo) && !isGroup)
            {
                return;
            }
            // Guid.Empty guest, folio or operator values are stored as NULL.
            Execute(transaction, "insert into dbo.Meal_HotelCharges (Id, BillId, RoomNo, RegistrationGuestId, MasterFolioId, ChargeReceiptNo, ChargeId, Amount, Description, IsGroup, OperatorId, ChargeDatetime) "
                + "values (gen_random_uuid(), @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, localtimestamp)",
                billId, roomNo, registrationGuestId == Guid.Empty ? (object)null : registrationGuestId, masterFolioId == Guid.Empty ? (object)null : masterFolioId,
                chargeReceiptNo, chargeId, amount, description, isGroup, operatorId == Guid.Empty ? (object)null : operatorId);
        }

        /// <summary>
        /// Hides the base method of the same signature, so three-argument calls in this class skip
        /// tables that are null or have no changes.
        /// </summary>
        private static new void Update(DataTable table, string tableName, NpgsqlTransaction transaction)
        {
            if (table != null && table.GetChanges() != null)
            {
                TableAdapterBase.Update(table, tableName, transaction);
            }
        }

        /// <summary>
        /// The table's rows not deleted (none when there is no table).
        /// </summary>
        private static IEnumerable<DataRow> Live(DataTable table)
        {
            // A null table yields no rows, so the callers' loops need no null checks.
            if (table == null)
            {
                yield break;
            }
            foreach (DataRow row in table.Rows)
            {
                // Deleted and detached rows are skipped; a deleted row's current values cannot be
                // read.
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// Null entries are allowed and skipped, so optional tables can be passed as they are.
        /// </summary>
        private static void AcceptAll(params DataTable[] tables)
        {
            foreach (DataTable table in tables)
            {
                if (table != null)
                {
                    table.AcceptChanges();
                }
            }
        }
    }
}
