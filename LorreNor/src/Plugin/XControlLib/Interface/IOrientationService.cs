/*
 * Screen orientation contract: force landscape or portrait, or switch rotation on or off.
 */
namespace Plugin.XControlLib.Interface
{
    public interface IOrientationService
    {
        #region Methods

        void Landscape();
        void Portrait();
        void EnableRotation(bool enable);

        #endregion Methods
    }
}
