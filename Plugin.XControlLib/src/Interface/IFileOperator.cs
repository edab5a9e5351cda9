/*
 * Contract for platform file work: size and existence checks, async JPEG resizing, saving streams
 * or bytes with an overwrite flag, and full-path lookup.
 */
using System.Threading.Tasks;

namespace Plugin.XControlLib.Interface
{
	public interface IFileOperator
	{
		int GetFileSize(string file);
		bool IsFileExist(string file);
		Task<bool> JpegFileTranslate(string source, string dest, int newWidth, int newHeight);
		bool SaveFile(string path, System.IO.Stream dataIn, bool bOverWrite);
		bool SaveFile(string path, byte[] btData, bool bOverWrite);
		string GetFullPath(string path);
	}
}
