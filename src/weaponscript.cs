/*
 * Base weapon stats; the default Attack refuses every swing.
 */
using UnityEngine;

public class weaponscript : MonoBehaviour
{
	public float damage = 2;
	public float attackSpeed = 0.1f;
	public bool playHitSound = true;
	public bool depleted = false;

	public virtual bool Attack()
	{
		return false;
	}
}
