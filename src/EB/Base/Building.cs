namespace EB.Base
{
    public class Building
    {
    }
}
