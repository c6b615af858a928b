/*
 * Forwards each derations request to one DBDeration held through the IDeration field, returning
 * its tables, rows and counts unchanged. GetCurrentNo casts that same object to
 * Obneza.Common.IAutoIncrease, so DBDeration must implement that interface or the call throws
 * InvalidCastException.
 */
using System;


using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using Obneza.Common;
namespace Obneza.Meal
{
    public class Deration
    {
        /// <summary>
        /// Built once per Deration instance and shared by every method below; no method adds checks
        /// or caching of its own.
        /// </summary>
        IDeration iDeration = new DBDeration();
        public Boolean GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            return ((Obneza.Common.IAutoIncrease)iDeration).GetCurrentNo(ref CurrentValue, out ErrorMsg);
        }

        public Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.DerationsDataTable GetDerations()
        {

            return iDeration.GetDerations();

        }

        /// <summary>
        /// 获取指定状态的项目
        /// </summary>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.DerationsDataTable GetDerations(bool isActive)
        {

            return iDeration.GetDerations(isActive);
        }

        public int Update(Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.DerationsDataTable derations)
        {
            
                return iDeration.Update(derations);
            
        }

        /// <summary>
        /// Internal, so only code in this assembly can look up a single row through it.
        /// </summary>
        internal Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.DerationsRow  GetADeration(int p)
        {
            return iDeration.GetADeration(p);
        }

        public Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.DerationsRow GetADerationInAll(int id)
        {
            return iDeration.GetADerationInAllById(id);
        }

        public int DeleteADerationById(int id)
        {
            return iDeration.DeleteADerationById(id);
        }
    }
}
