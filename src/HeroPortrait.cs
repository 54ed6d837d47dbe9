public class HeroPortrait
{
}
