/*
 * Carries one flag: true shows the loading bar, false hides it.
 */
namespace Norsavo.LabManageSystem.UI.Messages
{
    public class ShowProgressBarMessage
    {
        /// <summary>
        /// 是否显示加载条
        /// </summary>
        public bool ShowProgressBar;
    }
}
