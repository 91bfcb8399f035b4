/*
 * Week, Day, Times and Id are all plain string auto-properties. None of them calls SetProperty.
 */
using Norsavo.LabManageSystem.UI.ViewModel;

namespace Norsavo.LabManageSystem.UI.Model
{
    public class SchedulePeriodModel : BindableBase
    {
        public string Id { get; set; }

        public string Week { get; set; }

        public string Day { get; set; }

        public string Times { get; set; }
    }
}
