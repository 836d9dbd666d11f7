/*
 * Init adds three endless tweens: a yoyo bob of moveObj to local y 1.5 over 8 s, and relative 360°
 * turns of rotateObj every 90 s and bgRotateObj every 350 s. Upgrading uses the base level swap.
 */
using DG.Tweening;
using UnityEngine;

public class JackBuildingItem1 : Building3DItemBase
{
	public Transform rotateObj;

	public Transform moveObj;

	public Transform bgRotateObj;

	public override void Init(int level)
	{
		base.Init(level);
		moveObj.DOLocalMoveY(1.5f, 8f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		rotateObj.DOLocalRotate(new Vector3(0, 360, 0), 90f, RotateMode.Fast).SetRelative(true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
		bgRotateObj.DOLocalRotate(new Vector3(0, 360, 0), 350f, RotateMode.Fast).SetRelative(true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
	}

	public override void Upgrade()
	{
		if (isUpgrading)
		{
			return;
		}
		base.Upgrade();
	}
}
