/// <summary>
/// Power items: healing and shield on own towers, the others are the heroes' attacks.
/// </summary>
public enum TypeItem
{
    NONE,
    HEALING,
    SHIELD,
    ICE,
    POISON,
    RAINOFFIRE,
    TORNADO,
    THUNDERSTORM
}
