/*
 * Identifies the quest or base a piece of content refers to, by type, category and id, together
 * with set and hash fields. It is built either from a server hashtable, where missing keys become
 * empty strings, or from a type, category and id with the other fields empty.
 * QuestsManager.GetQuestDetails accepts only layouts with a non-empty category and id and a type
 * equal to TYPE_QUEST.
 */
namespace Quests
{
    using System.Collections;
    using EB;

    public class Layout
    {
        public const string TYPE_QUEST = "quests";
        public const string TYPE_USER_BASE = "userBase";

        public Layout(Hashtable data)
        {
            type = Dot.String("type", data, string.Empty);
            hash = Dot.String("hash", data, string.Empty);
            setId = Dot.String("setId", data, string.Empty);
            setName = Dot.String("setName", data, string.Empty);
            category = Dot.String("category", data, string.Empty);
            id = Dot.String("id", data, string.Empty);
        }

        public Layout(string type, string category, string id)
        {
            this.type = type;
            this.hash = string.Empty;
            this.setId = string.Empty;
            this.setName = string.Empty;
            this.category = category;
            this.id = id;
        }

        public string type { get; private set; }
        public string hash { get; private set; }
        public string setId { get; private set; }
        public string setName { get; private set; }
        public string category { get; private set; }
        public string id { get; private set; }
    }
}
