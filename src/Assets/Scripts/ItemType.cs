/// <summary>
/// Item kinds, used as dictionary keys and saved as integers by BuildSaver, so inserting before
/// existing entries changes the meaning of saved data.
/// </summary>
public enum ItemType
{
    Fists,
    Axe,
    Bow,
    FishingPole,
    Wood,
    Stone,
    Meat,
    FriedMeat,
    Fish,
    Bottle,
    HealthPack,
    AntiRad,
    Toy,
    Jacket,
    SmallBag,
    BigBag,
    Campfire,
    Wall,
    Boat
}

public enum ItemUsingType
{
    Loot,
    Eat,
    Wear,
    Equip,
    Build
}

public enum ItemClass
{
}
