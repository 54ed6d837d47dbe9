public class BCGHelper
{
    public class SortFilterParams
    {
    }
}
