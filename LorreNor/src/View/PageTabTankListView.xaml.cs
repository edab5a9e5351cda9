/*
 * Shows a pageable, refreshable list of tanks and lets the user narrow or order it through pop-up
 * pickers for media type, liquid level, region, user class and sort order. The constructor creates
 * the view model as the binding context and fills the option lists. It then builds the picker
 * dialogs and overlays them on mainLayout, and wires each tag control's add button to show its
 * dialog. Each confirmed choice becomes a TagItem appended to one of the view model's filter or
 * order collections. The list loads the next page when its last row appears and opens a tank
 * detail page modally on tap. Data is refreshed only the first time the page appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.XControlLib.UI;
using Plugin.XControlLib.Helper;
using Acr.UserDialogs;
using Newtonsoft.Json;
using NorvaTra.Entities;
using LorreNor.Model;
using Plugin.XControlLib;
using LorreNor.View.Tank;

namespace LorreNor.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageTabTankListView : ContentPage
	{
		#region private Members

		/// <summary>
		/// Unlike the other dialogs this one is created lazily, on the first node-button tap after
		/// App.arrayTankManageUserClasses has entries.
		/// </summary>
		private DlgSelectUserClassView dlgSelectUserClass;
		private DlgSelectOptions dlgSelectLiquidLevel;
		private DlgSelectOptions dlgSelectLiquidType;
		private DlgSelectOptions dlgSelectSort;
		private DlgSelectAddress dlgSelectRegion;
		private LorreNor.ViewModel.PageTabTankListViewModel vm;

		private List<OptionItem> optionsLiquidLevel;
		private List<OptionItem> optionsLiquidType;
		/// <summary>
		/// Makes OnAppearing force a refresh only once; later returns to the page keep the current
		/// list.
		/// </summary>
		private bool bFirstLoaded = false;

		/// <summary>
		/// Guards ItemTapped so rapid double taps push at most one detail page at a time.
		/// </summary>
		private bool isBusy = false;
		#endregion

		#region "Public Members"
		public string IconFontName { get; set; } = "";
		public string SelectedIcon { get; set; } = "";
		public string NormalIcon { get; set; } = "";
		#endregion  //Public Members


		public PageTabTankListView()
		{
			InitializeComponent();
			vm = new LorreNor.ViewModel.PageTabTankListViewModel();
			// The extra search conditions start collapsed; ShowMoreRecognizer_Tapped toggles them
			// through the view model command.
			vm.ShowExpandSearchCondition = false;

			this.BindingContext = vm;

			// Each option's Key is later copied into TagItem.UUID and its Value into TagItem.Title
			// when the user confirms it.
			optionsLiquidType = new List<OptionItem>();
			optionsLiquidType.Add(new OptionItem() { Key = "0", Value = "LNG" });
			optionsLiquidType.Add(new OptionItem() { Key = "1", Value = "LOX" });
			optionsLiquidType.Add(new OptionItem() { Key = "2", Value = "LIN" });
			optionsLiquidType.Add(new OptionItem() { Key = "3", Value = "LAr" });
			optionsLiquidType.Add(new OptionItem() { Key = "4", Value = "LCO2" });
			optionsLiquidType.Add(new OptionItem() { Key = "5", Value = "GH2" });
			optionsLiquidType.Add(new OptionItem() { Key = "6", Value = "CNG" });
			optionsLiquidType.Add(new OptionItem() { Key = "7", Value = "He" });


			optionsLiquidLevel = new List<OptionItem>();
			optionsLiquidLevel.Add(new OptionItem() { Key = "10", Value = App.ResLoader["app_public_liquidlevel_normal"].Value });
			optionsLiquidLevel.Add(new OptionItem() { Key = "1", Value = App.ResLoader["app_public_liquidlevel_empty"].Value });
			optionsLiquidLevel.Add(new OptionItem() { Key = "2", Value = App.ResLoader["app_public_liquidlevel_full"].Value });
			optionsLiquidLevel.Add(new OptionItem() { Key = "3", Value = App.ResLoader["app_public_liquidlevel_critical"].Value });
			optionsLiquidLevel.Add(new OptionItem() { Key = "4", Value = App.ResLoader["app_public_liquidlevel_order"].Value });


			#region For LiquidType and LiquidLevel of Select Options
			//液位类型对话框
			dlgSelectLiquidType = new DlgSelectOptions(App.ResLoader["app_pagetanklist_sel_media"].Value, optionsLiquidType);
			// Confirming simply appends a tag, with no check for an existing one, so choosing the
			// same media twice adds two tags here.
			dlgSelectLiquidType.OnOkClicked = (a) =>
			{
				var tagItem = new TagItem() { Title = a.Value, UUID = a.Key };
				vm.LiquidTypeTagFilter.Add(tagItem);
			};

			//液位状态对话框
			dlgSelectLiquidLevel = new DlgSelectOptions(App.ResLoader["app_pagetanklist_sel_level"].Value, optionsLiquidLevel);
			dlgSelectLiquidLevel.OnOkClicked = (a) =>
			{
				var tagItem = new TagItem() { Title = a.Value, UUID = a.Key };
				vm.LiquidLevelTagFilter.Add(tagItem);
			};
			#endregion  // For LiquidType and LiquidLevel of DlgSelectOptions

			#region For Address selection
			dlgSelectRegion = new DlgSelectAddress();
			dlgSelectRegion.OnOkClicked = (a) =>
			{
				// ParentIDS travels in Extra. The English name replaces the title only when the
				// culture name is exactly "en", so a culture such as "en-US" keeps RegionName.
				var tagItem = new TagItem() { Title = a.RegionName, UUID = a.RegionID.ToString(), Extra = a.ParentIDS.ToString() };
				if (App.ResLoader.GetCultureInfo().Name == "en")
					tagItem.Title = a.RegionNameEn;
				vm.AddressTagFilter.Add(tagItem);
			};
			#endregion

			#region For Sorter DLG and DLG element
			// Keys pair a column code with 1 for the ascending entry and 2 for the descending one,
			// e.g. "4;2" for descending volume; "0" stands alone for the automatic order.
			var sorters = new List<OptionItem>();
			sorters.Add(new OptionItem() { Key = "0", Value = App.ResLoader["app_pagetanklist_order_auto"].Value });
			sorters.Add(new OptionItem() { Key = "2;1", Value = App.ResLoader["app_pagetanklist_order_temp1_asc"].Value });
			sorters.Add(new OptionItem() { Key = "2;2", Value = App.ResLoader["app_pagetanklist_order_temp1_desc"].Value });
			sorters.Add(new OptionItem() { Key = "3;1", Value = App.ResLoader["app_pagetanklist_order_temp2_asc"].Value });
			sorters.Add(new OptionItem() { Key = "3;2", Value = App.ResLoader["app_pagetanklist_order_temp2_desc"].Value });
			sorters.Add(new OptionItem() { Key = "4;1", Value = App.ResLoader["app_pagetanklist_order_volume_asc"].Value });
			sorters.Add(new OptionItem() { Key = "4;2", Value = App.ResLoader["app_pagetanklist_order_volume_desc"].Value });
			sorters.Add(new OptionItem() { Key = "5;1", Value = App.ResLoader["app_pagetanklist_order_pressure_asc"].Value });
			sorters.Add(new OptionItem() { Key = "5;2", Value = App.ResLoader["app_pagetanklist_order_pressure_desc"].Value });
			dlgSelectSort = new DlgSelectOptions(App.ResLoader["app_pagetanklist_order_title"].Value, sorters);

			dlgSelectSort.OnOkClicked += (a) =>
			{
				var tagItem = new TagItem() { Title = a.Value, UUID = a.Key };

				vm.OrderByTagItems.Add(tagItem);
			};

			tagSorter.AddButtonClicked += () =>
			{
				dlgSelectSort.Show();
			};
			#endregion

			#region For List View
			// The bindings resolve by name against the view model: Tanks feeds the rows, and
			// pull-to-refresh runs RefreshCommand while IsRefreshing drives the spinner.
			bradavanTanks.ItemTemplate = new DataTemplate(typeof(TankItemViewCell));
			bradavanTanks.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Tanks");
			bradavanTanks.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
			bradavanTanks.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");

			// Infinite scroll works by comparing each appearing item with the last element of
			// Tanks. With 20 tanks loaded, the item at index 19 appearing calls LoadNextPage.
			// Nothing is requested while a refresh runs or the list is empty.
			bradavanTanks.ItemAppearing += async (object sender, ItemVisibilityEventArgs e) =>
				{
					if (vm.IsRefreshing ||  vm.Tanks.Count == 0) return;
					if (e.Item == vm.Tanks[vm.Tanks.Count-1])
						await vm.LoadNextPage();
				};

			bradavanTanks.ItemTapped += async (object s, ItemTappedEventArgs e) =>
			{
				if (isBusy) return;
				isBusy = true;
				try {
					// If the item is not a TankViewModel, x is null and the resulting exception is
					// caught and written to the console. The finally block then clears isBusy.
					var x = e.Item as LorreNor.ViewModel.TankViewModel;
					GlobalHelperEx.AddOperation($"Tank ItemTapped: ID:{x.id}, PSN:{x.psnNo}");
					var p = new LorreNor.View.Tank.TankInfoView(x.id, true);
					await Navigation.PushModalAsync(p);
				} 
				catch(Exception ex)
				{
					Console.WriteLine(ex.ToString());
				}
				finally
				{
					isBusy = false;
				}
					
			};
			#endregion //For List View

			#region Detect node selections
			this.tagNodes.AddButtonClicked += () =>
			{
				// The user-class dialog needs the class list loaded at startup; until then a toast
				// says the app is still initializing and nothing opens.
				if (
					App.arrayTankManageUserClasses == null ||
					App.arrayTankManageUserClasses.Count == 0)
				{
					Plugin.XControlLib.Helper.GlobalHelper.ShowToast(App.ResLoader["app_public_initializing"].Value);
					return;
				}
				if (dlgSelectUserClass == null)
				{
					dlgSelectUserClass = new DlgSelectUserClassView("TankManager");
					dlgSelectUserClass.OnOkClicked = (a) =>
					{
						var tagItem = new TagItem() { Title = a.className, UUID = a.id.ToString() };

						vm.NodeTagFilter.Add(tagItem);
					};
					// Added to the layout only once, together with its creation, so repeated taps
					// reuse the same dialog.
					mainLayout.Children.Add(dlgSelectUserClass, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
				}
				dlgSelectUserClass.Show();
			};
			#endregion

			#region Add child windows
			// A proportional rectangle of (0,0,1,1) with AbsoluteLayoutFlags.All makes every
			// dialog cover the whole layout above the list.
			mainLayout.Children.Add(this.dlgSelectLiquidLevel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			mainLayout.Children.Add(this.dlgSelectLiquidType, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			mainLayout.Children.Add(this.dlgSelectRegion, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			mainLayout.Children.Add(this.dlgSelectSort, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			#endregion

			tagAddresses.AddButtonClicked += () =>
			{
				dlgSelectRegion.Show();
			};

			#region For Liquid Level

			tagLiquidLevels.AddButtonClicked += () =>
			{
				dlgSelectLiquidLevel.Show();
			};
			#endregion

			#region For Liquid Type
			tagLiquidTypes.AddButtonClicked += () =>
			{
				dlgSelectLiquidType.Show();
			};
			#endregion
		}

		private void ShowMoreRecognizer_Tapped(object sender, EventArgs e)
		{
			// Passes null because the command is executed without a parameter.
			vm.ShowMoreCondition.Execute(null);
		}

		/// <summary>
		/// The flag is set before the await, so appearing again while the first RefreshData is
		/// still running does not start a second load.
		/// </summary>
		protected override async void OnAppearing()
		{
			GlobalHelperEx.AddOperation("Enter PageTabTankListView()");
			base.OnAppearing();
			if (!bFirstLoaded)
            {
				bFirstLoaded = true;
				//第一次，强行刷新数据
				await vm.RefreshData();
            }
		}
	}
}
