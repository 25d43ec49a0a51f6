using System.Collections.Generic;
using UnityEngine;

public class GamePuzzles
{
	public Dictionary<string, string> puzzleWords = new Dictionary<string, string>();
	public static GamePuzzles CreateFromJSON(string jsonString)
	{
		return JsonUtility.FromJson<GamePuzzles>(jsonString);
	}
}
