using UnityEngine;

/// <summary>
/// What a weapon's shot hit, sent with OnHit to the object it hit.
/// </summary>
public class HitInfo
{
	public RaycastHit hit;
	public WeaponBehaviour weapon;
}
