/// <summary>
/// WeaponHitEventArgs
///     Encapsulates the data being sent when a weapon hits something
/// </summary>
public class WeaponHitEventArgs
{
    #region Member Variables

    private InventoryItemType _weapon;
    private WeaponTarget _target;

    #endregion

    #region Constructors

    public WeaponHitEventArgs()
    {
    }

    #endregion

    #region Properties

    public InventoryItemType Weapon
    {
        get { return _weapon; }
        set { _weapon = value; }
    }

    public WeaponTarget Target
    {
        get { return _target; }
        set { _target = value; }
    }

    #endregion
}


/// <summary>
/// WeaponUseEventArgs
///     Encapsulates the data being sent when a Weapon should be used
/// </summary>
public class WeaponUseEventArgs
{
    private InventoryItemType _weapon;

    public WeaponUseEventArgs()
    {
    }

    public InventoryItemType Weapon
    {
        get { return _weapon; }
        set { _weapon = value; }
    }
}
