public class BCGHelper
{
    /// <summary>
    /// How a list of characters is sorted (the sort's name and direction, 1 up or -1 down).
    /// </summary>
    public class SortFilterParams
    {
        public string Sort;
        public int SortDirection = 1;
    }
}
