/*
 * Data holders for picked or uploaded files: one pairs an image source with a name, the other
 * carries bytes, a tag and URLs.
 */
using Xamarin.Forms;

namespace Plugin.XControlLib.Interface
{
	public class FileData
	{
		public ImageSource Source { get; set; }
		public string FileName { get; set; }
	}

	public class FileBinaryData
	{
		public string Tag { get; set; }
		public string FileName { get; set; }
		public byte[] BinaryData { get; set; }
		public string FileURL { get; set; }
		public string OriginalFileURL { get; set; }

		public FileBinaryData()
		{
			Tag = "";
		}
	}
}
