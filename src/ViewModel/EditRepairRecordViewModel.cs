/*
 * Declares an empty view model with only a parameterless constructor.
 */
namespace Norsavo.LabManageSystem.UI.ViewModel
{
    class EditRepairRecordViewModel
    {
        public EditRepairRecordViewModel()
        {
        }
    }
}
