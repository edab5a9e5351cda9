/*
 * Push contract: initialise, bind an account by login name, unbind.
 */
namespace LorreNor.Interface
{
    public interface IAliPushInterface
    {
        void Init();

        void BindAccount(string loginName);

        void UnbindAccount();
    }
}
