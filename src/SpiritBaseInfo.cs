/*
 * Reads the interface connection settings from MealBusiness.exe.ini in the application's base
 * directory, once, in the constructor. These are the computer id and code, the local host and
 * port, and the server host and port, exposed as read-only properties. Both helpers read one key
 * from that file and treat a missing or empty value as empty text or false.
 */
using System;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.HsHotelDAL;

namespace Obneza.Meal
{
    public class SpiritBaseInfo
    {

        private string pc_id;//该电脑的编号
        private string localIP;//本机Ip地址
        private Int32 localPort;//本机端口
        private string serverIp;//服务器Ip地址
        private Int32 serverPort;//服务器端口号 

        /// <summary>
        /// Stays -1 when SpiritPCId is missing or not a 16-bit number, so -1 means the id was not
        /// read.
        /// </summary>
        private Int32 id = -1;

        /// <summary>
        /// 无参构造
        /// </summary>
        public SpiritBaseInfo()
        {
            // Settings are read in order, and the first failed conversion stops the rest. An empty
            // SpiritLocalPort, for example, leaves id, pc_id and localIP set, but localPort 0 and
            // serverIp null. The error is only shown to the user, not rethrown, so the object is
            // still created.
            try
            {
                id = Convert.ToInt16(GetConfigurationString("SpiritPCId"));
                pc_id = GetConfigurationString("SpiritPCCode");
                localIP = GetConfigurationString("SpiritLocalHost");
                localPort = Convert.ToInt32(GetConfigurationString("SpiritLocalPort"));
                serverIp = GetConfigurationString("SpiritServerHost");
                serverPort = Convert.ToInt32(GetConfigurationString("SpiritServerPort"));
            }
            catch
            {
                HshotelMessage.CheckInformationMessage("接口设置错误，请检查");
            }
        }

        /// <summary>
        /// 得到电脑ID
        /// </summary>
        public Int32 Id
        {
            get { return id; }
        }

        /// <summary>
        /// 得到电脑编号
        /// </summary>
        public string PC_ID
        {
            get { return pc_id; }
        }

        /// <summary>
        /// 获得上位机Ip地址
        /// </summary>
        public string LocalIP
        {
            get { return localIP; }
        }

        /// <summary>
        /// 获得上位机端口号
        /// </summary>
        public Int32 LocalPort
        {
            get { return localPort; }
        }

        /// <summary>
        /// 获得服务器Ip地址
        /// </summary>
        public string ServerIp
        {
            get { return serverIp; }
        }

        /// <summary>
        /// 获得服务器端口号
        /// </summary>
        public Int32 ServerPort
        {
            get { return serverPort; }
        }

        /// <summary>
        /// 获取配置文件中的布尔
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected bool GetConfigurationValue(string key)
        {
            // Only "yes" or "true", in any letter case, give true; a missing key, an empty value
            // or anything else, such as "1", gives false.
            string iniFilePath = System.AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.ini";
            string iniValue = XmlConfigurationFileRW.IniReadValue(key,iniFilePath);
            if (string.IsNullOrEmpty(iniValue))
            {
                return false;
            }
            else
            {
                if (iniValue.ToLower() == "yes" || iniValue.ToLower() == "true")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 获取配置文件中的字符串
        /// </summary>
        /// <param name="key">配置项的key</param>
        /// <returns></returns>
        protected string GetConfigurationString(string key)
        {
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.ini";
            string iniValue = XmlConfigurationFileRW.IniReadValue(key, path);
            // A missing or empty value comes back as the empty string, never null.
            if (string.IsNullOrEmpty(iniValue))
            {
                return "";
            }
            else
            {
                return iniValue;
            }
        }
    }
}
