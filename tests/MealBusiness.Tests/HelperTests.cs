/*
 * Checks three helpers through the files they write. An image shrunk into a box keeps its
 * proportions. A table written to text twice appears twice after one header. Two run-log calls
 * land in order in the log file named after the server date.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using Obneza.Common;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class HelperTests
    {
        [Fact]
        public void SendSmallImageShrinksToFitTheBox()
        {
            // GetTempFileName creates an empty file, and the added extension makes a fresh path
            // next to it for the picture.
            string source = Path.GetTempFileName() + ".png";
            string target = Path.GetTempFileName() + ".jpg";
            using (Bitmap picture = new Bitmap(400, 200))
            {
                picture.Save(source);
            }
            // A 400×200 picture in a 100×100 box scales by the smaller of 100/400 and 100/200,
            // which is 0.25, giving the 100×50 expected below.
            ImageConvert.SendSmallImage(source, target, 100, 100);
            using (Image small = Image.FromFile(target))
            {
                Assert.Equal(new Size(100, 50), small.Size);
            }
        }

        [Fact]
        public void DataTabletoTxtAppendsTabSeparatedText()
        {
            string file = Path.GetTempFileName();
            // The file is deleted so the first call starts a new file.
            File.Delete(file);
            DataTable table = new DataTable();
            table.Columns.Add("No");
            table.Columns.Add("Name");
            table.Rows.Add("01", "大厅");
            new DataTxtClass().DataTabletoTxt(table, file);
            new DataTxtClass().DataTabletoTxt(table, file);
            string text = File.ReadAllText(file);
            // Splitting on the data line and subtracting one counts its occurrences, which is 2,
            // so the second call added to the file rather than replacing it.
            Assert.Equal(2, text.Split(new[] { "01\t大厅" }, StringSplitOptions.None).Length - 1);
            Assert.StartsWith("No\tName", text);
        }

        [Fact]
        public void RunLogAppendsToTheDatedLogFile()
        {
            // The name uses the server's date from HsHotelEnvironment and not the local clock.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TxtLogs",
                "RunLog" + HsHotelEnvironment.GetServerDatetime().ToString("yyyyMMdd") + ".txt");
            string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            CheckRuntimesLog.RunLog("", "开台", first);
            CheckRuntimesLog.RunLog("", "开台", second);
            string text = File.ReadAllText(file);
            Assert.Contains("开台:" + first + "\r\n", text);
            // EndsWith shows that the second entry came after the first, in the same file.
            Assert.EndsWith("开台:" + second + "\r\n", text);
        }
    }
}
