/*
 * Adds nothing; its constructor forwards the data and config to the base.
 */
using System.Collections;
using Legacy;
using SQLite;

namespace Quests {
	public class AvaResult : AVAQuestResult {
		public AvaResult(Hashtable data, AvaConfig config):base(data, config) {}
	}//AvaResult
}//Quests
