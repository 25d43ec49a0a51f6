/*
 * Builds a GamePuzzles from one JSON string in two passes: JsonUtility fills the plain fields,
 * then MiniJSON copies each puzzleWords entry, turning every value into a string.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class GamePuzzles
{
	public Dictionary<string, string> puzzleWords = new Dictionary<string, string>();
	public static GamePuzzles CreateFromJSON(string jsonString)
	{
		GamePuzzles puzzles = JsonUtility.FromJson<GamePuzzles>(jsonString);
		// JsonUtility skips Dictionary fields, so the words are read through MiniJSON.
		Dictionary<string, object> json = Json.Deserialize(jsonString) as Dictionary<string, object>;
		// If the root is not an object or has no puzzleWords key, the dictionary stays empty.
		if (json != null && json.ContainsKey("puzzleWords"))
			foreach (KeyValuePair<string, object> word in (Dictionary<string, object>)json["puzzleWords"])
				puzzles.puzzleWords[word.Key] = System.Convert.ToString(word.Value);
		return puzzles;
	}
}
