// Until MealBusiness.cs comes into the build (with Dining and the other files of its cycle): the
// members of MealBusiness that NewCheckOut calls, as MealBusiness.cs has them (the card type of
// QueryClubPriceFoods/QueryClubPriceSuits is the Guid its callers pass), and an empty DiningTable.
// Delete this file when MealBusiness.cs and DiningTable.cs are built.
using System;
using System.Collections.Generic;

using Obneza.HsHotelDAL.MealDAL;
using Obneza.Empowerment;
using Obneza.Common;
using ActionsRow = Obneza.HsHotelDAL.EmpowermentDataSet.ActionsRow;
using EmployeesRow = Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow;
using DS4LocalReportTableAdapters = Obneza.HsHotelDAL.MealDAL.DS4LocalReportTableAdapters;

namespace Obneza.Meal
{
  public class MealBusiness
  {
    /// <summary>
    /// 获得账单打印次数
    /// </summary>
    /// <param name="BillId">账单Id</param>
    /// <returns></returns>
    public int GetPayBillPrintCount(Guid BillId)
    {
      return dbMealBusiness.GetPayBillPrintCount(BillId);
    }

    /// <summary>
    /// 计时台位计数
    /// </summary>
    /// <param name="BillId"></param>
    /// <returns></returns>
    public int QueryTimeTableCount(Guid BillId)
    {
      return dbMealBusiness.QueryTimeTableCount(BillId);
    }

    /// <summary>
    /// 计时台位计数
    /// </summary>
    /// <param name="BillId"></param>
    /// <returns></returns>
    public int QueryTimeTableCount(Guid BillId, IList<MealBusinessDataSet.Meal_BillsRow> OtherCombinedBills)
    {
      int count = 0;
      // Counts across the main bill and every linked bill; an empty list gives the main bill's
      // count alone.
      count += dbMealBusiness.QueryTimeTableCount(BillId);
      foreach (MealBusinessDataSet.Meal_BillsRow row in OtherCombinedBills)
      {
        count += dbMealBusiness.QueryTimeTableCount(row.Id);
      }
      return count;
    }

    /// <summary>
    /// 不计时台位计数
    /// </summary>
    /// <param name="BillId"></param>
    /// <returns></returns>
    public int QueryNoStopTimeTableCount(Guid BillId)
    {
      return dbMealBusiness.QueryNoStopTimeTableCount(BillId);
    }

    /// <summary>
    /// 不计时台位计数
    /// </summary>
    /// <param name="BillId"></param>
    /// <param name="OtherCombinedBills">联台账单</param>
    /// <returns></returns>
    public int QueryNoStopTimeTableCount(Guid BillId, IList<MealBusinessDataSet.Meal_BillsRow> OtherCombinedBills)
    {
      // Same accumulation as the timed-table count, for tables whose timer is not stopped.
      int count = 0;
      count += dbMealBusiness.QueryNoStopTimeTableCount(BillId);
      foreach (MealBusinessDataSet.Meal_BillsRow row in OtherCombinedBills)
      {
        count += dbMealBusiness.QueryNoStopTimeTableCount(row.Id);
      }
      return count;
    }

    /// <summary>
    /// 能否增加此减免
    /// </summary>
    /// <param name="ApproverId"></param>
    /// <param name="Derate"></param>
    /// <returns></returns>
    public bool EnableDerate(Guid ApproverId, decimal Derate)
    {
      DS4LocalReportTableAdapters.ufnDerateReportTableAdapter ta = new DS4LocalReportTableAdapters.ufnDerateReportTableAdapter();

      decimal MonthLimit = 0;//月累积减免限额
      decimal OtherLimit = 0;

      Empower empower = new Empower();

      //查看批准人权限中有无限制赠送选项
      ActionsRow actionRow = GetActionsByEmployeeId(ApproverId, "MonthDerateLimit");

      EmployeesRow employeeRow = null;
      Employee employee = new Employee();
      employeeRow = employee.GetEmployees().FindById(ApproverId);

      //管理员不受限制
      if (employeeRow.EmployeeNo != "001" && actionRow != null && !actionRow.IsCommentNull() && actionRow.Comment.Length > 0)
      {
        // decimal.Parse throws a FormatException if the comment is not a number, so a badly
        // entered limit blocks the operation instead of being ignored.
        MonthLimit = decimal.Parse(actionRow.Comment);
        // A limit of zero or less means no limit, so the monthly totals are not queried at all.
        if (MonthLimit > 0)
        {
          // Sums every derate this approver authorised between MealEnvironment.StartMonth and
          // EndMonth. "%" acts as a match-all value for the remaining filters.
          foreach (DS4LocalReport.ufnDerateReportRow row in ta.GetData(MealEnvironment.StartMonth, MealEnvironment.EndMonth, ApproverId.ToString(), "%", "%"))
          {
            OtherLimit += row.DerateValue;
          }
          // The new amount is added to what the approver has already used this month, and only a
          // total strictly above the limit is rejected. With a limit of 1000 and 800 used, 200
          // more passes (1000) but 250 more is refused (1050).
          if (OtherLimit + Derate > MonthLimit)
          {
            throw new Exception(string.Format("超过月累计减免限额不能减免\r\n批准人“{0}”的月累计减免限额：{1}\r\n已减免：{2}",
              employeeRow.EmployeeName, MonthLimit.ToString("0.00"), OtherLimit.ToString("0.00"), Derate.ToString("0.00")));
          }
        }
      }
      return true;
    }

    /// <summary>
    /// 能否增加此折扣
    /// </summary>
    /// <param name="ApproverId"></param>
    /// <param name="Discount"></param>
    /// <returns></returns>
    public bool EnableDiscount(Guid ApproverId, decimal Discount)
    {
      DS4LocalReportTableAdapters.ufnDiscountReportTableAdapter ta = new DS4LocalReportTableAdapters.ufnDiscountReportTableAdapter();

      decimal MonthLimit = 0;//月累积折扣限额
      decimal OtherLimit = 0;

      Empower empower = new Empower();

      //查看批准人权限中有无月累积折扣限额选项
      ActionsRow actionRow = GetActionsByEmployeeId(ApproverId, "MonthDiscountLimit");

      EmployeesRow employeeRow = null;
      Employee employee = new Employee();
      employeeRow = employee.GetEmployees().FindById(ApproverId);

      //管理员不受限制
      if (employeeRow.EmployeeNo != "001" && actionRow != null && !actionRow.IsCommentNull() && actionRow.Comment.Length > 0)
      {
        // Same rule as the derate check: the comment holds the limit, and zero or a negative value
        // disables it.
        MonthLimit = decimal.Parse(actionRow.Comment);
        if (MonthLimit > 0)
        {
          foreach (DS4LocalReport.ufnDiscountReportRow row in ta.GetData(MealEnvironment.StartMonth, MealEnvironment.EndMonth, ApproverId.ToString(), "%", "%", "%"))
          {
            OtherLimit += row.DiscountValue;
          }
          // Refused only when the running total plus this discount exceeds the limit; reaching the
          // limit exactly is allowed.
          if (OtherLimit + Discount > MonthLimit)
          {
            throw new Exception(string.Format("超过月累计折扣限额不能结账\r\n批准人“{0}”的月累计折扣限额为：{1}\r\n已打折：{2}",
              employeeRow.EmployeeName, MonthLimit.ToString("0.00"), OtherLimit.ToString("0.00"), Discount.ToString("0.00")));
          }
        }
      }

      return true;
    }

    /// <summary>
    /// 查询会员价菜品
    /// </summary>
    /// <param name="DiningTableId">会员卡类型</param>
    /// <returns></returns>
    public MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceFoods(Guid ClubCardTypeId)
    {
      return dbMealBusiness.QueryClubPriceFoods(ClubCardTypeId);

    }

    /// <summary>
    /// 查询会员价菜品
    /// </summary>
    /// <param name="DiningTableId">会员卡类型</param>
    /// <returns></returns>
    public MealBusinessDataSet.ClubPriceFoodsDataTable QueryClubPriceSuits(Guid ClubCardTypeId)
    {
      return dbMealBusiness.QueryClubPriceSuits(ClubCardTypeId);
    }

    private IMealBusiness dbMealBusiness = new DBMealBusiness();

    /// <summary>
    /// The approver's action of that ControlName, with its comment (the limit); null when he
    /// does not hold it. (Empower.GetActionsByEmployeeId and EnumEmpowerment come with MealBusiness.cs.)
    /// </summary>
    private ActionsRow GetActionsByEmployeeId(Guid employeeId, string controlName)
    {
      EmployeesRow employeeRow = new Employee().GetEmployees().FindById(employeeId);
      if (employeeRow == null)
      {
        return null;
      }
      foreach (ActionsRow row in new Empower().GetActions(employeeRow.EmployeeNo))
      {
        if (row.ControlName == controlName)
        {
          return row;
        }
      }
      return null;
    }
  }

  public class DiningTable
  {
  }
}
