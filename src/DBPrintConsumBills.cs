/*
 * Reads and writes two print queues: bill slips (PdaPrintConsumBill) and advice notes
 * (AdviceNotePrintList). Every call goes through a new generated table adapter, so no state is
 * shared between calls. A print loop reads pending rows with a GetNeedPrint method. It also reads
 * rows that were handed out but are still unfinished after a given number of seconds with a
 * GetCheck method. It then writes its changes back with the matching update method.
 * CreateAAdviceNoteBill works out which printers want a notice of the given kind and queues one
 * advice-note row for each of them.
 */
using System;
using System.Collections.Generic;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IPrintConsumBills
    {
        ProductionDataSet.PdaPrintConsumBillDataTable GetNeedPrintConsumBills();

        ProductionDataSet.PdaPrintConsumBillDataTable GetCheckPrintConsumBillsJob(int seconds);

        /// <summary>
        /// Writes the rows the table marks as added, changed or deleted; Unchanged rows are not
        /// sent, so the caller passes back a table it got from a getter after editing its rows.
        /// </summary>
        void update(ProductionDataSet.PdaPrintConsumBillDataTable ppcbDT);

        ProductionDataSet.PdaPrintConsumBillDataTable GetNeedPrintConsumBillsByPrinterName(string PrinterName);

        /// <summary>
        /// mFoodList must not be null, because it is copied into a new list before the lookup; when
        /// no assignment asks for this kind of notice, no row is written.
        /// </summary>
        void CreateAAdviceNoteBill(Guid DiningTableId, string AdviceNoteText, string AdviceNoteStyle, Guid OperatorId, string OperatorName, Guid BillId, IList<Guid> mFoodList);

        ProductionDataSet.AdviceNotePrintListDataTable GetNeedPrintAdviceNoteBills();

        ProductionDataSet.AdviceNotePrintListDataTable GetCheckPrintAdviceNoteBillsJob(int seconds);

        void updateAdviceNoteBills(ProductionDataSet.AdviceNotePrintListDataTable adviceNoteDT);

        ProductionDataSet.AdviceNotePrintListDataTable GetNeedPrintAdviceNoteBillsByPrinterName(string PrinterName);
    }

    public class DBPrintConsumBills : IPrintConsumBills
    {
        /// <summary>
        /// The bill slips queued and not yet handed to a printer.
        /// </summary>
        public ProductionDataSet.PdaPrintConsumBillDataTable GetNeedPrintConsumBills()
        {
            // The same query as GetNeedPrintConsumBillsByPrinterName, with null passed in place of
            // a printer name.
            return new PdaPrintConsumBillTableAdapter().GetNeedPrint(null);
        }

        /// <summary>
        /// The bill slips handed to a printer more than the seconds given ago and not yet
        /// completed, to check on.
        /// </summary>
        public ProductionDataSet.PdaPrintConsumBillDataTable GetCheckPrintConsumBillsJob(int seconds)
        {
            return new PdaPrintConsumBillTableAdapter().GetCheckJob(seconds);
        }

        public void update(ProductionDataSet.PdaPrintConsumBillDataTable ppcbDT)
        {
            new PdaPrintConsumBillTableAdapter().Update(ppcbDT);
        }

        public ProductionDataSet.PdaPrintConsumBillDataTable GetNeedPrintConsumBillsByPrinterName(string PrinterName)
        {
            return new PdaPrintConsumBillTableAdapter().GetNeedPrint(PrinterName);
        }

        /// <summary>
        /// Queues the notice at each printer set for the table and the dishes' types to print
        /// notices of that kind ("转台", "催菜", "启菜" or "退套餐").
        /// </summary>
        public void CreateAAdviceNoteBill(Guid DiningTableId, string AdviceNoteText, string AdviceNoteStyle, Guid OperatorId, string OperatorName, Guid BillId, IList<Guid> mFoodList)
        {
            // The text is matched exactly; "启菜", any other text and null all fall to the default,
            // ServingFood.
            EnumAdviceNoteType style;
            switch (AdviceNoteStyle)
            {
                case "转台":
                    style = EnumAdviceNoteType.ExchangeTable;
                    break;
                case "催菜":
                    style = EnumAdviceNoteType.ExpediteFood;
                    break;
                case "退套餐":
                    style = EnumAdviceNoteType.ReturnAllSuits;
                    break;
                default:
                    style = EnumAdviceNoteType.ServingFood;
                    break;
            }
            // Distinct printer names from all the assignment rows; a printer named by several
            // rows, for instance one row per dish, still gets only one note.
            List<string> printers = new List<string>();
            // Assignments are looked up by the dining table and the dish ids; the ids are copied
            // to an array for the query.
            foreach (ProductionDataSet.AdviceNotePrinterAssignRow assign in new AdviceNotePrinterAssignTableAdapter().GetDataByTableAndFoods(DiningTableId, new List<Guid>(mFoodList).ToArray()))
            {
                // The flag checked belongs to the kind chosen above, so a row assigned only for
                // hurry-up notices adds no printer to a table-change notice.
                bool prints = style == EnumAdviceNoteType.ExchangeTable ? assign.IsPrintChangeTable
                    : style == EnumAdviceNoteType.ExpediteFood ? assign.IsPrintHurryUp
                    : style == EnumAdviceNoteType.ReturnAllSuits ? assign.IsSuitReturnSale
                    : assign.IsPrintServering;
                // Names are compared exactly by List.Contains, so names that differ only in case
                // count as two printers.
                if (prints && !printers.Contains(assign.AdviceNotePrinter))
                {
                    printers.Add(assign.AdviceNotePrinter);
                }
            }
            // With no printer picked, this table stays empty and the Update below writes nothing.
            ProductionDataSet.AdviceNotePrintListDataTable notes = new ProductionDataSet.AdviceNotePrintListDataTable();
            // One server time is read for the whole call, so every note queued together carries
            // the same SendTime.
            DateTime now = HsHotelEnvironment.GetServerDatetime();
            foreach (string printer in printers)
            {
                ProductionDataSet.AdviceNotePrintListRow note = notes.NewAdviceNotePrintListRow();
                note.Id = Guid.NewGuid();
                note.DiningTableId = DiningTableId;
                note.BillId = BillId;
                note.AdviceNoteText = AdviceNoteText;
                note.AdviceNoteStyle = (int)style;
                note.OperatorId = OperatorId;
                note.EmployeeName = OperatorName;
                note.SendTime = now;
                // A new note starts with the receiving and executing printer set to the same name.
                note.ReceivedJobPrinter = printer;
                note.ExecuteJobPrinter = printer;
                notes.AddAdviceNotePrintListRow(note);
            }
            // Every row built above is inserted in a single Update call on a new adapter.
            new AdviceNotePrintListTableAdapter().Update(notes);
        }

        public ProductionDataSet.AdviceNotePrintListDataTable GetNeedPrintAdviceNoteBills()
        {
            // The same query as GetNeedPrintAdviceNoteBillsByPrinterName, with null passed in
            // place of a printer name.
            return new AdviceNotePrintListTableAdapter().GetNeedPrint(null);
        }

        public ProductionDataSet.AdviceNotePrintListDataTable GetCheckPrintAdviceNoteBillsJob(int seconds)
        {
            return new AdviceNotePrintListTableAdapter().GetCheckJob(seconds);
        }

        public void updateAdviceNoteBills(ProductionDataSet.AdviceNotePrintListDataTable adviceNoteDT)
        {
            new AdviceNotePrintListTableAdapter().Update(adviceNoteDT);
        }

        public ProductionDataSet.AdviceNotePrintListDataTable GetNeedPrintAdviceNoteBillsByPrinterName(string PrinterName)
        {
            return new AdviceNotePrintListTableAdapter().GetNeedPrint(PrinterName);
        }
    }
}
