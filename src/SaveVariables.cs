using System.Collections.Generic;

namespace SaveModels
{
	/// <summary>
	/// The three save slots as DataManager keeps them (DataManager.instance.variablesForSaving).
	/// Each slot is one table of named int lists: "active" [0|1] says whether the slot holds a game,
	/// and DataManager.SaveData writes the rest of the game into it (totals, levels, units, skills,
	/// unlocks, inventory, tooltips, picks, achievements). Stored through PlayerPrefs as JSON, one key per slot.
	/// </summary>
	public class SaveVariables
	{
		public Dictionary<string, List<int>> saveSlot1 = NewSlot();
		public Dictionary<string, List<int>> saveSlot2 = NewSlot();
		public Dictionary<string, List<int>> saveSlot3 = NewSlot();
		
		/// <summary>
		/// An unused slot: only the "active" flag, set to 0.
		/// </summary>
		public static Dictionary<string, List<int>> NewSlot()
		{
			return new Dictionary<string, List<int>>() { { "active", new List<int>() { 0 } } };
		}
	}
}
