/*
 * Adds nothing; the constructor forwards the data and the walkable count to its base.
 */
using System.Collections;
using Legacy;


namespace Quests
{
	public class AveInstanceResult:AVEQuestResultInstance
	{
		public AveInstanceResult(Hashtable data, int visibleWalkableCount) : base(data, visibleWalkableCount) {
		
		}
	
	}
}
