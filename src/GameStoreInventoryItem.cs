public class GameStoreInventoryItem
{
}
