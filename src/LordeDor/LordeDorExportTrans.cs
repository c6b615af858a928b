/*
 * Writes an object out as an XML file, packs that file into a zip, and can upload a file to
 * MealEnvironment.ErpLordeDorAddress as a POST. Neither method throws to its caller: each returns
 * false and puts a message in rtnString.
 */
using Obneza.Common;
using Newtonsoft.Json;
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Net;
using Obneza.Meal.BLL;
using Obneza.Meal;

namespace Obneza.Meal.LordeDor
{
    /// <summary>
    /// 衫衣数据到出成zip包
    /// </summary>
    public class LordeDorExportTrans
    {
        /// <summary>
        /// 将实体导出为xml形式并压缩为zip
        /// </summary>
        /// <param name="dirName">新建文件夹名称</param>
        /// <param name="xmlName">原数据报名称</param>
        /// <param name="zipName">压缩包名称</param>
        /// <param name="rtnString">错误信息</param>
        /// <returns></returns>
        public bool ExportAndZip<T>(T obj, string dirName, string xmlName, string zipName, out string rtnString)
        {
            //确定文件夹是否存在，不存在则创建
            if (!Directory.Exists(Directory.GetCurrentDirectory() + "\\ErpLordeDor"))
            {
                DirectoryInfo dirPathInfoTemp = Directory.CreateDirectory(Directory.GetCurrentDirectory() + "\\ErpLordeDor");
            }
            try
            {
                //实体转xml 
                XmlDoc xmlDoc = new XmlDoc();
                XmlDocument doc = xmlDoc.CreateXml(obj);
                // The XML is saved under xmlName relative to the working directory, which is why
                // the zip step rebuilds the full path by prefixing
                // Directory.GetCurrentDirectory().
                doc.Save(xmlName);
                //压缩为zip包
                ZipFile zip = new ZipFile();

                // On success any message from FileToZip is replaced by an empty string. On failure
                // the message FileToZip set is passed back unchanged.
                if (zip.FileToZip(Directory.GetCurrentDirectory() + "\\" + xmlName, zipName, out rtnString))
                {
                    rtnString = "";
                    return true;
                }
                else
                {
                    rtnString = rtnString;
                    return false;
                }
            }
            catch (Exception ex)
            {
                rtnString = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 通过http模拟post表单上传到衫衣接口
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="rtnString"></param>
        /// <returns></returns>
        public bool TransferZip(string fileName, out string rtnString)
        {
            if (!File.Exists(fileName))
            {
                rtnString = "被上传文件不存在,请检查";
                return false;
            }
            try
            {
                LordeDorRequestResult result = new LordeDorRequestResult();
                WebClient web = new WebClient();   

               // UploadFile sends the file as a multipart form POST and returns the raw response
               // body. A transport error or a non-success HTTP status throws and ends in the catch
               // below.
               byte[] bytes = web.UploadFile(MealEnvironment.ErpLordeDorAddress,"POST",fileName);
                string returnString = System.Text.Encoding.GetEncoding("utf-8").GetString(bytes);
                result = JsonConvert.DeserializeObject<LordeDorRequestResult>(returnString);
                 rtnString = result.Error;


                // Success needs both returnValue equal to the string "9" and no Error. Any other
                // reply, including JSON without those fields, returns false, with rtnString
                // holding Error, which may be null.
                if (result.returnValue == "9" && result.Error == null)
                    return true;
                else
                    return false;

            }
            catch (Exception ex)
            {
                rtnString = ex.Message;
                return false;
            }
        }

    }
}
