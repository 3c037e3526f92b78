using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The waves of every level and of the endless mode. A spawn list is [rows, 2]: row[0] is the
/// seconds to wait before the row (GameManager.SpawnEnemies clamps it to 2..12), row[1] the enemy
/// type to send (an objectTypes id), or -1 for a wave banner, or -2 for the final-wave banner.
/// Each wave is a banner followed by its enemies; later levels have more and longer waves and
/// bring in the tougher lumberjacks one by one.
/// </summary>
public static class LevelData
{
	// Enemy types in the order the levels bring them in, with the first level each is sent on.
	static readonly int[] enemyTypes = new int[] { 0, 7, 34, 10, 9, 35, 8, 37, 42, 12, 38, 13, 43, 45, 27 };
	static readonly int[] enemyFirstLevel = new int[] { 1, 2, 4, 6, 8, 10, 13, 17, 21, 25, 29, 34, 40, 46, 52 };
	
	// The types GameManager.PrepareLevel pools for the endless mode, easiest first.
	static readonly int[] endlessTypes = new int[] { 0, 7, 34, 35, 10, 9, 8, 37, 38, 42, 12, 13, 43, 45, 27 };
	
	// The tutorial level: a few plain lumberjacks in two waves.
	static readonly int[,] tutorialList = new int[,] {
		{ 4, -1 }, { 3, 0 }, { 5, 0 }, { 5, 0 },
		{ 8, -2 }, { 3, 0 }, { 4, 0 }
	};
	
	internal static int[,] GetSpawnList(int level)
	{
		if(level == 1)
		{
			return tutorialList;
		}
		
		List<int> types = new List<int>();
		for(int i = 0; i < enemyTypes.Length; i++)
		{
			if(enemyFirstLevel[i] <= level)
			{
				types.Add(enemyTypes[i]);
			}
		}
		
		int waves = 2 + level / 12;
		int perWave = 3 + level / 10;
		int wait = level < 30 ? 4 : 3;
		
		return BuildList(types, waves, perWave, wait, true);
	}
	
	/// <summary>
	/// n is 0 for the opening list of the endless mode and 1..12 for the lists picked after it;
	/// the higher n, the more and the tougher the lumberjacks.
	/// </summary>
	internal static int[,] GetEndlessSpawnList(int n)
	{
		List<int> types = new List<int>();
		for(int i = 0; i < endlessTypes.Length && i < 4 + n; i++)
		{
			types.Add(endlessTypes[i]);
		}
		
		return BuildList(types, 1, 6 + n / 2, 4, false);
	}
	
	/// <summary>
	/// The lists of the first minutes of the endless mode (n 1..6): plain and helmeted
	/// lumberjacks, the rifleman and the medic.
	/// </summary>
	internal static int[,] GetEndlessSpawnListStart(int n)
	{
		List<int> types = new List<int>();
		for(int i = 0; i < 6; i++)
		{
			types.Add(endlessTypes[i]);
		}
		
		return BuildList(types, 1, 5 + n / 2, 4, false);
	}
	
	/// <summary>
	/// The big truck's health on a level (EnemyController's sleeping base mode).
	/// </summary>
	internal static int GetBaseHP(int level)
	{
		return 150 + level * 15;
	}
	
	/// <summary>
	/// waves banners, each followed by perWave enemies sent wait seconds apart, taking the types in
	/// turn. The last banner is the final-wave one when finalBanner is set.
	/// </summary>
	static int[,] BuildList(List<int> types, int waves, int perWave, int wait, bool finalBanner)
	{
		int[,] list = new int[waves * (perWave + 1), 2];
		int row = 0;
		int sent = 0;
		
		for(int w = 0; w < waves; w++)
		{
			list[row, 0] = w == 0 ? wait : wait * 2;
			list[row, 1] = (finalBanner && w == waves - 1) ? -2 : -1;
			row++;
			
			for(int i = 0; i < perWave; i++)
			{
				list[row, 0] = wait;
				list[row, 1] = types[(sent + w) % types.Count];
				row++;
				sent++;
			}
		}
		
		return list;
	}
}
