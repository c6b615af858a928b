/*
 * Holds a business function name and an untyped list of the data objects recorded for it.
 */
using System;
using System.Collections.Generic;

namespace Obneza.Meal 
{
    public class ChangedLogs
    {
        /// <summary>
        /// 业务名称，操作数据的功能名
        /// </summary>
        public String BusinessName;

        //所需要记录的业务数据
        public List<Object> BusinessData;
    }
}
