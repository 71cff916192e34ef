/// <summary>
/// Gun of a tower, in the order of the gun numbers in a level file and of the tower's gun children.
/// </summary>
public enum GunType
{
    MACHINE,
    CANON,
    FLAME,
    ROCKET,
    LASER,
    TESLA,
    PLASMA
}
