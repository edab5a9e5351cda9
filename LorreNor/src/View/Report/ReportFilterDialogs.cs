using System.ComponentModel;
using System.Linq;
using LorreNor.Model;
using NorvaTra.Entities;
using Plugin.XControlLib.Helper;
using Plugin.XControlLib.UI;
using Xamarin.Forms;

namespace LorreNor.View.Report
{
    /// <summary>
    /// Joins a report page's tag controls to the selection dialogs of the tank list: class,
    /// medium and address, each adding its tag to the report's filter. The dialogs cover the
    /// page's main layout while shown.
    /// </summary>
    static class ReportFilterDialogs
    {
        public static void Attach(AbsoluteLayout mainLayout, MyTagControl tagNodes, MyTagControl tagLiquidMedium, MyTagControl tagAddresses,
            BindingList<TagItem> nodes, BindingList<TagItem> media, BindingList<TagItem> addresses)
        {
            var options = Enumerable.Range(0, 8).Select(i => new OptionItem { Key = i.ToString(), Value = PublicDefine.GetLiquidNameByIndex(i) }).ToList();
            var dlgSelectLiquidType = new DlgSelectOptions(App.ResLoader["app_pagetanklist_sel_media"].Value, options);
            dlgSelectLiquidType.OnOkClicked = (a) => media.Add(new TagItem() { Title = a.Value, UUID = a.Key });

            var dlgSelectRegion = new DlgSelectAddress();
            dlgSelectRegion.OnOkClicked = (a) => addresses.Add(new TagItem()
            {
                Title = App.ResLoader.GetCultureInfo().Name == "en" ? a.RegionNameEn : a.RegionName,
                UUID = a.RegionID.ToString(),
                Extra = a.ParentIDS
            });

            mainLayout.Children.Add(dlgSelectLiquidType, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            mainLayout.Children.Add(dlgSelectRegion, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            tagLiquidMedium.AddButtonClicked += () => dlgSelectLiquidType.Show();
            tagAddresses.AddButtonClicked += () => dlgSelectRegion.Show();

            // As on the tank list, the class dialog is built on first use, once the class list
            // has arrived.
            DlgSelectUserClassView dlgSelectUserClass = null;
            tagNodes.AddButtonClicked += () =>
            {
                if (App.arrayTankManageUserClasses == null || App.arrayTankManageUserClasses.Count == 0)
                {
                    GlobalHelper.ShowToast(App.ResLoader["app_public_initializing"].Value);
                    return;
                }
                if (dlgSelectUserClass == null)
                {
                    dlgSelectUserClass = new DlgSelectUserClassView("TankManager");
                    dlgSelectUserClass.OnOkClicked = (a) => nodes.Add(new TagItem() { Title = a.className, UUID = a.id.ToString() });
                    mainLayout.Children.Add(dlgSelectUserClass, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
                }
                dlgSelectUserClass.Show();
            };
        }
    }
}
