namespace Norsavo.LabManageSystem.UI.Messages
{
    /// <summary>
    /// Asks the windows that registered for it to close.
    /// </summary>
    public class CloseWindowMessage
    {
    }
}
