/*
 * Extends PicBaseModel with one integer, LabId, a plain auto-property.
 */
namespace Norsavo.LabManageSystem.UI.Model
{
    public class LabPicModel : PicBaseModel
    {
        public int LabId { get; set; }
    }
}
