/*
 * Drives the program's device classes (the RFID plate readers, the pole display and the electronic
 * scale form) against a device end played by the test, then checks both the bytes the program
 * sends and the values it decodes from the replies. Each SerialPair gives the program a port name
 * (ProgramPort) to open and a Device end that the test reads and writes. Plate-to-dish mappings
 * are written straight into dbo.Meal_CorrelationFoodAndPlate first. The scale test also sets
 * global MealEnvironment settings and pumps the WinForms message loop so the form can react to
 * serial data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Joining the "Database" collection makes xUnit build the Database fixture once, and it keeps
    /// these tests from running in parallel with the other tests that share the database.
    /// </summary>
    [Collection("Database")]
    public class DeviceTests
    {
        /// <summary>
        /// These ids are static so that MapPlates and AssertDishes see the same values. They are
        /// only written into the mapping table; no Foods rows are created for them.
        /// </summary>
        private static readonly Guid Fish = Guid.NewGuid();
        private static readonly Guid Duck = Guid.NewGuid();

        /// <summary>
        /// Two plates mapped to dishes and one mapped to none; the UIDs the readers give.
        /// </summary>
        private static string[] MapPlates()
        {
            // Each UID is 16 hex digits, which is 8 bytes. The third UID is deliberately left out
            // of the mapping, and AssertDishes expects Guid.Empty for it.
            string[] plates = { "E0040150A1B2C301", "E0040150A1B2C302", "E0040150A1B2C3FF" };
            // The whole mapping table is cleared first, so a mapping left by another test cannot
            // match these UIDs.
            Database.Run(TableAdapterBase.ConnectionString,
                "delete from dbo.Meal_CorrelationFoodAndPlate",
                "insert into dbo.Meal_CorrelationFoodAndPlate values ('" + plates[0] + "', '" + Fish + "'), ('" + plates[1] + "', '" + Duck + "')");
            return plates;
        }

        /// <summary>
        /// Every reading method returns a map from plate UID to dish id. The count of 3 shows that
        /// an unmapped plate is kept and given Guid.Empty rather than dropped.
        /// </summary>
        private static void AssertDishes(string[] plates, Dictionary<string, Guid> read)
        {
            Assert.Equal(3, read.Count);
            Assert.Equal(Fish, read[plates[0]]);
            Assert.Equal(Duck, read[plates[1]]);
            Assert.Equal(Guid.Empty, read[plates[2]]);
        }

        /// <summary>
        /// Turns hex text into bytes two digits at a time: "0203" gives {0x02, 0x03}. Because
        /// Length / 2 rounds down, an odd last digit is ignored.
        /// </summary>
        private static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        [Fact]
        public void RfidReadersGiveTheDishOfEachPlate()
        {
            string[] plates = MapPlates();
            // Both generations of RFID reader are exercised on this one pair, which runs at 57600
            // baud.
            using (SerialPair reader = new SerialPair(57600))
            {
                // First generation: one read command, the tags in one frame (02 n AA, 20 bytes a tag, one more).
                new RFIDReader(reader.ProgramPort);
                // The device runs on another task because HandOperatedSelfReadRFID waits for the
                // reply. The task reads the 6-byte command first and only then writes the frame.
                Task<byte[]> device = Task.Run(() =>
                {
                    byte[] command = reader.Read(6);
                    // The second byte, 0x03, matches the three plates. Each UID is padded with 24
                    // hex zeros to make 20 bytes, so the whole frame is 3 + 60 + 1 = 64 bytes.
                    List<byte> frame = new List<byte> { 0x02, 0x03, 0xAA };
                    foreach (string plate in plates)
                    {
                        frame.AddRange(Hex(plate + "000000000000000000000000"));
                    }
                    frame.Add(0x03);
                    reader.Device.Write(frame.ToArray(), 0, frame.Count);
                    return command;
                });
                string error;
                // The reader's error text is passed as the assert message, so a failure shows the
                // reader's own reason.
                Assert.True(RFIDReader.HandOperatedSelfReadRFID(out error), error);
                // device.Result waits for the task, so the command is checked only after the
                // device end has answered.
                Assert.Equal(new byte[] { 0x05, 0x02, 0x02, 0xF0, 0xF1, 0x1C }, device.Result);
                AssertDishes(plates, RFIDReader.CopyVariableDicFoodAndPlate());
                // Dispose is static and ends the first generation's session before the second
                // generation is driven on the same pair.
                RFIDReader.Dispose();

                // Second generation: three commands; the replies are split on 03020E0500.
                Assert.Equal(string.Empty, RFIDReader.TheSecondReadRFID());
                // The 15 bytes are the second generation's three commands, written one after
                // another.
                Assert.Equal(Hex("020502050302050205030205010503"), reader.Read(15));
                // The reply is "0200" followed, for each plate, by the separator, the UID and
                // "0000": 15 bytes a plate, so 47 bytes in all. SplitRFIDCardNum recovers the UIDs
                // by splitting on the separator.
                byte[] reply = Hex("0200" + string.Concat(plates.Select(p => "03020E0500" + p + "0000")));
                reader.Device.Write(reply, 0, reply.Length);
                // Gives the bytes time to reach the program's port before the handler is raised by
                // hand.
                Thread.Sleep(200);
                // Mono never raises SerialPort.DataReceived; raise it as .NET's event thread does.
                SerialPort port = (SerialPort)typeof(RFIDReader).GetField("serialPort", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(SerialDataReceivedEventArgs) }, null).Invoke(port, new object[] { null });
                string message;
                // SplitRFIDCardNum gives the UIDs it found and sets message, which stays empty
                // when every part split cleanly. The overload of CopyVariableDicFoodAndPlate that
                // takes those UIDs maps them to dishes.
                AssertDishes(plates, RFIDReader.CopyVariableDicFoodAndPlate(RFIDReader.SplitRFIDCardNum(out message)));
                Assert.Equal(string.Empty, message);
            }

            // LK reader: its library's stand-in reads the tray from a file.
            string tray = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("LK_RFIDREADER_TRAY", tray);
            File.WriteAllLines(tray, plates);
            // No device sits on COM3 here; the plates come from the tray file.
            new LKRFIDReader("COM3");
            AssertDishes(plates, LKRFIDReader.ProcessReadRFIDData());
            File.Delete(tray);
            // Once the file is gone the read gives an empty map; it does not throw.
            Assert.Empty(LKRFIDReader.ProcessReadRFIDData());
        }

        [Fact]
        public void PoleDisplayShowsTheTextOnBothDisplayTypes()
        {
            using (SerialPair led = new SerialPair(2400))
            {
                // The last argument selects the display type. "1" and "2" produce different byte
                // streams, and each is compared in full.
                PoleDisplayer.Display("12.50", PoleDisplayType.Total, led.ProgramPort, "1");
                string expected = "\x1b@\x1bs2\x1bQA12.50\r";
                // Exactly expected.Length characters are read, so the read stops at the end of the
                // command.
                Assert.Equal(expected, led.ReadText(expected.Length, Encoding.ASCII));
            }
            using (SerialPair hengXin = new SerialPair(9600))
            {
                PoleDisplayer.Display("12.50", PoleDisplayType.Payment, hengXin.ProgramPort, "2");
                // The Chinese text takes more bytes in GB2312 than it has characters, so the read
                // length is the encoded byte count, not the string length.
                Encoding gb2312 = Encoding.GetEncoding("GB2312");
                Assert.Equal("EM301EM20400收款EM2050112.50", hengXin.ReadText(gb2312.GetByteCount("EM301EM20400收款EM2050112.50"), gb2312));
            }
        }

        /// <summary>
        /// Runs the WinForms message loop in 20 ms steps until done() is true or times runs out;
        /// 100 steps is about 2 s. A timeout returns quietly, and the asserts that follow catch it.
        /// </summary>
        private static void Pump(Func<bool> done, int times = 100)
        {
            for (int i = 0; i < times && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void ElectronicScaleWeighsADishSoldByWeightLessThePlate()
        {
            // An in-memory operator is enough for the scale form; it is never written to the
            // database.
            EmployeeDataSet.EmployeesDataTable employees = new EmployeeDataSet.EmployeesDataTable();
            EmployeeDataSet.EmployeesRow tester = employees.NewEmployeesRow();
            tester.Id = Guid.NewGuid();
            tester.EmployeeNo = "001";
            tester.EmployeeName = "测试";
            tester.Password = "";
            employees.AddEmployeesRow(tester);
            HsHotelEnvironment.CurrentOperator = tester;
            // Replaces all scale plates with two: 0.25 kg and 0.5 kg. These are the only plate
            // buttons the form can show.
            Database.Run(TableAdapterBase.ConnectionString, "delete from dbo.Meal_ElectronicScalePlate",
                "insert into dbo.Meal_ElectronicScalePlate values ('" + Guid.NewGuid() + "', '小碗', 0.25), ('" + Guid.NewGuid() + "', '大盘', 0.5)");
            using (SerialPair scale = new SerialPair(9600))
            using (FrmMain main = new FrmMain())
            {
                // These MealEnvironment settings are global, and the form reads the scale through
                // them.
                MealEnvironment.ElectronicScaleCom = scale.ProgramPort;
                MealEnvironment.ElectronicScaleType = "舜华";
                MealEnvironment.ElectronicScaleWeiShu = "3";
                NewMealBusinessDataSet.FoodsDataTable dishes = new NewMealBusinessDataSet.FoodsDataTable();
                NewMealBusinessDataSet.FoodsRow dish = dishes.NewFoodsRow();
                dish.Id = Guid.NewGuid();
                dish.FoodTypeId = Guid.NewGuid();
                dish.FoodName = "清蒸鲈鱼";
                dish.Price = 30m;
                // The dish's Specification is the unit shown beside the price, as "/斤".
                dish.Specification = "斤";
                dishes.AddFoodsRow(dish);
                // main.ElectronicScale builds the dialog for this dish, and Ui.Open shows it so
                // its controls can be read and clicked.
                FrmElectronicScale form = Ui.Open(main.ElectronicScale(dish));
                Assert.Equal("/斤", Ui.Text(form, "lbFoodUnit"));
                Assert.Equal("30.00", Ui.Text(form, "lbFoodPrice"));

                // Nothing on the scale yet: a weight of 0 is refused and the dialog stays open.
                Pump(() => false, 10);
                // Ui.Click returns the texts of the message boxes the click raised.
                Assert.Equal(new[] { "获取到的重量不能小于等于零，请重新称重" }, Ui.Click(form, "btnOK"));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                // An empty weight is refused too, and the dialog goes on reading the scale.
                Ui.Type(form, "txtCount", "");
                Assert.Equal(new[] { "重量不能为空" }, Ui.Click(form, "btnOK"));

                // 1.5 kg is 3 斤; the 大盘 (0.5 kg, 1 斤) leaves 2 斤 at 30.00 a 斤.
                scale.Device.Write("ST,GS,+001500kg\r\n");
                // Waits until the reading has arrived, then checks the amount: 3.00 斤 at 30.00
                // gives 90.00.
                Pump(() => Ui.Text(form, "txtCount") == "3.00");
                Assert.Equal("3.00", Ui.Text(form, "lbWeight"));
                Assert.Equal("90.00", Ui.Text(form, "lbAmount"));
                FlowLayoutPanel plates = (FlowLayoutPanel)Ui.Field(form, "flowLayoutPanel");
                // The plates are shown in 斤: 0.25 kg becomes 0.500 and 0.5 kg becomes 1.
                Assert.Equal(new[] { "小碗\r\n0.500斤", "大盘\r\n1斤" }, plates.Controls.Cast<Control>().Select(c => c.Text));
                ((Button)plates.Controls[0]).PerformClick();
                ((Button)plates.Controls[1]).PerformClick();
                // After both clicks the plate weight is 1.00, not 0.5 + 1 = 1.50, so the last
                // plate clicked replaces the earlier one. The net weight is 3 − 1 = 2 斤, and 2 ×
                // 30 gives 60.00.
                Assert.Equal("1.00", Ui.Text(form, "txtPlateCount"));
                Assert.Equal("2.0000", Ui.Text(form, "lbWeight"));
                Assert.Equal("60.00", Ui.Text(form, "lbAmount"));
                Assert.Empty(Ui.Click(form, "btnOK"));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // WeightValue is the net weight in 斤. The form is disposed by hand because no
                // using block covers it.
                Assert.Equal(2m, form.WeightValue);
                form.Dispose();
            }
        }
    }
}
