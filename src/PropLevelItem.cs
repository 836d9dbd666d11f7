/*
 * Drives one prop-upgrade row of the character panel: a bar of up to 15 level pips, the player's
 * prop count and the next upgrade cost. Init is called per character and prop index; it caches the
 * pips on its first call, then reads the max level and prop type, subscribes to the matching
 * prop-count event and redraws through UpdateData. OnDisable unsubscribes, and OnClick spends
 * props and raises the level when enough are held.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropLevelItem : MonoBehaviour {
	public Text Desc;
	public RectTransform upgradeBg;
	public Text currentPropCountText;
	public Text upgradePropCostText;
	public GameObject upgradeBtnObj;
	public GameObject maxLevelObj;
	public GameObject hintObj;
	public RectTransform progressBgParent;
	public RectTransform progressParent;
	/// <summary>
	/// Filled from the first 15 children of progressParent on the first Init.
	/// </summary>
	Image[] progressArray = new Image[15];
	int maxLevel;
    int currentLevel;

	int currentPropCount;
	int upgradePropCost;

	int selectModelId;
	int propIndex;

	Animator upgradeBtnAnim;

	bool isInit;
	PropType upgradeACostType;

	Image maxlevelImage;
	Image normalLevelImage;

	bool isAddDelegate;
	public void Init(int modelId,int index){
		if (!isInit) {
			isInit = true;
			for (int a = 0; a < 15; a++) {
				progressArray [a] = progressParent.GetChild (a).GetComponent<Image> ();
			}
			upgradeBtnAnim = upgradeBtnObj.GetComponent<Animator> ();
			// Pip 14 supplies the max-level sprite and pip 0 the normal sprite. Init copies the
			// max-level sprite onto pip maxLevel-1, and UpdateData resets the pips below it.
			maxlevelImage = progressArray [14].GetComponent<Image> ();
			normalLevelImage = progressArray [0].GetComponent<Image> ();
			// Set only on the first Init, so the description stays tied to the first index given.
			Desc.text = PropUpgradeData.Instance.GetDesc (index+1);
		}
        if (Util.GetUnitLevel(modelId) == 0)
        {
            modelId += 1;
        }
		selectModelId = modelId;
		propIndex = index;
		maxLevel = ModelData.Instance.GetPropMaxLevel(selectModelId, propIndex);
		// Background width grows by 18 per level beyond 5: maxLevel 5 gives 133 and maxLevel 10
		// gives 223.
		upgradeBg.sizeDelta =  new Vector2(133f + 18f * (maxLevel-5), 60f);
		progressArray [maxLevel - 1].sprite = maxlevelImage.sprite;
		upgradeACostType = PropTypeData.Instance.GetPropType(PropUpgradeData.Instance.GetPropTypeId(propIndex + 1));
		currentPropCount = PlayerData.Instance.GetPropNum(upgradeACostType);
		currentPropCountText.text = currentPropCount.ToString() + "个";



		AddDelegate ();
		UpdateData();



	}
	void OnDisable(){
		DeleteDelegate ();
	}

	void AddDelegate()
    {
		// The flag stops a second subscription on repeated Init calls; DeleteDelegate clears it,
		// so the next Init subscribes again. Indices outside 0 to 3 subscribe to nothing.
		if (isAddDelegate) {
			return;
		}
		isAddDelegate = true;
		switch(propIndex){
		case 0:
			PlayerData.Instance.MagnetChangeEvent += CurrentPropCountChange;
			break;
		case 1:
			PlayerData.Instance.ShieldChangeEvent += CurrentPropCountChange;
			break;
		case 2:
			PlayerData.Instance.CloakChangeEvent += CurrentPropCountChange;
			break;
		case 3:
			PlayerData.Instance.DoubleEnergyChangeEvent += CurrentPropCountChange;
			break;
		}
	}

	void DeleteDelegate()
    {
		isAddDelegate = false;
		switch(propIndex){
		case 0:
			PlayerData.Instance.MagnetChangeEvent -= CurrentPropCountChange;
			break;
		case 1:
			PlayerData.Instance.ShieldChangeEvent -= CurrentPropCountChange;
			break;
		case 2:
			PlayerData.Instance.CloakChangeEvent -= CurrentPropCountChange;
			break;
		case 3:
			PlayerData.Instance.DoubleEnergyChangeEvent -= CurrentPropCountChange;
			break;
		}
	}
	void CurrentPropCountChange(int num){
		currentPropCount = num;
		currentPropCountText.text = currentPropCount.ToString() + "个";
	}
	void UpdateData(){
		currentLevel = PlayerData.Instance.GetCharacterPopLevel (selectModelId, propIndex);
		for (int a = 0; a < 15; a++) {
			// Shows the first currentLevel pips, e.g. currentLevel 3 shows pips 0 to 2.
			if (a < currentLevel) {
				progressArray [a].gameObject.SetActive (true);
			} else {
				progressArray [a].gameObject.SetActive (false);
			}
			if (a < maxLevel-1) {
				progressArray [a].sprite = normalLevelImage.sprite;
			}
		}
		if (currentLevel >= maxLevel) {
			upgradeBtnObj.SetActive (false);
			hintObj.SetActive (false);
			maxLevelObj.SetActive (true);
		}
        else
        {
			upgradeBtnObj.SetActive (true);
			hintObj.SetActive (true);
			maxLevelObj.SetActive (false);
			// Cost grows linearly with level, e.g. a base of 10 and an addition of 5 at level 3
			// gives 25.
			upgradePropCost = PropUpgradeData.Instance.GetUpgradeCostBaseValue(propIndex + 1) + PropUpgradeData.Instance.GetUpgradeCostAdditionValue(propIndex + 1) * currentLevel;
			upgradePropCostText.text = upgradePropCost.ToString();
		}
	}

	public void OnClick(){
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
		// currentPropCount is kept current by the prop-count event. On a shortfall, the missing
		// amount (cost minus count) is passed to PropNotEnoughPanel.
		if (currentPropCount >= upgradePropCost) {
			PlayerData.Instance.ReducePropNum(upgradeACostType,upgradePropCost);
			PlayerData.Instance.SetCharacterPopLevel (selectModelId,propIndex,currentLevel+1);
			PlayerData.Instance.SaveData();
			CharacterShowManager.Instance.ShowCurRolePropUpgrade ();
			UpdateData ();
		} else {
			Debug.Log("currentPropCount is less");
			PropNotEnoughPanel.Instance.InitData(upgradePropCost-currentPropCount,upgradeACostType,null);
			UIManager.Instance.ShowPanel (PanelType.PropNotEnoughPanel);
		}
	}
}
