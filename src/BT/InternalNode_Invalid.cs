namespace BT
{
    /// <summary>
    /// Stands in for a node whose type name was not found when loading, so the tree keeps its
    /// layout; it reports Error when run.
    /// </summary>
    [Node(Hidden = true, FriendlyName = "Invalid Node", MaxChildren = -1)]
    public class InternalNode_Invalid : Node
    {
        protected override NodeStatus Tick(Tick tick)
        {
            return NodeStatus.Error;
        }
    }
}
