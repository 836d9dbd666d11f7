/*
 * Places the item at a fixed local height for each level and shows lightPS once it is in place.
 * Init snaps to the height. Upgrade tweens to the new height over 2 s after a 3 s delay and hides
 * the light until the move finishes. SkipUpgradeEffect finishes that tween at once.
 */
using DG.Tweening;
using UnityEngine;

public class JackBuildingItem3 : Building3DItemBase
{
	public ParticleSystem lightPS;

	public override void Init(int level)
	{
		base.Init(level);
		ChangePosByLevel(level, false);
	}

	public override void Upgrade()
	{
		base.Upgrade();
		ChangePosByLevel(curLevel, true);
	}

	public override void SkipUpgradeEffect()
	{
		base.SkipUpgradeEffect();
		// Completing the tween before killing it puts the item at its target and runs OnComplete,
		// which shows the light again.
		transform.DOKill(true);
	}

	private void ChangePosByLevel(int level, bool anim)
	{
		Vector3 pos = Vector3.zero;
		// Levels 4 and 5 share y 0.4; any other level, 0 included, leaves pos at the origin.
		switch (level)
		{
			case 1:
				lightPS.transform.localPosition = new Vector3(0, 1.5f, 0);
				pos = new Vector3(2.65f, -1, 0);
				transform.localPosition = pos;
				break;
			case 2:
				lightPS.transform.localPosition = new Vector3(0, 1.5f, 0);
				pos = new Vector3(2.65f, -0.52f, 0);
				break;
			case 3:
				lightPS.transform.localPosition = new Vector3(0, 1.5f, 0);
				pos = new Vector3(2.65f, -0.18f, 0);
				break;
			case 4:
				lightPS.transform.localPosition = new Vector3(0, 1.5f, 0);
				pos = new Vector3(2.65f, 0.4f, 0);
				break;
			case 5:
				lightPS.transform.localPosition = new Vector3(0, 1.5f, 0);
				pos = new Vector3(2.65f, 0.4f, 0);
				break;
			default:
				break;
		}
		
		if (anim)
		{
			lightPS.gameObject.SetActive(false);
			transform.DOLocalMove(pos, 2f).SetDelay(3f).OnComplete(() =>
			{
				lightPS.gameObject.SetActive(true);
			});
		}
		else
		{
			transform.localPosition = pos;
			// At level 0 or below the light is hidden.
			if (level <= 0)
			{
				lightPS.gameObject.SetActive(false);
			}
			else
			{
				lightPS.gameObject.SetActive(true);
			}
		}        
	}
}
