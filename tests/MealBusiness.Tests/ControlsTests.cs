/*
 * Drives two Windows Forms screens with no user, through the Ui helpers and reflection. The
 * connection-string test stores a connection string and checks that the dialog splits it into
 * server, catalogue and password boxes. It then checks that testing the connection and finishing
 * with an empty catalogue each report one failure, and that the stored string is unchanged
 * afterwards. The keyboard test sets a current operator, opens the main form and shows each soft
 * keyboard in turn. It clicks the keyboard's labels and pumps messages so the typed text lands
 * before it asserts.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Joining the "Database" collection makes the shared Database fixture build the test database
    /// once, and keeps these tests from running in parallel with the other tests of that
    /// collection.
    /// </summary>
    [Collection("Database")]
    public class ControlsTests
    {
        [Fact]
        public void ConnectionStringLoadsTheStoredOneAndReportsAFailedTest()
        {
            string stored = "DATA SOURCE=127.0.0.1;INITIAL CATALOG=gjp;USER ID=sa;PASSWORD=pw";
            // This is set before the dialog is created, so the values asserted next can only have
            // come from the stored string.
            XmlConfigurationFileRW.GJPConnectionString = stored;
            using (Form form = Ui.Open(new FrmConnectionString()))
            {
                Assert.Equal("127.0.0.1", Ui.Text(form, "cbServerName"));
                Assert.Equal("gjp", Ui.Text(form, "txtNewDataBaseName"));
                Assert.Equal("pw", Ui.Text(form, "txtLogPass"));
                // The server list's network scan, which Mono lacks, finds no server.
                ComboBox servers = (ComboBox)Ui.Field(form, "cbServerName");
                // OnDropDown is protected, so reflection raises the drop-down as a user's click
                // would; that is what starts filling the server list.
                typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(servers, new object[] { EventArgs.Empty });
                Assert.Empty(servers.Items);
                // Ui.Click yields the message texts the click showed. Exactly one failure message
                // is expected here.
                Assert.Equal(new[] { "测试连接sql server失败" }, Ui.Click(form, "btnTestConnect"));
                // With the catalogue name cleared, Finish must refuse with its single message. The
                // final assertion then shows that nothing was written back to the stored string.
                Ui.Type(form, "txtNewDataBaseName", "");
                Assert.Equal(new[] { "账套不能为空" }, Ui.Click(form, "btnFinish"));
            }
            Assert.Equal(stored, XmlConfigurationFileRW.GJPConnectionString);
        }

        /// <summary>
        /// Label has no PerformClick, so the protected Control.OnClick is invoked by reflection.
        /// Five rounds of DoEvents then let any posted input reach the text box before the caller
        /// asserts.
        /// </summary>
        private static void Press(MealSoftKeybord keyboard, string key)
        {
            Label label = (Label)Ui.Field(keyboard, key);
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(label, new object[] { EventArgs.Empty });
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        [Fact]
        public void SoftKeyboardsTypeIntoTheirTextBox()
        {
            EmployeeDataSet.EmployeesDataTable employees = new EmployeeDataSet.EmployeesDataTable();
            EmployeeDataSet.EmployeesRow tester = employees.NewEmployeesRow();
            tester.Id = Guid.NewGuid();
            tester.EmployeeNo = "001";
            tester.EmployeeName = "测试";
            tester.Password = "";
            employees.AddEmployeesRow(tester);
            // FrmMain is opened with this row as the current operator. The row sits only in an
            // in-memory table that is never saved.
            HsHotelEnvironment.CurrentOperator = tester;
            using (FrmMain main = Ui.Open(new FrmMain()))
            {
                // Both keyboard layouts run the same key sequence; MealSoftKeyboard1024 is used
                // through its MealSoftKeybord base.
                foreach (MealSoftKeybord keyboard in new[] { new MealSoftKeybord(), new MealSoftKeyboard1024() })
                {
                    Form host = main.ShowKeyboard(keyboard);
                    // Polls up to 100 times at 20 ms, about two seconds, for the host window to
                    // become active. The loop ends after the last try even if the window never
                    // does.
                    for (int i = 0; i < 100 && Form.ActiveForm != host; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                    Press(keyboard, "btnA");
                    Press(keyboard, "btn1");
                    Press(keyboard, "btnB");
                    // Typing A, 1 and B and then pressing backspace removes the B, leaving "A1".
                    // ToUpper makes the check pass whatever case the keyboard types in.
                    Press(keyboard, "btnBackSpace");
                    Assert.Equal("A1", keyboard.InputText.Text.ToUpper());
                    Press(keyboard, "label2");   // 退出: cancels the window, as Esc does
                    Assert.True(host.IsDisposed);
                }
            }
        }
    }
}
