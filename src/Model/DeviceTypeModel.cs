/*
 * Holds one device type as an Id and a type name, both stored through SetProperty; the Id here is
 * a non-nullable int.
 */
using Norsavo.LabManageSystem.UI.ViewModel;

namespace Norsavo.LabManageSystem.UI.Model
{
    public class DeviceTypeModel : BindableBase
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        private string typeName;
        public string TypeName
        {
            get { return typeName; }
            set { SetProperty(ref typeName, value); }
        }
    }
}
