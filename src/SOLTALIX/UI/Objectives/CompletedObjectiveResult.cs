/*
 * An empty type: it declares no fields, properties or methods.
 */
namespace SOLTALIX.UI.Objectives
{
    public class CompletedObjectiveResult
    {
    }
}
