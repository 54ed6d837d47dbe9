/// <summary>
/// The heroes screen, a blank placeholder (its contents are not among the game's files); it opens
/// on the tab its parameters name.
/// </summary>
public class HeroesScreen : Window
{
    public class Parameters
    {
        public string StartingTab;
    }
}
