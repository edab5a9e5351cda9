/*
 * Entry contract whose single member hands out the library's REST client.
 */
using Plugin.XControlLib.Interface;

namespace Plugin.XControlLib
{
	public interface IXControlLib
	{
		IRestClient GetRestClient();
	}


}
