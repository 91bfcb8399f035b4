namespace Norsavo.LabManageSystem.UI.ViewModel
{
    /// <summary>
    /// The main window's model: the areas it shows follow UserAuthority.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
    }
}
