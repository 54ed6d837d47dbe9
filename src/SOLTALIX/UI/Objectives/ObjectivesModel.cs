/*
 * A model type whose nested ModelState enum declares no named values.
 */
namespace SOLTALIX.UI.Objectives
{
    public class ObjectivesModel
    {
        public enum ModelState
        {
        }
    }
}
