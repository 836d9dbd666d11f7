/*
 * A serializable group of transforms that together form one level's look. ShowAll and HideAll
 * toggle every non-null part through DoForAll, where an action that returns true stops the loop
 * early. Init collects the MeshRenderers under the parts once for DoForAllMeshRenderer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BuildingUpgradeShowPart
{
	public Transform[] upgradeParts;

	private HashSet<MeshRenderer> materialSet;

	public delegate bool DoAction<T>(T item);

	/// <summary>
	/// 隐藏所有的待升级物体
	/// </summary>
	public void HideAll()
	{
		DoForAll((item) =>
		{
			item.gameObject.SetActive(false);
			return false;
		});
	}

	/// <summary>
	/// 显示所有的待升级物体
	/// </summary>
	public void ShowAll()
	{
		DoForAll((item) =>
		{
			item.gameObject.SetActive(true);
			return false;
		});
	}

	public void DoForAll(DoAction<Transform> action)
	{
		if (action == null)
		{
			return;
		}

		for (int i = 0; i < upgradeParts.Length; i++)
		{
			if (upgradeParts[i] == null)
			{
				continue;
			}
			if (action(upgradeParts[i]))
			{
				break;
			}
		}
	}

	public void Init()
	{
		// Later calls keep the first set, so parts added afterwards are not picked up.
		if (materialSet != null)
		{
			return;
		}
		materialSet = new HashSet<MeshRenderer>();
		for (int i = 0; i < upgradeParts.Length; i++)
		{
			if (upgradeParts[i] == null)
			{
				continue;
			}
			// Passing true includes inactive children, so the renderers of hidden parts are
			// collected too.
			MeshRenderer[] meshRenderers = upgradeParts[i].GetComponentsInChildren<MeshRenderer>(true);
			if (meshRenderers != null && meshRenderers.Length > 0)
			{
				for (int j = 0; j < meshRenderers.Length; j++)
				{
					materialSet.Add(meshRenderers[j]);
				}
			}
		}
	}

	public void DoForAllMeshRenderer(DoAction<MeshRenderer> action)
	{
		if (action == null)
		{
			return;
		}

		// Init must run first, because materialSet is null until then.
		foreach (var item in materialSet)
		{
			if (action(item))
			{
				break;
			}
		}
	}
}
