/*
 * Checks that the mall interface settings dialogs keep what is typed and refuse bad input.
 * SavesAndShowsAgain fills every private UserlabeltextboxEx field found by reflection, saves with
 * OKButton, reloads MealEnvironment and opens a new instance to compare, so any new box of that
 * type is covered without being named. The other tests type into named boxes, check the expected
 * message lists and then read the stored values back from ChongQing, Roosevelt or a reopened form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.Meal;
using Obneza.Meal.其他接口;
using Xunit;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class InterfaceSettingsTests
    {
        /// <summary>
        /// Types a distinct web address into every box, saves with OK (which closes the dialog),
        /// then opens the dialog afresh, as after a restart: the typed values show.
        /// </summary>
        private static void SavesAndShowsAgain(Func<Form> create)
        {
            Dictionary<string, string> typed = new Dictionary<string, string>();
            using (Form form = Ui.Open(create()))
            {
                // Only private instance fields of type UserlabeltextboxEx are filled; other
                // controls keep their defaults.
                foreach (var field in form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                {
                    if (field.FieldType == typeof(UserlabeltextboxEx))
                    {
                        // Each value carries the field name and six random hex characters, so no
                        // two boxes or runs share a value and a swapped save would be caught.
                        typed[field.Name] = "http://mall.example/" + field.Name + Guid.NewGuid().ToString("N").Substring(0, 6);
                        Ui.Type(form, field.Name, typed[field.Name]);
                    }
                }
                Ui.Click(form, "OKButton");
                Assert.False(form.Visible);
            }
            // Settings are reloaded before reopening, so the check cannot pass on values held only
            // in memory.
            MealEnvironment.Load();
            using (Form form = Ui.Open(create()))
            {
                foreach (KeyValuePair<string, string> box in typed)
                {
                    Assert.Equal(box.Value, Ui.Text(form, box.Key));
                }
            }
        }

        [Fact]
        public void MallDialogsKeepTheirSettings()
        {
            SavesAndShowsAgain(() => new FrmZBWXHInterFaceSet());
            SavesAndShowsAgain(() => new FrmZHInterfaceSet());
            SavesAndShowsAgain(() => new FrmRooseveltInterfaceSet());
            SavesAndShowsAgain(() => new FrmXDInterfaceSet());
        }

        [Fact]
        public void CQDPAndCTStoreTheHostWithoutSchemeAndTheMallFolder()
        {
            using (Form form = Ui.Open(new FrmCQDPInterfaceSet()))
            {
                Ui.Type(form, "txtFTPService", "ftp://ftp.mall.example");
                Ui.Type(form, "txtStoreNo", "S01");
                Ui.Type(form, "txtPosNo", "P01");
                Ui.Type(form, "txtOutPath", "/tmp/out");
                Assert.Equal(new[] { "数据保存成功" }, Ui.Click(form, "OKButton"));
            }
            // The scheme is dropped from the stored FTP address, and the stored out path gains a
            // fixed mall folder name after a backslash.
            Assert.Equal("ftp.mall.example", ChongQing.CQPlazaFTPServiceIP);
            Assert.Equal("/tmp/out\\重庆大坪协信星光天地购物中心", ChongQing.CQPlazaOutPath);
            // For the CT dialog, the out path already ends in its mall folder, and the reopened
            // form shows the address with its scheme and the path exactly as typed.
            using (Form form = Ui.Open(new FrmCTInterfaceSet()))
            {
                Ui.Type(form, "txtFTPService", "ftp://ftp.ct.example");
                Ui.Type(form, "txtStoreNo", "C01");
                Ui.Type(form, "txtPosNo", "P02");
                Ui.Type(form, "txtOutPath", "/tmp/ct\\上海长泰广场");
                Ui.Type(form, "txtCommodityNo", "9001");
                Assert.Equal(new[] { "数据保存成功" }, Ui.Click(form, "OKButton"));
            }
            using (Form form = Ui.Open(new FrmCTInterfaceSet()))
            {
                Assert.Equal("ftp://ftp.ct.example", Ui.Text(form, "txtFTPService"));
                Assert.Equal("/tmp/ct\\上海长泰广场", Ui.Text(form, "txtOutPath"));
                Assert.Equal("9001", Ui.Text(form, "txtCommodityNo"));
            }
        }

        [Fact]
        public void AnEmptyRequiredFieldIsRefusedAndNothingSaved()
        {
            // A known value is set first, so the refused save can be seen to leave it untouched.
            ChongQing.CQPlazaStoreNo = "kept";
            using (Form form = Ui.Open(new FrmCQDPInterfaceSet()))
            {
                Ui.Type(form, "txtFTPService", "ftp://ftp.mall.example");
                // Spaces alone count as empty for the store number, and the refusal keeps the
                // dialog open.
                Ui.Type(form, "txtStoreNo", "   ");
                Assert.Equal(new[] { "商铺代号不允许为空" }, Ui.Click(form, "OKButton"));
                Assert.True(form.Visible);
            }
            Assert.Equal("kept", ChongQing.CQPlazaStoreNo);
            Roosevelt.RooseveltServiceAddress = "http://kept.example/ws";
            using (Form form = Ui.Open(new FrmRooseveltInterfaceSet()))
            {
                // A value that is not a well-formed address is refused, and the previous address
                // stays in Roosevelt.
                Ui.Type(form, "txtRooseveltServiceAddress", "not an address");
                Assert.Equal(new[] { "服务地址格式不正确" }, Ui.Click(form, "OKButton"));
            }
            Assert.Equal("http://kept.example/ws", Roosevelt.RooseveltServiceAddress);
        }

        [Fact]
        public void WshSettingsOutlastARestart()
        {
            using (Form form = Ui.Open(new FrmWshSettings()))
            {
                Ui.Type(form, "txtAppId", "app-1");
                // The first save is refused for the empty key. The second, with all three boxes
                // filled, succeeds and survives the reload.
                Ui.Type(form, "txtAppKey", "");
                Assert.Equal(new[] { "AppKey 不能为空" }, Ui.Click(form, "btnSettingSave"));
                Ui.Type(form, "txtAppKey", "key-1");
                Ui.Type(form, "txtShopId", "shop-1");
                Assert.Equal(new[] { "保存成功！" }, Ui.Click(form, "btnSettingSave"));
            }
            MealEnvironment.Load();
            using (Form form = Ui.Open(new FrmWshSettings()))
            {
                Assert.Equal("app-1", Ui.Text(form, "txtAppId"));
                Assert.Equal("key-1", Ui.Text(form, "txtAppKey"));
                Assert.Equal("shop-1", Ui.Text(form, "txtShopId"));
            }
        }
    }
}
