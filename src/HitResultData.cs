public class HitResultData
{
}
