/*
 * Builds the image list used to draw dining table states. The image size and the image set are
 * read from an ini file beside the application, falling back to 32 pixels and the built-in System1
 * set when a read throws. Every set adds eight images in a fixed order: four for hall tables, then
 * four for private rooms, each in the order idle, dining, checkout, reserved. Two further images,
 * one hall and one room dining image, follow them. User images come from bitmap files through
 * GetImage; if any of them fails, the built-in set is used instead.
 */
using System;
using System.Windows.Forms;
using Obneza.Meal;
using Obneza.HsHotelDAL;
using System.IO;

namespace Obneza.Meal
{
    public class TableStatusView
    {
        /// <summary>
        /// Images are appended to this field, so the layout starting at index 0 holds for the first
        /// call on an instance.
        /// </summary>
        ImageList ilst = new ImageList();
        /// <summary>
        /// Settings file read for both keys; it sits in the application base directory.
        /// </summary>
        string configFileName = AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.ini";
        /// <summary>
        /// Folder of user images for the "user" setting, under the startup path.
        /// </summary>
        string savepath = Application.StartupPath + "\\台位状态图";
        public ImageList GetTableStatusImageList()
        {
            // Each setting starts at its default and keeps it when the ini read throws.
            string size = "32";
            try
            {
                size = XmlConfigurationFileRW.IniReadValue("TableStatusImageSize", configFileName);
            }
            catch
            {
                size = "32";
            }
            // The size must be an integer string; a value such as 48 gives 48 by 48 images, and a
            // non-numeric value throws here, outside any catch.
            int len = Convert.ToInt32(size);

            string TableStatus = "System1";
            try
            {
                TableStatus = XmlConfigurationFileRW.IniReadValue("TableStatus", configFileName);
            }
            catch
            {
                TableStatus = "System1";
            }

            // Every image added is scaled to this square size.
            ilst.ImageSize = new System.Drawing.Size(len, len);
            ilst.ColorDepth = ColorDepth.Depth32Bit;
            // Setting values are compared exactly; any value other than the three named ones gets
            // the System1 images.
            switch (TableStatus)
            {
                case "System1":
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅空闲));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅就餐));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅结账));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅预订));

                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间空闲));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间就餐));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间结账));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间预订));
                    break;
                case "System2":
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F大厅空闲));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F大厅就餐));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F大厅结账));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F大厅预订));

                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F包间空闲));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F包间就餐));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F包间结账));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F包间预订));
                    break;
                case "user":
                    // Remembers the count before the user files, so a partial load can be undone.
                    int userStart = ilst.Images.Count;
                    try
                    {
                        ilst.Images.Add((System.Drawing.Image)GetImage(savepath + "\\大厅空闲.bmp"));
                        ilst.Images.Add((System.Drawing.Image)GetImage(savepath + "\\大厅就餐.bmp"));
                        ilst.Images.Add((System.Drawing.Image)GetImage(savepath + "\\大厅结账.bmp"));
                        ilst.Images.Add((System.Drawing.Image)GetImage(savepath + "\\大厅预订.bmp"));

                        ilst.Images.Add((System.Drawing.Image)GetImage(savepath + "\\包间空闲.bmp"));
                        ilst.Images.Add((System.Drawing.Image)GetImage(savepath + "\\包间就餐.bmp"));
                        ilst.Images.Add((System.Drawing.Image)GetImage(savepath + "\\包间结账.bmp"));
                        ilst.Images.Add((System.Drawing.Image)GetImage(savepath + "\\包间预订.bmp"));
                    }
                    catch
                    {
                        // If any user file fails, the whole System1 set is added. Images already
                        // added from files are removed first, so the state indexes stay fixed.
                        while (ilst.Images.Count > userStart)
                            ilst.Images.RemoveAt(ilst.Images.Count - 1);
                        ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅空闲));
                        ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅就餐));
                        ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅结账));
                        ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅预订));

                        ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间空闲));
                        ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间就餐));
                        ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间结账));
                        ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间预订));
                    }
                    break;
                default:
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅空闲));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅就餐));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅结账));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.大厅预订));

                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间空闲));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间就餐));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间结账));
                    ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.包间预订));
                    break;
            }

            // These two are added on every path, so they always sit right after the eight state
            // images.
            ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F大厅就餐01));
            ilst.Images.Add((System.Drawing.Image)(Obneza.Meal.Properties.Resources.F包间就餐02));

            return ilst;
        }
        /// <summary>
        /// Reads the whole file into a byte array and closes it, then decodes from a MemoryStream
        /// over those bytes, so the file handle is released while the image, which needs its stream
        /// kept open, uses only memory; a missing or undecodable file throws to the caller.
        /// </summary>
        private System.Drawing.Image GetImage(string fileName)
        {
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            //创建文件长度缓冲区
            int filelegth = (int)fs.Length;
            byte[] buffur = new byte[filelegth];
            //读取文件
            fs.Read(buffur, 0, filelegth);
            fs.Close();
            System.Drawing.Image bmp = System.Drawing.Image.FromStream(new MemoryStream(buffur));
            return bmp;
        }
    }
}
