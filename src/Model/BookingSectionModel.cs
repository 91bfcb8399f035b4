/*
 * Holds one numbered section entry with a check flag; only IsCheck goes through SetProperty, while
 * Index and Section are plain auto-properties.
 */
using Norsavo.LabManageSystem.UI.ViewModel;

namespace Norsavo.LabManageSystem.UI.Model
{
    public class BookingSectionModel : BindableBase
    {
        public int Index { get; set; }
        public string Section { get; set; }
        private bool isCheck;
        public bool IsCheck
        {
            get { return isCheck; }
            set
            {
                SetProperty(ref isCheck, value);
            }
        }
    }
}
