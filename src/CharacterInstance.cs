/*
 * Plain data holder that pairs a model's id and names with its spawned transform and its
 * AnimatorManager.
 */
using UnityEngine;

public class CharacterInstance
{
	public int modelId;
	public string modelName;
	public string prefabName;
	public Transform modelTran;
	public AnimatorManager animManager;
}
