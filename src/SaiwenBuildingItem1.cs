/*
 * Init adds two endless yoyo tweens: moveObj bobs to local y 0.5 over 8 s, and rotateObj tilts
 * -10° about x and back over 10 s. Upgrades use the base behavior.
 */
using DG.Tweening;
using UnityEngine;

public class SaiwenBuildingItem1 : Building3DItemBase
{
	public Transform moveObj;

	public Transform rotateObj;


	public override void Init(int level)
	{
		base.Init(level);
		moveObj.DOLocalMoveY(0.5f, 8f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		rotateObj.DOLocalRotate(new Vector3(-10, 0, 0), 10f, RotateMode.Fast).SetRelative(true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}

	public override void Upgrade()
	{
		base.Upgrade();
	}

	public override void AfterUpgrade()
	{
		base.AfterUpgrade();
	}
}
