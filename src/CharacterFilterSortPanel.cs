/// <summary>
/// The sort and filter panel of a character list; its config names the sort it starts with.
/// </summary>
public class CharacterFilterSortPanel
{
    [System.Serializable]
    public class Config
    {
        public string defaultSort;
        public int startDirection = 1;
    }
}
