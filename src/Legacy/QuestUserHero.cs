/*
 * A quest user hero type that declares no members at all.
 */
namespace Legacy
{
    public class QuestUserHero
    {
    }
}
