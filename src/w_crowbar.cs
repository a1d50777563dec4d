/*
 * Crowbar swing: rotates to 100° on X, then eases back, refusing new swings until the forward half
 * finishes.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class w_crowbar : weaponscript
{
	private bool attacking;

	public override bool Attack()
	{
		if (!attacking)
		{
			attacking = true;

			transform.DOLocalRotate(new Vector3(100f, 0f, 0f), attackSpeed).SetEase(Ease.InSine).OnComplete(AttackComplete);
				
			return true;
		}

		return false;
	}

	private void AttackComplete()
	{
		attacking = false;

		transform.DOLocalRotate(Vector3.zero, attackSpeed).SetEase(Ease.OutSine);
	}
}
