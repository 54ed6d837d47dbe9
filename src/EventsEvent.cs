public class EventsEvent
{
    public class CompetitorContribution
    {
    }
}
