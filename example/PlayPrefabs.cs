// The prefabs of play: the map, the level panel and the board.
public static partial class Scenes
{
    static void BuildPlayPrefabs()
    {
    }
}
