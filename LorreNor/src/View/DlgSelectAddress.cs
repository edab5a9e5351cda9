/*
 * Shows a four-level cascading region picker as an overlay. The picker's data comes from a CSV
 * file embedded in the assembly. The constructor builds the layout and then calls LoadTreeNodes,
 * which parses every row into mapAllItem, works out each region's ancestor chain, sorts the
 * top-level regions and wires one selection handler per dropdown. Each handler refills the next
 * level down with the children of the chosen region. Every level keeps two lists in the same
 * sorted order: display strings bound to a dropdown and the matching RegionItem objects. A
 * selected name is therefore turned back into a region by its index. OK hands the deepest selected
 * region to OnOkClicked, and Cancel hides the view and calls OnCancelClicked. Static helpers below
 * build TreeViewNode hierarchies from XamlItemGroup data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;

using Xamarin.Forms;
using Plugin.XControlLib.UI;
using Plugin.InputKit.Shared.Controls;
using Plugin.InputKit.Shared.Validations;
using Plugin.InputKit.Shared.Utils;

using System.Xml.Serialization;
using System.ComponentModel;
using Adapt.PresentationSamples.Standard.Model;
using LorreNor.Model;
using Plugin.Settings;
using System.IO;

namespace LorreNor.View
{
    /// <summary>
    /// Starts hidden with a semi-transparent grey background, so it dims whatever area the host
    /// gives it and centres a fixed 350x260 dialog inside that area.
    /// </summary>
    public class DlgSelectAddress : ContentView
    {
        // tree node UI
        TreeView mTreeView;

        /// <summary>
        /// Receives the deepest region the user resolved (level 3, else 2, else 1). It is invoked
        /// after the view hides itself. If it is null, OK neither hides nor reports anything.
        /// </summary>
        public Action<RegionItem> OnOkClicked;
        /// <summary>
        /// Optional; invoked after Cancel has already hidden the view.
        /// </summary>
        public Action OnCancelClicked;
        /// <summary>
        /// dropUnit0 lists root regions, meaning rows whose parent ID is not itself a known region.
        /// dropUnit1 to dropUnit3 list the children of the selection one level above and start
        /// empty.
        /// </summary>
        Dropdown dropUnit0;
        Dropdown dropUnit1;
        Dropdown dropUnit2;
        Dropdown dropUnit3;

        /// <summary>
        /// Construction builds the whole visual tree and reads and parses the embedded CSV
        /// synchronously, so creating the view costs a full file parse.
        /// </summary>
        public DlgSelectAddress()
        {
            CreateDialog();
        }

        
        /// <summary>
        /// Only toggles visibility; selections left from a previous use stay in the dropdowns.
        /// </summary>
        public void Show()
        {
            this.IsVisible = true;
        }

        /// <summary>
        /// Same effect as Cancel, but without invoking OnCancelClicked.
        /// </summary>
        public void Hide()
        {
            this.IsVisible = false;
        }

        #region Dialog Helper 
        /// <summary>
        /// Builds the overlay, frame, title, four label/dropdown rows, divider and buttons in
        /// top-to-bottom order. LoadTreeNodes must run last because it assigns ItemsSource and
        /// subscribes to the dropdowns created here.
        /// </summary>
        private void CreateDialog()
        {
            // 你能够直接把ContentView当成一个界面元素，让它添加到任何一块区域，甚至能够把它直接添加到 Content 界面上。
            // 这实际是将 ContentView 当成一个 AbsoluteLayout，比如使用它来做一些自定义的提示，或者加载动画等等。

            // 在Content布局中，把 这个ContentView着色成灰色，内容内容区域也加载一个 AbsoluteLayout，作为真正的对话框布局。
            AbsoluteLayout dialog = new AbsoluteLayout()
            {
                HeightRequest = 260,
                WidthRequest = 350,
            };

            // 这里的例子是，使用一个着色了的灰色内容布局作为半透明的背景，叠加在现有内容的头上，把当前已有内容部分阻断，不到用户使用。
            this.BackgroundColor = Xamarin.Forms.Color.FromHex("#C0808080");
            // The horizontal inset of 10 keeps the dialog away from the edges of the covered area.
            this.Padding = new Thickness(10,0);
            // Hidden until Show is called.
            this.IsVisible = false;

            // 创建一个StackLayout，作为内容布局的单一的子元素。并且把它水平和垂直对齐到它的 ContentArea，并且居中。
            StackLayout landing = new StackLayout()
            {
                   VerticalOptions = LayoutOptions.Center,
                   HorizontalOptions = LayoutOptions.Center
            };

            // 把对话框对象作为子元素添加到 StackLayout 上。
            landing.Children.Add(dialog);
            // The overlay's only child is the centring StackLayout, so the fixed-size dialog
            // floats in the middle while the rest of the area stays dimmed.
            this.Content = landing;
            

            
            Frame frmBox = new Frame()
            {
                CornerRadius = 5,
                BackgroundColor = Color.White,
                IsClippedToBounds = true,
                Padding = new Thickness(0,0,0,0),
            };
            // Proportional bounds (0,0,1,1) with AbsoluteLayoutFlags.All make the rounded frame
            // fill the entire 350x260 dialog.
            dialog.Children.Add(frmBox, new Rectangle(0,0,1,1), AbsoluteLayoutFlags.All);

            // 添加控件内容
            StackLayout slContent = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0,0,0,0),
            };
            // The frame clips its children to the rounded corners because IsClippedToBounds is set
            // above.
            frmBox.Content = slContent;
            // Children are appended to this collection in display order: title bar, the four
            // selector rows, divider, then the button row.
            var childrenSl = slContent.Children;

            // 标题项
            StackLayout box = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = GlobalStyle.ItemActiveGreen,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // The title and every other caption come from App.ResLoader resource keys, so the text
            // follows the app's current language.
            Label title = new Label()
            {
                TextColor = Color.White,
                FontSize = 13,
                Text = App.ResLoader["app_sel_addr_title"].Value,
                Margin = new Thickness(15,5,5,5),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
            };
            // The green bar is fixed at 32 high, and the title sits at its left.
            box.Children.Add(title);
            childrenSl.Add(box);

            // 添加省市下拉列表
            this.dropUnit0 = new Dropdown()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 210,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                TitleFontSize = 12,
                FontSize = 12,
                Title = "",
                AnnotationColor = Color.Accent,
                Placeholder = App.ResLoader["app_sel_addr_select"].Value,
                HeightRequest = 30,
            };

            // 添加省市下拉列表
            this.dropUnit1 = new Dropdown()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 210,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                TitleFontSize = 12,
                FontSize = 12,
                Title = "",
                AnnotationColor = Color.Accent,
                Placeholder = App.ResLoader["app_sel_addr_select"].Value,
                HeightRequest = 30,
            };

            // 添加县区下拉列表
            this.dropUnit2 = new Dropdown()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 210,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                Placeholder = App.ResLoader["app_sel_addr_select"].Value,
                HeightRequest = 30,
                TitleFontSize = 12,
                FontSize = 12
            };

            // 添加名字 下拉列表
            this.dropUnit3 = new Dropdown()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 210,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                Placeholder = App.ResLoader["app_sel_addr_select"].Value,
                HeightRequest = 30,
                TitleFontSize = 12,
                FontSize = 12
            };


            // 省市
            StackLayout boxProv = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5,0,5,0),
            };
            // Each selector row has a 110-wide right-aligned caption, followed by a dropdown
            // pushed to the end of the row.
            boxProv.Children.Add(new Label() 
            { 
                Text = App.ResLoader["app_sel_addr_unit0"].Value, 
                FontSize=12,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 110,
                HorizontalTextAlignment = TextAlignment.End
            });
            // Level-0 row; picking a value here triggers the handler that fills dropUnit1.
            boxProv.Children.Add(this.dropUnit0);
            childrenSl.Add(boxProv);

            // 市
            StackLayout boxCity = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 5, 0),
            };
            boxCity.Children.Add(new Label() 
            { 
                Text = App.ResLoader["app_sel_addr_unit1"].Value, 
                FontSize=12,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 110,
                HorizontalTextAlignment = TextAlignment.End
            });
            // Level-1 row; its dropdown stays empty until a level-0 region is chosen.
            boxCity.Children.Add(this.dropUnit1);
            childrenSl.Add(boxCity);

            // 区
            StackLayout boxLevel1 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 5, 0),
            };
            boxLevel1.Children.Add(new Label() 
            { 
                Text = App.ResLoader["app_sel_addr_unit2"].Value, 
                FontSize=12,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 110,
                HorizontalTextAlignment = TextAlignment.End
            });
            // Level-2 row; filled from the children of the level-1 selection.
            boxLevel1.Children.Add(this.dropUnit2);
            childrenSl.Add(boxLevel1);

            // 街道
            StackLayout boxLevel2 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 5, 0),
            };
            boxLevel2.Children.Add(new Label() 
            { 
                Text = App.ResLoader["app_sel_addr_unit3"].Value,
                FontSize=12,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 110,
                HorizontalTextAlignment = TextAlignment.End
            });
            // Level-3 row; filled from the children of the level-2 selection.
            boxLevel2.Children.Add(this.dropUnit3);
            childrenSl.Add(boxLevel2);

            // 添加操作按钮
            Button btnOk = new MyButton()
            {
                Text = App.ResLoader["app_public_ok"].Value,
                IconString = "\uE922",
                IconFontFamily = "yunweiApp",
                IconFontSize = GlobalStyle.ActionButtonIconFontSize,
                FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize,
                IconColor = GlobalStyle.ItemActiveBlueClickable,
                TextColor = GlobalStyle.ItemActiveBlueClickable,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 30,
                MinimumWidthRequest = 100,
            };

            // Cancel uses a different colour from OK; both are MyButton instances with an icon
            // glyph drawn from the named icon font.
            Button btnCancel = new MyButton()
            {
                Text = App.ResLoader["app_public_cancel"].Value,
                IconString = "\uE909",
                IconFontFamily = "yunweiApp",
                IconFontSize = GlobalStyle.ActionButtonIconFontSize,
                FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize,
                IconColor = GlobalStyle.ActonButtonForceColor,
                TextColor = GlobalStyle.ActonButtonForceColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 30,
                MinimumWidthRequest = 100,
            };

            // boxSpan 分割线
            BoxView boxSpan = new BoxView()
            {
                BackgroundColor = GlobalStyle.SplitLine,
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            // The thin divider is added before the button row so it separates the selectors from
            // the actions.
            childrenSl.Add(boxSpan);
            StackLayout boxButton = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                Margin = new Thickness(10,5,5,10),
            };

            // OK goes on the left and Cancel on the right; both FillAndExpand, so they share the
            // row width.
            boxButton.Children.Add(btnOk);
            boxButton.Children.Add(btnCancel);
            childrenSl.Add(boxButton);

            // Cancel hides the dialog and notifies the host; the current selections are left
            // untouched.
            btnCancel.Clicked += (s, e) =>
            {
                try
                {
                    // Disabling the button for the duration ignores repeated taps. The finally
                    // block re-enables it even if OnCancelClicked throws, and that exception still
                    // propagates.
                    btnCancel.IsEnabled = false;
                    // Hiding before the callback means the host sees the dialog already closed.
                    this.IsVisible = false;
                    if(OnCancelClicked !=null)
                    {
                        OnCancelClicked();
                    }
                }
                finally
                {
                    btnCancel.IsEnabled = true;
                }
            };

            // Resolves the deepest level that has a selection, checking 3, then 2, then 1. A
            // level-0-only selection never produces a result. Example: province and city are
            // chosen but no district, so dropUnit3 and dropUnit2 are null. The city name is found
            // in subItemsLevel1 and itemLevel1 at the same index is returned.
            btnOk.Clicked += (s, e) =>
            {
                btnOk.IsEnabled = false;
                try
                {
                    RegionItem ri = null;
                    if(this.dropUnit3.SelectedItem !=null)
                    {
                        // Mapping the display string back by IndexOf depends on subItemsLevel3 and
                        // itemLevel3 being filled in the same sorted order. When two names are
                        // identical, the first match wins.
                        int idx = this.subItemsLevel3.IndexOf(this.dropUnit3.SelectedItem.ToString());
                        // The range check stops a stale selection from indexing past a list that a
                        // handler has just cleared.
                        if(idx >=0 && idx < this.itemLevel3.Count)
                        {
                            ri = this.itemLevel3[idx];
                        }
                    }
                    else if(this.dropUnit2.SelectedItem != null)
                    {
                        int idx = this.subItemsLevel2.IndexOf(this.dropUnit2.SelectedItem.ToString());
                        if(idx >=0 && idx < this.itemLevel2.Count)
                        {
                            ri = this.itemLevel2[idx];
                        }
                    }
                    else if(this.dropUnit1.SelectedItem !=null)
                    {
                        int idx = this.subItemsLevel1.IndexOf(this.dropUnit1.SelectedItem.ToString());
                        if(idx >=0 && idx < this.itemLevel1.Count)
                        {
                            ri = this.itemLevel1[idx];
                        }
                    }

                    // 如果仍然无法得到信息
                    if(ri == null)
                    {
                        // When nothing resolves, the dialog stays open; the finally block still
                        // re-enables OK.
                        return;
                    }
                    // 用户选择了地址项目
                    if(OnOkClicked !=null)
                    {
                        // Hiding happens only when a subscriber exists, right before handing it
                        // the region.
                        this.IsVisible = false;
                        OnOkClicked(ri);
                    }
                }
                catch(Exception)
                {
                }
                finally
                {
                    btnOk.IsEnabled = true;
                }
            };

            // 初始化数据
            LoadTreeNodes();
        }

        /// <summary>
        /// Every parsed CSV row, keyed by RegionID. Add throws on a repeated ID; the per-line catch
        /// then drops that row, so the first occurrence is kept.
        /// </summary>
        Dictionary<int, RegionItem> mapAllItem = new Dictionary<int, RegionItem>();

        /// <summary>
        /// Display strings bound as ItemsSource. Index i in each string list corresponds to index i
        /// in the itemLevel list of the same level.
        /// </summary>
        BindingList<string> rootItems = new BindingList<string>();
        /// <summary>
        /// Levels 1 to 3 are cleared and refilled by the selection handlers, not reassigned, so the
        /// dropdowns keep the same source objects.
        /// </summary>
        BindingList<string> subItemsLevel1 = new BindingList<string>();
        BindingList<string> subItemsLevel2 = new BindingList<string>();
        BindingList<string> subItemsLevel3 = new BindingList<string>();

        /// <summary>
        /// itemLevel0 is filled once during loading. itemLevel1 to itemLevel3 are rebuilt whenever
        /// the level above changes.
        /// </summary>
        List<RegionItem> itemLevel0 = new List<RegionItem>();
        List<RegionItem> itemLevel1 = new List<RegionItem>();
        List<RegionItem> itemLevel2 = new List<RegionItem>();
        List<RegionItem> itemLevel3 = new List<RegionItem>();


        /// <summary>
        /// Reads the embedded CSV line by line and skips the header row. Columns: 0 ID, 1 name, 2
        /// parent ID, 3 type, 4 latitude, 5 longitude, 6 X, 7 Y, 8 English name. A line with fewer
        /// than nine fields or an unparsable number throws, and that exception is logged and the
        /// line skipped.
        /// </summary>
        private void LoadTreeNodes()
        {
            mapAllItem.Clear();

            // The manifest resource name must match the assembly's default namespace plus folder
            // path. If it doesn't, the stream is null and the StreamReader constructor throws,
            // which aborts construction of the view.
            var assembly = typeof(DlgSelectAddress).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("LorreNor.Resource.global_region.csv");
            String sLine;
            int index = 0;
            using (StreamReader sr = new StreamReader(stream)) //获取文件流对象sr
            {
                while (!sr.EndOfStream) //直到文件的结尾处
                {
                    sLine = sr.ReadLine();
                    try
                    {
                        // Index 0 is the header line.
                        if (index >= 1)
                        {
                            // Fields are split on every comma with no quote handling, so names
                            // must not contain commas.
                            String[] words = sLine.Split(',');
                            RegionItem ri = new RegionItem()
                            {
                                RegionID = int.Parse(words[0]),
                                RegionName = words[1],
                                RegionType = int.Parse(words[3]),
                                ParentIDS = "",
                            };
                            // A blank parent column becomes -999. Such a row lands among the roots
                            // unless some region actually has ID -999.
                            if (!string.IsNullOrEmpty(words[2]))
                            {
                                ri.ParentID = int.Parse(words[2]);
                            }
                            else
                            {
                                ri.ParentID = -999;
                            }

                            // Coordinates are parsed with the invariant culture, so the file
                            // always uses '.' as the decimal separator whatever the device locale.
                            // A blank field leaves the property at its default.
                            if (!string.IsNullOrEmpty(words[4]))
                            {
                                ri.Lat = double.Parse(words[4], System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(words[5]))
                            {
                                ri.Lng = double.Parse(words[5], System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(words[6]))
                            {
                                ri.X = double.Parse(words[6], System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(words[7]))
                            {
                                ri.Y = double.Parse(words[7], System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(words[8]))
                            {
                                ri.RegionNameEn = words[8];
                            }
                            // Registered only after all fields parsed, so a row that fails midway
                            // never enters the map.
                            mapAllItem.Add(ri.RegionID, ri);


                        }
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.ToString());
                    }
                    finally
                    {
                        // The counter advances in finally, so failed lines still count and the
                        // header test stays correct.
                        index += 1;
                    }
                }
            }

            // ParentIDS
            foreach (var r in mapAllItem)
            {
                if (mapAllItem.ContainsKey(r.Key))
                {
                    RegionItem ri = mapAllItem[r.Key];

                    // A region whose parent ID is not a known region is treated as top level and
                    // gets no ancestor chain.
                    if (!mapAllItem.ContainsKey(ri.ParentID))
                    {
                        // 添加到根节点
                        itemLevel0.Add(ri);
                        continue;
                    }

                    int parentId = ri.ParentID;
                    // Walks upward while the ID exceeds 1 and exists in the map, nearest ancestor
                    // first. Example: region 30 has parent 20, 20 has parent 10, and 10 has parent
                    // -999. The loop appends ",20" then ",10", then stops at -999, leaving "20,10"
                    // after the trim.
                    while (parentId > 1)
                    {
                        if (!mapAllItem.ContainsKey(parentId))
                        {
                            break;
                        }

                        ri.ParentIDS = ri.ParentIDS + "," + parentId.ToString();
                        
                        RegionItem parentRegion = mapAllItem[parentId];
                        if (parentRegion != null)
                        {
                            parentId = parentRegion.ParentID;
                        }
                        else
                        {
                            parentId = -1;
                        }
                    }

                    // Strips the leading comma that every append adds.
                    ri.ParentIDS = ri.ParentIDS.Trim(new char[] { ',' });
                }
            }

            // Only a culture named exactly "en" switches to English names; any other name,
            // including "en-US", sorts and displays RegionName.
            var curCul = App.ResLoader.GetCultureInfo();
            // Sorting with ordinal-style string CompareTo fixes the order that both itemLevel0 and
            // rootItems share.
            itemLevel0.Sort((RegionItem a, RegionItem b) => { 
                if(curCul.Name == "en")
                {
                    return a.RegionNameEn.CompareTo(b.RegionNameEn);
                }
                else
                {
                    return a.RegionName.CompareTo(b.RegionName);
                }
            });
                

            // rootItems is filled from the sorted itemLevel0 so that index i of one matches index
            // i of the other.
            foreach (RegionItem ri in itemLevel0)
            {
                if(curCul.Name == "en")
                {
                    rootItems.Add(ri.RegionNameEn);
                }
                else
                {
                    rootItems.Add(ri.RegionName);
                }
                
            }
            // build UI item
            this.dropUnit0.ItemsSource = rootItems;
            // Each ItemsSource is assigned once; later changes happen by mutating these same
            // lists.
            this.dropUnit1.ItemsSource = subItemsLevel1;
            this.dropUnit2.ItemsSource = subItemsLevel2;
            this.dropUnit3.ItemsSource = subItemsLevel3;
            // Choosing a level-0 region resets everything below it, then lists that region's
            // direct children in dropUnit1.
            this.dropUnit0.SelectedItemChanged += (object _, SelectedItemChangedArgs e) =>
            {
                if (this.dropUnit0.SelectedItem == null)
                {
                    return;
                }
                subItemsLevel1.Clear();
                subItemsLevel2.Clear();
                subItemsLevel3.Clear();
                // If setting these selections to null raises their change handlers, the null
                // checks there stop them after at most clearing level 3.
                this.dropUnit1.SelectedItem = null;
                this.dropUnit2.SelectedItem = null;
                this.dropUnit3.SelectedItem = null;

                itemLevel1.Clear();
                itemLevel2.Clear();
                itemLevel3.Clear();

                // The selected text is turned back into an index into the sorted itemLevel0; an
                // unknown string leaves the lower levels empty.
                int idx = this.rootItems.IndexOf(this.dropUnit0.SelectedItem.ToString());
                if (idx < 0)
                {
                    return;
                }

                RegionItem riLevel0 = itemLevel0[idx];
                // Children are found by scanning the whole map for a matching ParentID, so each
                // selection costs one pass over every region.
                foreach (var v in mapAllItem)
                {
                    if (v.Value.ParentID == riLevel0.RegionID)
                    {
                        itemLevel1.Add(v.Value);
                    }
                }

                // The culture is read again on each selection, so new lists follow the language in
                // effect at that moment.
                System.Globalization.CultureInfo curCultureInfo = App.ResLoader.GetCultureInfo();
                itemLevel1.Sort((RegionItem x, RegionItem y) =>
                {
                    if (curCultureInfo.Name == "en")
                    {
                        return x.RegionNameEn.CompareTo(y.RegionNameEn);
                    }
                    else
                    {
                        return x.RegionName.CompareTo(y.RegionName);
                    }
                });

                // Display strings are appended in the same order as the sorted items to keep
                // indices aligned.
                foreach (RegionItem ri in itemLevel1)
                {
                    if (curCultureInfo.Name == "en")
                    {
                        subItemsLevel1.Add(ri.RegionNameEn);
                    }
                    else
                    {
                        subItemsLevel1.Add(ri.RegionName);
                    }
                }
            };

            // Same cascade one level down: resets levels 2 and 3, then lists the children of the
            // chosen level-1 region.
            this.dropUnit1.SelectedItemChanged += (object _, SelectedItemChangedArgs e) =>
            {
                if (this.dropUnit1.SelectedItem == null)
                {
                    return;
                }
                subItemsLevel2.Clear();
                subItemsLevel3.Clear();
                this.dropUnit2.SelectedItem = null;
                this.dropUnit3.SelectedItem = null;
                
                itemLevel2.Clear();
                itemLevel3.Clear();

                // A missing match leaves dropUnit2 empty rather than indexing itemLevel1.
                int idx = this.subItemsLevel1.IndexOf(this.dropUnit1.SelectedItem.ToString());
                if (idx < 0)
                {
                    return;
                }

                RegionItem riLevel1 = itemLevel1[idx];
                foreach (var v in mapAllItem)
                {
                    if (v.Value.ParentID == riLevel1.RegionID)
                    {
                        itemLevel2.Add(v.Value);
                    }
                }

                System.Globalization.CultureInfo curCultureInfo = App.ResLoader.GetCultureInfo();
                itemLevel2.Sort((RegionItem x, RegionItem y) =>
                {
                    if (curCultureInfo.Name == "en")
                    {
                        return x.RegionNameEn.CompareTo(y.RegionNameEn);
                    }
                    else
                    {
                        return x.RegionName.CompareTo(y.RegionName);
                    }
                });

                foreach (RegionItem ri in itemLevel2)
                {
                    if (curCultureInfo.Name == "en")
                    {
                        subItemsLevel2.Add(ri.RegionNameEn);
                    }
                    else
                    {
                        subItemsLevel2.Add(ri.RegionName);
                    }

                }
            };

            // Level 3 is cleared before the null check. Clearing the district selection therefore
            // also empties the street list, unlike the other handlers, which return first.
            this.dropUnit2.SelectedItemChanged += (object _, SelectedItemChangedArgs e) =>
            {
                subItemsLevel3.Clear();
                this.dropUnit3.SelectedItem = null;
                itemLevel3.Clear();

                if (this.dropUnit2.SelectedItem == null)
                {
                    return;
                }

                int idx = this.subItemsLevel2.IndexOf(this.dropUnit2.SelectedItem.ToString());
                if (idx < 0)
                {
                    return;
                }

                // itemLevel2 holds exactly the entries behind subItemsLevel2, so idx is in range
                // whenever IndexOf succeeds.
                RegionItem riLevel2 = itemLevel2[idx];
                foreach (var v in mapAllItem)
                {
                    if (v.Value.ParentID == riLevel2.RegionID)
                    {
                        itemLevel3.Add(v.Value);
                    }
                }

                System.Globalization.CultureInfo curCultureInfo = App.ResLoader.GetCultureInfo();
                itemLevel3.Sort((RegionItem x, RegionItem y) =>
                {
                    if (curCultureInfo.Name == "en")
                    {
                        return x.RegionNameEn.CompareTo(y.RegionNameEn);
                    }
                    else
                    {
                        return x.RegionName.CompareTo(y.RegionName);
                    }
                });

                foreach (RegionItem ri in itemLevel3)
                {
                    if (curCultureInfo.Name == "en")
                    {
                        subItemsLevel3.Add(ri.RegionNameEn);
                    }
                    else
                    {
                        subItemsLevel3.Add(ri.RegionName);
                    }
                }
            };

            // The final level only logs its choice; OK resolves the region again from the current
            // selection.
            this.dropUnit3.SelectedItemChanged += (object _, SelectedItemChangedArgs e) =>
            {
                if (this.dropUnit3.SelectedItem == null)
                {
                    return;
                }

                int idx = this.subItemsLevel3.IndexOf(this.dropUnit3.SelectedItem.ToString());
                if (idx < 0)
                {
                    return;
                }

                // Same index pairing as the other levels: position in subItemsLevel3 selects from
                // itemLevel3.
                RegionItem ri = itemLevel3[idx];
                System.Console.WriteLine("Selected " + ri.RegionName);
            };
        }
        #endregion

        #region loadXaml Sample
        /// <summary>
        /// Process each item within and item group. Note that item groups may also contain item groups.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xamlItemGroup"></param>
        private static void ProcessXamlItems(TreeViewNode node, XamlItemGroup xamlItemGroup)
        {
            // The group node's Children are replaced by one leaf node per item, ordered by Key.
            var nodes = new ObservableCollection<TreeViewNode>();
            foreach (XamlItem xamlItem in xamlItemGroup.XamlItems.OrderBy(xi => xi.Key))
            {
                CreateXamlItem(nodes, xamlItem);
            }
            node.Children = nodes;
        }

        /// <summary>
        /// Create a Xaml item.
        /// </summary>
        /// <param name="children"></param>
        /// <param name="xamlItem"></param>
        private static void CreateXamlItem(IList<TreeViewNode> children, XamlItem xamlItem)
        {
            var label = new Label { VerticalOptions = LayoutOptions.Center, TextColor = Color.Black };
            // The label shows the item's Key through data binding, because CreateTreeViewNode sets
            // the item as the node's BindingContext.
            label.SetBinding(Label.TextProperty, new Binding { Path = "Key" });
            var tvn = CreateTreeViewNode(xamlItem, label, true);
            children.Add(tvn);
        }

        /// <summary>
        /// Helper to create a TreeViewNode.
        /// </summary>
        /// <param name="bindingContext"></param>
        /// <param name="label"></param>
        /// <param name="isItem"></param>
        /// <returns></returns>
        private static TreeViewNode CreateTreeViewNode(object bindingContext, Label label, bool isItem)
        {
            // Each node is a 16x16 icon followed by the label. isItem picks the item image, and
            // otherwise the open-folder image.
            var node = new TreeViewNode
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new ResourceImage
                        {
                            Resource = isItem ? $"XamarinFormsTreeView.Resource.Item.png" : $"XamarinFormsTreeView.Resource.FolderOpen.png",
                            HeightRequest = 16,
                            WidthRequest = 16
                        },
                        label
                    },
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal
                },
                BindingContext = bindingContext,
                Spacing = 0,
            };

            // The expand-button template binds to the node itself, so ExpandButtonContent can read
            // the node's Children, IsExpanded and ShowExpandButtonIfEmpty.
            node.ExpandButtonTemplate = new DataTemplate(
                () =>
                new ExpandButtonContent { BindingContext = node });

            return node;
        }

        /// <summary>
        /// Process each item group within and item group.
        /// </summary>
        /// <param name="xamlItemGroups"></param>
        /// <returns></returns>
        private static ObservableCollection<TreeViewNode> ProcessXamlItemGroups(XamlItemGroup xamlItemGroups)
        {
            var nodes = new ObservableCollection<TreeViewNode>();
            // Recursive: child groups are ordered by Name, and each becomes a node whose Children
            // hold its own subgroups first.
            foreach (var xamlItemGroup in xamlItemGroups.Children.OrderBy(xig => xig.Name))
            {
                var label = new Label { VerticalOptions = LayoutOptions.Center, TextColor = Color.Black };
                label.SetBinding(Label.TextProperty, new Binding { Path = "Name" });
                var groupNode = CreateTreeViewNode(xamlItemGroup, label, false);
                groupNode.Spacing = 5.0;
                nodes.Add(groupNode);
                // Children are assigned before the group's items are appended, so items appear
                // after nested groups in the same collection.
                groupNode.Children = ProcessXamlItemGroups(xamlItemGroup);
                foreach (var xamlItem in xamlItemGroup.XamlItems)
                {
                    // Items at this level keep the order of XamlItems, unlike ProcessXamlItems,
                    // which sorts by Key.
                    CreateXamlItem(groupNode.Children, xamlItem);
                }
            }
            return nodes;
        }

         /// <summary>
        /// A ContentView for a expand buttom for a TreeViewNode.
        /// </summary>
        public class ExpandButtonContent : ContentView
        {
            #region Protected methods
            /// <summary>
            /// Invoked whenever the binding context of the view changes. The
            /// default implementation is empty.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                // The glyph is chosen only when the binding context changes, so expanding or
                // collapsing later does not redraw it here.
                base.OnBindingContextChanged();
                // The binding context must be a TreeViewNode, otherwise the cast throws. A null
                // context passes the cast, but the Children access on the next line then throws.
                var node = (TreeViewNode)BindingContext;
                var isEmpty = node.Children == null || node.Children.Count == 0;
                // A node with no children and ShowExpandButtonIfEmpty off gets a blank placeholder
                // that keeps the row aligned. Otherwise the open or collapsed glyph reflects
                // IsExpanded.
                if (isEmpty && !node.ShowExpandButtonIfEmpty)
                {
                    Content = new ResourceImage
                    {
                        Resource = isEmpty ? $"XamarinFormsTreeView.Resource.Blank.png" : $"XamarinFormsTreeView.Resource.FolderOpen.png",
                        HeightRequest = 16,
                        WidthRequest = 16
                    };
                }
                else
                {
                    Content = new ResourceImage
                    {
                        Resource = node.IsExpanded ? $"XamarinFormsTreeView.Resource.OpenGlyph.png" : $"XamarinFormsTreeView.Resource.CollpsedGlyph.png",
                        HeightRequest = 16,
                        WidthRequest = 16
                    };
                }

            }
            #endregion Protected methods
        }
        #endregion
    }
}
