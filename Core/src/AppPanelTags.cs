/*
 * Pairs a panel's background image with an app id.
 */
namespace Core
{
    public class AppPanelTags
    {
        #region Fields

        public object backgroundImage;
        public int appId;

        #endregion Fields
    }
}
