#pragma warning disable 1591

namespace Plugin.XControlLib {
	/// <summary>
	/// The library's resource ids for its renderers; they hold the app's ids of the same resources.
	/// </summary>
	public partial class Resource {
		
		public class Drawable {
			
			public const int FrameRenderValue = 2130837504;
			
			public const int RoundCornerEntry = 2130837505;
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
