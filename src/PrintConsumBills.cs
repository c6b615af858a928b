/*
 * Exposes queries and updates for pending consumption-bill and advice-note print jobs, and creates
 * advice-note bills, by passing every call unchanged to a single IPrintConsumBills instance. That
 * instance is created along with each PrintConsumBills object and shared by all its methods.
 * Nothing here checks or transforms arguments or results.
 */
using System;
using System.Collections.Generic;
using Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.ProductionDataSet;

namespace Obneza.Meal
{
    public class PrintConsumBills
    {
        /// <summary>
        /// Created once per PrintConsumBills object and never replaced, so every method of one
        /// object talks to the same DBPrintConsumBills instance.
        /// </summary>
        IPrintConsumBills iPrintConsumBills = new DBPrintConsumBills();

        public PdaPrintConsumBillDataTable GetNeedPrintConsumBills()
        {
            return iPrintConsumBills.GetNeedPrintConsumBills();
        }

        /// <summary>
        /// The seconds value is forwarded as given; how it limits the returned jobs is decided by
        /// the callee.
        /// </summary>
        public PdaPrintConsumBillDataTable GetCheckPrintConsumBillsJob(int seconds)
        {
            return iPrintConsumBills.GetCheckPrintConsumBillsJob(seconds);
        }

        public void update(PdaPrintConsumBillDataTable ppcbDT)
        {
            iPrintConsumBills.update(ppcbDT);
        }

        public PdaPrintConsumBillDataTable GetNeedPrintConsumBillsByPrinterName(string PrinterName)
        {
            return iPrintConsumBills.GetNeedPrintConsumBillsByPrinterName(PrinterName);
        }

        /// <summary>
        /// All identifiers, texts and the food id list are forwarded as given, with no null or
        /// empty checks here.
        /// </summary>
        public void CreateAAdviceNoteBill(Guid DiningTableId, string AdviceNoteText, string AdviceNoteStyle, Guid OperatorId, string OperatorName, Guid BillId, IList<Guid> mFoodList)
        {
            iPrintConsumBills.CreateAAdviceNoteBill(DiningTableId, AdviceNoteText, AdviceNoteStyle, OperatorId, OperatorName,BillId,mFoodList);
        }

        public AdviceNotePrintListDataTable GetNeedPrintAdviceNoteBills()
        {
            return iPrintConsumBills.GetNeedPrintAdviceNoteBills();
        }

        public AdviceNotePrintListDataTable GetCheckPrintAdviceNoteBillsJob(int seconds)
        {
            return iPrintConsumBills.GetCheckPrintAdviceNoteBillsJob(seconds);
        }

        public void updateAdviceNoteBills(AdviceNotePrintListDataTable adviceNoteDT)
        {
            iPrintConsumBills.updateAdviceNoteBills(adviceNoteDT);
        }

        public AdviceNotePrintListDataTable GetNeedPrintAdviceNoteBillsByPrinterName(string PrinterName)
        {
            return iPrintConsumBills.GetNeedPrintAdviceNoteBillsByPrinterName(PrinterName);
        }
    }
}
