/// <summary>
/// Game states; InGame comes first, so it is the default value.
/// </summary>
public enum GameState
{
    InGame,
    Pause,
    Play
}
