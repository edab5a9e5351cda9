/*
 * Contract for reporting an app's version string and numeric build.
 */
namespace Plugin.XControlLib
{
	public interface IAppVersion
	{
		string GetVersion();
		int GetBuild();
	}
}
