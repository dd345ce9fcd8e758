using UnityEngine;

/// <summary>
/// WeaponTarget
///     Encapsulates a target that gets hit by a weapon
/// </summary>
public class WeaponTarget
{
    #region Member Variables

    private WeaponTargetType _targetType;
    private GameObject _targetGameObject;

    #endregion

    #region Constructors

    public WeaponTarget()
    {
    }

    #endregion

    #region Properties

    public WeaponTargetType TargetType
    {
        get { return _targetType; }
        set { _targetType = value; }
    }

    public GameObject TargetGameObject
    {
        get { return _targetGameObject; }
        set { _targetGameObject = value; }
    }

    #endregion
}
