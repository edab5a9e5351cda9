#pragma warning disable 1591

namespace LorreNor.Droid {
	public partial class Resource {
		
		public class Drawable {
			
			public const int FrameRenderValue = 2130837504;
			
			public const int RoundCornerEntry = 2130837505;
			
			public const int ic_notification = 2130837506;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public const int ALT = 2131361852;
			
			public const int CTRL = 2131361853;
			
			public const int FUNCTION = 2131361854;
			
			public const int META = 2131361855;
			
			public const int SHIFT = 2131361856;
			
			public const int SYM = 2131361857;
			
			public const int action0 = 2131362027;
			
			public const int action_bar = 2131361936;
			
			public const int action_bar_activity_content = 2131361793;
			
			public const int action_bar_container = 2131361935;
			
			public const int action_bar_root = 2131361931;
			
			public const int action_bar_spinner = 2131361794;
			
			public const int action_bar_subtitle = 2131361901;
			
			public const int action_bar_title = 2131361900;
			
			public const int action_container = 2131362024;
			
			public const int action_context_bar = 2131361937;
			
			public const int action_divider = 2131362031;
			
			public const int action_image = 2131362025;
			
			public const int action_menu_divider = 2131361795;
			
			public const int action_menu_presenter = 2131361796;
			
			public const int action_mode_bar = 2131361933;
			
			public const int action_mode_bar_stub = 2131361932;
			
			public const int action_mode_close_button = 2131361902;
			
			public const int action_text = 2131362026;
			
			public const int actions = 2131362040;
			
			public const int activity_chooser_view_content = 2131361903;
			
			public const int add = 2131361841;
			
			public const int alertTitle = 2131361922;
			
			public const int all = 2131361895;
			
			public const int always = 2131361858;
			
			public const int async = 2131361896;
			
			public const int auto = 2131361872;
			
			public const int beginning = 2131361849;
			
			public const int blocking = 2131361897;
			
			public const int bottom = 2131361863;
			
			public const int bottomtab_navarea = 2131361952;
			
			public const int bottomtab_tabbar = 2131361953;
			
			public const int browser_actions_header_text = 2131361955;
			
			public const int browser_actions_menu_item_icon = 2131361957;
			
			public const int browser_actions_menu_item_text = 2131361958;
			
			public const int browser_actions_menu_items = 2131361956;
			
			public const int browser_actions_menu_view = 2131361954;
			
			public const int buttonPanel = 2131361909;
			
			public const int cancel_action = 2131362028;
			
			public const int center = 2131361871;
			
			public const int center_horizontal = 2131361876;
			
			public const int center_vertical = 2131361877;
			
			public const int checkbox = 2131361929;
			
			public const int chronometer = 2131362036;
			
			public const int clip_horizontal = 2131361892;
			
			public const int clip_vertical = 2131361893;
			
			public const int collapseActionView = 2131361859;
			
			public const int container = 2131361961;
			
			public const int content = 2131361925;
			
			public const int contentPanel = 2131361912;
			
			public const int coordinator = 2131361962;
			
			public const int custom = 2131361919;
			
			public const int customPanel = 2131361918;
			
			public const int decor_content_parent = 2131361934;
			
			public const int default_activity_button = 2131361906;
			
			public const int design_bottom_sheet = 2131361964;
			
			public const int design_menu_item_action_area = 2131361969;
			
			public const int design_menu_item_action_area_stub = 2131361968;
			
			public const int design_menu_item_text = 2131361967;
			
			public const int design_navigation_view = 2131361966;
			
			public const int disableHome = 2131361834;
			
			public const int edit_query = 2131361938;
			
			public const int end = 2131361850;
			
			public const int end_padder = 2131362042;
			
			public const int enterAlways = 2131361865;
			
			public const int enterAlwaysCollapsed = 2131361866;
			
			public const int exitUntilCollapsed = 2131361867;
			
			public const int expand_activities_button = 2131361904;
			
			public const int expanded_menu = 2131361928;
			
			public const int fill = 2131361889;
			
			public const int fill_horizontal = 2131361894;
			
			public const int fill_vertical = 2131361878;
			
			public const int filled = 2131361890;
			
			public const int @fixed = 2131361887;
			
			public const int flyoutcontent_appbar = 2131361971;
			
			public const int flyoutcontent_recycler = 2131361972;
			
			public const int forever = 2131361898;
			
			public const int ghost_view = 2131361802;
			
			public const int group_divider = 2131361924;
			
			public const int home = 2131361797;
			
			public const int homeAsUp = 2131361835;
			
			public const int icon = 2131361908;
			
			public const int icon_group = 2131362041;
			
			public const int ifRoom = 2131361860;
			
			public const int image = 2131361905;
			
			public const int info = 2131362037;
			
			public const int italic = 2131361899;
			
			public const int item_touch_helper_previous_elevation = 2131361792;
			
			public const int labeled = 2131361873;
			
			public const int largeLabel = 2131361960;
			
			public const int left = 2131361879;
			
			public const int leftBar = 2131361829;
			
			public const int line1 = 2131361820;
			
			public const int line3 = 2131361821;
			
			public const int listMode = 2131361831;
			
			public const int list_item = 2131361907;
			
			public const int loadingImage = 2131361975;
			
			public const int loadingProgressBar = 2131361973;
			
			public const int loadingProgressWheel = 2131361976;
			
			public const int main_appbar = 2131362043;
			
			public const int main_scrollview = 2131362046;
			
			public const int main_tablayout = 2131362045;
			
			public const int main_toolbar = 2131362044;
			
			public const int masked = 2131362053;
			
			public const int media_actions = 2131362030;
			
			public const int message = 2131361951;
			
			public const int middle = 2131361851;
			
			public const int mini = 2131361884;
			
			public const int mr_art = 2131362005;
			
			public const int mr_cast_checkbox = 2131361990;
			
			public const int mr_cast_close_button = 2131361983;
			
			public const int mr_cast_group_icon = 2131361978;
			
			public const int mr_cast_group_name = 2131361979;
			
			public const int mr_cast_list = 2131361977;
			
			public const int mr_cast_meta = 2131361982;
			
			public const int mr_cast_meta_art = 2131361984;
			
			public const int mr_cast_meta_subtitle = 2131361986;
			
			public const int mr_cast_meta_title = 2131361985;
			
			public const int mr_cast_route_icon = 2131361988;
			
			public const int mr_cast_route_name = 2131361989;
			
			public const int mr_cast_stop_button = 2131361987;
			
			public const int mr_cast_volume_layout = 2131361991;
			
			public const int mr_cast_volume_slider = 2131361992;
			
			public const int mr_chooser_list = 2131361994;
			
			public const int mr_chooser_route_desc = 2131361997;
			
			public const int mr_chooser_route_icon = 2131361995;
			
			public const int mr_chooser_route_name = 2131361996;
			
			public const int mr_chooser_title = 2131361993;
			
			public const int mr_close = 2131362002;
			
			public const int mr_control_divider = 2131362008;
			
			public const int mr_control_playback_ctrl = 2131362019;
			
			public const int mr_control_subtitle = 2131362022;
			
			public const int mr_control_title = 2131362021;
			
			public const int mr_control_title_container = 2131362020;
			
			public const int mr_custom_control = 2131362003;
			
			public const int mr_default_control = 2131362004;
			
			public const int mr_dialog_area = 2131361999;
			
			public const int mr_dialog_header_name = 2131362014;
			
			public const int mr_expandable_area = 2131361998;
			
			public const int mr_group_expand_collapse = 2131362023;
			
			public const int mr_group_volume_route_name = 2131361980;
			
			public const int mr_group_volume_slider = 2131361981;
			
			public const int mr_media_main_control = 2131362006;
			
			public const int mr_name = 2131362001;
			
			public const int mr_picker_close_button = 2131362015;
			
			public const int mr_picker_list = 2131362016;
			
			public const int mr_picker_route_icon = 2131362017;
			
			public const int mr_picker_route_name = 2131362018;
			
			public const int mr_playback_control = 2131362007;
			
			public const int mr_title_bar = 2131362000;
			
			public const int mr_volume_control = 2131362009;
			
			public const int mr_volume_group_list = 2131362010;
			
			public const int mr_volume_item_icon = 2131362012;
			
			public const int mr_volume_slider = 2131362013;
			
			public const int mtrl_child_content_container = 2131361812;
			
			public const int mtrl_internal_children_alpha_tag = 2131361813;
			
			public const int multiply = 2131361842;
			
			public const int navigation_header_container = 2131361965;
			
			public const int never = 2131361861;
			
			public const int none = 2131361836;
			
			public const int normal = 2131361832;
			
			public const int notification_background = 2131362039;
			
			public const int notification_main_column = 2131362033;
			
			public const int notification_main_column_container = 2131362032;
			
			public const int outline = 2131361891;
			
			public const int parallax = 2131361882;
			
			public const int parentPanel = 2131361911;
			
			public const int parent_matrix = 2131361803;
			
			public const int pin = 2131361883;
			
			public const int progress_circular = 2131361798;
			
			public const int progress_horizontal = 2131361799;
			
			public const int radio = 2131361930;
			
			public const int right = 2131361880;
			
			public const int rightBar = 2131361830;
			
			public const int right_icon = 2131362038;
			
			public const int right_side = 2131362034;
			
			public const int save_image_matrix = 2131361804;
			
			public const int save_non_transition_alpha = 2131361805;
			
			public const int save_scale_type = 2131361806;
			
			public const int screen = 2131361843;
			
			public const int scroll = 2131361868;
			
			public const int scrollIndicatorDown = 2131361917;
			
			public const int scrollIndicatorUp = 2131361913;
			
			public const int scrollView = 2131361914;
			
			public const int scrollable = 2131361888;
			
			public const int search_badge = 2131361940;
			
			public const int search_bar = 2131361939;
			
			public const int search_button = 2131361941;
			
			public const int search_close_btn = 2131361946;
			
			public const int search_edit_frame = 2131361942;
			
			public const int search_go_btn = 2131361948;
			
			public const int search_mag_icon = 2131361943;
			
			public const int search_plate = 2131361944;
			
			public const int search_src_text = 2131361945;
			
			public const int search_voice_btn = 2131361949;
			
			public const int select_dialog_listview = 2131361950;
			
			public const int selected = 2131361874;
			
			public const int shellcontent_appbar = 2131362047;
			
			public const int shellcontent_scrollview = 2131362049;
			
			public const int shellcontent_toolbar = 2131362048;
			
			public const int shortcut = 2131361926;
			
			public const int showCustom = 2131361837;
			
			public const int showHome = 2131361838;
			
			public const int showTitle = 2131361839;
			
			public const int sliding_tabs = 2131362050;
			
			public const int smallLabel = 2131361959;
			
			public const int snackbar_action = 2131361814;
			
			public const int snackbar_text = 2131361815;
			
			public const int snap = 2131361869;
			
			public const int snapMargins = 2131361870;
			
			public const int spacer = 2131361910;
			
			public const int split_action_bar = 2131361800;
			
			public const int src_atop = 2131361844;
			
			public const int src_in = 2131361845;
			
			public const int src_over = 2131361846;
			
			public const int start = 2131361881;
			
			public const int status_bar_latest_event_content = 2131362029;
			
			public const int stretch = 2131361886;
			
			public const int submenuarrow = 2131361927;
			
			public const int submit_area = 2131361947;
			
			public const int swipetorefreshbar = 2131361828;
			
			public const int tabMode = 2131361833;
			
			public const int tag_transition_group = 2131361822;
			
			public const int tag_unhandled_key_event_manager = 2131361823;
			
			public const int tag_unhandled_key_listeners = 2131361824;
			
			public const int text = 2131361825;
			
			public const int text2 = 2131361826;
			
			public const int textSpacerNoButtons = 2131361916;
			
			public const int textSpacerNoTitle = 2131361915;
			
			public const int textStart = 2131361885;
			
			public const int textViewStatus = 2131361974;
			
			public const int text_input_password_toggle = 2131361970;
			
			public const int textinput_counter = 2131361816;
			
			public const int textinput_error = 2131361817;
			
			public const int textinput_helper_text = 2131361818;
			
			public const int time = 2131362035;
			
			public const int title = 2131361827;
			
			public const int titleDividerNoCustom = 2131361923;
			
			public const int title_template = 2131361921;
			
			public const int toolbar = 2131362051;
			
			public const int top = 2131361864;
			
			public const int topPanel = 2131361920;
			
			public const int touch_outside = 2131361963;
			
			public const int transition_current_scene = 2131361807;
			
			public const int transition_layout_save = 2131361808;
			
			public const int transition_position = 2131361809;
			
			public const int transition_scene_layoutid_cache = 2131361810;
			
			public const int transition_transform = 2131361811;
			
			public const int uniform = 2131361847;
			
			public const int unlabeled = 2131361875;
			
			public const int up = 2131361801;
			
			public const int useLogo = 2131361840;
			
			public const int view_offset_helper = 2131361819;
			
			public const int visible = 2131362052;
			
			public const int volume_item_container = 2131362011;
			
			public const int withText = 2131361862;
			
			public const int wrap_content = 2131361848;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			public const int abc_config_activityDefaultDur = 2131427332;
			
			public const int abc_config_activityShortDur = 2131427333;
			
			public const int app_bar_elevation_anim_duration = 2131427337;
			
			public const int bottom_sheet_slide_duration = 2131427338;
			
			public const int cancel_button_image_alpha = 2131427334;
			
			public const int config_tooltipAnimTime = 2131427335;
			
			public const int design_snackbar_text_max_lines = 2131427336;
			
			public const int design_tab_indicator_anim_duration_ms = 2131427339;
			
			public const int hide_password_duration = 2131427340;
			
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131427328;
			
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131427329;
			
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131427330;
			
			public const int mr_update_routes_delay_ms = 2131427331;
			
			public const int mtrl_btn_anim_delay_ms = 2131427341;
			
			public const int mtrl_btn_anim_duration_ms = 2131427342;
			
			public const int mtrl_chip_anim_duration = 2131427343;
			
			public const int mtrl_tab_indicator_anim_duration_ms = 2131427344;
			
			public const int show_password_duration = 2131427345;
			
			public const int status_bar_notification_info_maxnum = 2131427346;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Interpolator {
			
			public const int mr_fast_out_slow_in = 2131165184;
			
			public const int mr_linear_out_slow_in = 2131165185;
			
			public const int mtrl_fast_out_linear_in = 2131165186;
			
			public const int mtrl_fast_out_slow_in = 2131165187;
			
			public const int mtrl_linear = 2131165188;
			
			public const int mtrl_linear_out_slow_in = 2131165189;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
		
		public class Layout {
			
			public const int abc_action_bar_title_item = 2130968576;
			
			public const int abc_action_bar_up_container = 2130968577;
			
			public const int abc_action_menu_item_layout = 2130968578;
			
			public const int abc_action_menu_layout = 2130968579;
			
			public const int abc_action_mode_bar = 2130968580;
			
			public const int abc_action_mode_close_item_material = 2130968581;
			
			public const int abc_activity_chooser_view = 2130968582;
			
			public const int abc_activity_chooser_view_list_item = 2130968583;
			
			public const int abc_alert_dialog_button_bar_material = 2130968584;
			
			public const int abc_alert_dialog_material = 2130968585;
			
			public const int abc_alert_dialog_title_material = 2130968586;
			
			public const int abc_cascading_menu_item_layout = 2130968587;
			
			public const int abc_dialog_title_material = 2130968588;
			
			public const int abc_expanded_menu_layout = 2130968589;
			
			public const int abc_list_menu_item_checkbox = 2130968590;
			
			public const int abc_list_menu_item_icon = 2130968591;
			
			public const int abc_list_menu_item_layout = 2130968592;
			
			public const int abc_list_menu_item_radio = 2130968593;
			
			public const int abc_popup_menu_header_item_layout = 2130968594;
			
			public const int abc_popup_menu_item_layout = 2130968595;
			
			public const int abc_screen_content_include = 2130968596;
			
			public const int abc_screen_simple = 2130968597;
			
			public const int abc_screen_simple_overlay_action_mode = 2130968598;
			
			public const int abc_screen_toolbar = 2130968599;
			
			public const int abc_search_dropdown_item_icons_2line = 2130968600;
			
			public const int abc_search_view = 2130968601;
			
			public const int abc_select_dialog_material = 2130968602;
			
			public const int abc_tooltip = 2130968603;
			
			public const int BottomTabLayout = 2130968604;
			
			public const int browser_actions_context_menu_page = 2130968605;
			
			public const int browser_actions_context_menu_row = 2130968606;
			
			public const int design_bottom_navigation_item = 2130968607;
			
			public const int design_bottom_sheet_dialog = 2130968608;
			
			public const int design_layout_snackbar = 2130968609;
			
			public const int design_layout_snackbar_include = 2130968610;
			
			public const int design_layout_tab_icon = 2130968611;
			
			public const int design_layout_tab_text = 2130968612;
			
			public const int design_menu_item_action_area = 2130968613;
			
			public const int design_navigation_item = 2130968614;
			
			public const int design_navigation_item_header = 2130968615;
			
			public const int design_navigation_item_separator = 2130968616;
			
			public const int design_navigation_item_subheader = 2130968617;
			
			public const int design_navigation_menu = 2130968618;
			
			public const int design_navigation_menu_item = 2130968619;
			
			public const int design_text_input_password_icon = 2130968620;
			
			public const int FlyoutContent = 2130968621;
			
			public const int loading = 2130968622;
			
			public const int loadingimage = 2130968623;
			
			public const int loadingprogress = 2130968624;
			
			public const int mr_cast_dialog = 2130968625;
			
			public const int mr_cast_group_item = 2130968626;
			
			public const int mr_cast_group_volume_item = 2130968627;
			
			public const int mr_cast_media_metadata = 2130968628;
			
			public const int mr_cast_route_item = 2130968629;
			
			public const int mr_chooser_dialog = 2130968630;
			
			public const int mr_chooser_list_item = 2130968631;
			
			public const int mr_controller_material_dialog_b = 2130968632;
			
			public const int mr_controller_volume_item = 2130968633;
			
			public const int mr_dialog_header_item = 2130968634;
			
			public const int mr_picker_dialog = 2130968635;
			
			public const int mr_picker_route_item = 2130968636;
			
			public const int mr_playback_control = 2130968637;
			
			public const int mr_volume_control = 2130968638;
			
			public const int mtrl_layout_snackbar = 2130968639;
			
			public const int mtrl_layout_snackbar_include = 2130968640;
			
			public const int notification_action = 2130968641;
			
			public const int notification_action_tombstone = 2130968642;
			
			public const int notification_media_action = 2130968643;
			
			public const int notification_media_cancel_action = 2130968644;
			
			public const int notification_template_big_media = 2130968645;
			
			public const int notification_template_big_media_custom = 2130968646;
			
			public const int notification_template_big_media_narrow = 2130968647;
			
			public const int notification_template_big_media_narrow_custom = 2130968648;
			
			public const int notification_template_custom_big = 2130968649;
			
			public const int notification_template_icon_group = 2130968650;
			
			public const int notification_template_lines_media = 2130968651;
			
			public const int notification_template_media = 2130968652;
			
			public const int notification_template_media_custom = 2130968653;
			
			public const int notification_template_part_chronometer = 2130968654;
			
			public const int notification_template_part_time = 2130968655;
			
			public const int RootLayout = 2130968656;
			
			public const int select_dialog_item_material = 2130968657;
			
			public const int select_dialog_multichoice_material = 2130968658;
			
			public const int select_dialog_singlechoice_material = 2130968659;
			
			public const int ShellContent = 2130968660;
			
			public const int support_simple_spinner_dropdown_item = 2130968661;
			
			public const int Tabbar = 2130968662;
			
			public const int Toolbar = 2130968663;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Mipmap {
			
			public const int ic_launcher = 2130903040;
			
			public const int icon = 2130903041;
			
			public const int icon_round = 2130903042;
			
			public const int launcher_foreground = 2130903043;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public class String {
			
			public const int ApplicationName = 2131230721;
			
			public const int Hello = 2131230720;
			
			public const int abc_action_bar_home_description = 2131230747;
			
			public const int abc_action_bar_up_description = 2131230748;
			
			public const int abc_action_menu_overflow_description = 2131230749;
			
			public const int abc_action_mode_done = 2131230750;
			
			public const int abc_activity_chooser_view_see_all = 2131230751;
			
			public const int abc_activitychooserview_choose_application = 2131230752;
			
			public const int abc_capital_off = 2131230753;
			
			public const int abc_capital_on = 2131230754;
			
			public const int abc_font_family_body_1_material = 2131230775;
			
			public const int abc_font_family_body_2_material = 2131230776;
			
			public const int abc_font_family_button_material = 2131230777;
			
			public const int abc_font_family_caption_material = 2131230778;
			
			public const int abc_font_family_display_1_material = 2131230779;
			
			public const int abc_font_family_display_2_material = 2131230780;
			
			public const int abc_font_family_display_3_material = 2131230781;
			
			public const int abc_font_family_display_4_material = 2131230782;
			
			public const int abc_font_family_headline_material = 2131230783;
			
			public const int abc_font_family_menu_material = 2131230784;
			
			public const int abc_font_family_subhead_material = 2131230785;
			
			public const int abc_font_family_title_material = 2131230786;
			
			public const int abc_menu_alt_shortcut_label = 2131230755;
			
			public const int abc_menu_ctrl_shortcut_label = 2131230756;
			
			public const int abc_menu_delete_shortcut_label = 2131230757;
			
			public const int abc_menu_enter_shortcut_label = 2131230758;
			
			public const int abc_menu_function_shortcut_label = 2131230759;
			
			public const int abc_menu_meta_shortcut_label = 2131230760;
			
			public const int abc_menu_shift_shortcut_label = 2131230761;
			
			public const int abc_menu_space_shortcut_label = 2131230762;
			
			public const int abc_menu_sym_shortcut_label = 2131230763;
			
			public const int abc_prepend_shortcut_label = 2131230764;
			
			public const int abc_search_hint = 2131230765;
			
			public const int abc_searchview_description_clear = 2131230766;
			
			public const int abc_searchview_description_query = 2131230767;
			
			public const int abc_searchview_description_search = 2131230768;
			
			public const int abc_searchview_description_submit = 2131230769;
			
			public const int abc_searchview_description_voice = 2131230770;
			
			public const int abc_shareactionprovider_share_with = 2131230771;
			
			public const int abc_shareactionprovider_share_with_application = 2131230772;
			
			public const int abc_toolbar_collapse_description = 2131230773;
			
			public const int app_name = 2131230801;
			
			public const int appbar_scrolling_view_behavior = 2131230787;
			
			public const int bottom_sheet_behavior = 2131230788;
			
			public const int character_counter_content_description = 2131230789;
			
			public const int character_counter_pattern = 2131230790;
			
			public const int fab_transformation_scrim_behavior = 2131230791;
			
			public const int fab_transformation_sheet_behavior = 2131230792;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131230793;
			
			public const int library_name = 2131230722;
			
			public const int mr_button_content_description = 2131230723;
			
			public const int mr_cast_button_connected = 2131230724;
			
			public const int mr_cast_button_connecting = 2131230725;
			
			public const int mr_cast_button_disconnected = 2131230726;
			
			public const int mr_cast_dialog_title_view_placeholder = 2131230744;
			
			public const int mr_chooser_searching = 2131230727;
			
			public const int mr_chooser_title = 2131230728;
			
			public const int mr_controller_album_art = 2131230729;
			
			public const int mr_controller_casting_screen = 2131230730;
			
			public const int mr_controller_close_description = 2131230731;
			
			public const int mr_controller_collapse_group = 2131230732;
			
			public const int mr_controller_disconnect = 2131230733;
			
			public const int mr_controller_expand_group = 2131230734;
			
			public const int mr_controller_no_info_available = 2131230735;
			
			public const int mr_controller_no_media_selected = 2131230736;
			
			public const int mr_controller_pause = 2131230737;
			
			public const int mr_controller_play = 2131230738;
			
			public const int mr_controller_stop = 2131230739;
			
			public const int mr_controller_stop_casting = 2131230740;
			
			public const int mr_controller_volume_slider = 2131230741;
			
			public const int mr_dialog_device_header = 2131230745;
			
			public const int mr_dialog_route_header = 2131230746;
			
			public const int mr_system_route_name = 2131230742;
			
			public const int mr_user_route_category_name = 2131230743;
			
			public const int mtrl_chip_close_icon_content_description = 2131230794;
			
			public const int password_toggle_content_description = 2131230795;
			
			public const int path_password_eye = 2131230796;
			
			public const int path_password_eye_mask_strike_through = 2131230797;
			
			public const int path_password_eye_mask_visible = 2131230798;
			
			public const int path_password_strike_through = 2131230799;
			
			public const int search_menu_title = 2131230774;
			
			public const int status_bar_notification_info_overflow = 2131230800;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			public const int MainTheme = 2131296256;
			
			public const int activity_extend_fullscreen = 2131296257;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
