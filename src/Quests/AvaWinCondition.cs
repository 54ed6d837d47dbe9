/*
 * Adds nothing; the constructor forwards the key, data and win condition to its base.
 */
using System.Collections;
using Legacy;


	namespace Quests
	{
		public class AvaWinCondition:AVAQuestCondition
		{
			public AvaWinCondition(string _key, Hashtable data, QuestsAvaWinCondition wc):base(_key, data, wc)
			{

			}
		}

	}
