/*
 * Contract for an async image picker that returns the chosen files as byte-carrying FileBinaryData
 * records.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Plugin.XControlLib.Interface
{
	public interface IMultiMediaChooserPicker
	{
		Task<IList<FileBinaryData>> PickMultiImage(string title, string prompt, bool multiple, bool showCamera, bool resetCachedSelection);
	}
}
