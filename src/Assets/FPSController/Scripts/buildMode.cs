/// <summary>
/// Three build modes; None comes first, so it is the default value.
/// </summary>
public enum buildMode
{
    None,
    Normal,
    OnlyFloorCraft
}
