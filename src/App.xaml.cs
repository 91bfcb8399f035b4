using System.Windows;

namespace Norsavo.LabManageSystem.UI
{
    public partial class App : Application
    {
    }
}
