/// <summary>
/// A tile of the store; its data binding is what the tile shows of a store item (its title).
/// </summary>
public class StoreItem
{
    public class StoreItemDataBinding
    {
        public string title;
    }
}
