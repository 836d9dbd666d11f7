/// <summary>
/// Character detail panel.角色详细信息界面
/// </summary>
using UnityEngine;
using UnityEngine.UI;

public class CharacterDetailPanel : PanelBase {

	public static CharacterDetailPanel Instance;
	
	public GameObject goCloseBtn;
	public GameObject goLeftbtn;
	public GameObject goRightBtn;
	public GameObject goSeletedBtn;
	public GameObject goUnlockBtn;
	public GameObject goCanSelect;
	

	public GameObject maskObj;


	public Text characterNameText;
	public Text unlockCharacterTipText;

	private string characterName;
	public PropLevelItem[] propLevelItemArray;

	private int characterCount;
	/// <summary>
	/// Holds one state value per character slot, read with the 1-based selectModeIndex minus one. A
	/// value divisible by 100 marks a locked slot, and the selected slot holds the same value as
	/// selectModelId.
	/// </summary>
	private int[] characterStateArray;

	/// <summary>
	/// 1-based slot index; the left and right switches wrap it within 1 to 5.
	/// </summary>
	private int selectModeIndex;
	private int selectModelId;

	public override void InitPanel()
	{
		Instance = this;
		base.InitPanel ();
		EventTriggerListener.Get (goCloseBtn).onClick = OnClickButton;
		EventTriggerListener.Get (goLeftbtn).onClick = OnClickButton;
		EventTriggerListener.Get (goRightBtn).onClick = OnClickButton;
		EventTriggerListener.Get (goCanSelect).onClick = OnClickButton;
		InitData ();

	}
	private void InitData()
	{
		characterStateArray = PlayerData.Instance.GetCharacterState ();
		selectModelId = PlayerData.Instance.GetSelectedModel ();
		selectModeIndex = Util.GetModelIndex (selectModelId);

        characterCount = characterStateArray.Length;
		maskObj.SetActive (false);
            
		SetPropUpgradePanel();

    }
	private void SetPropUpgradePanel()
	{
        for (int a = 0; a < propLevelItemArray.Length; a++)
        {
            propLevelItemArray[a].Init(characterStateArray[selectModeIndex - 1], a);
        }
    }
	//显示角色详细信息
	private void ShowCharacterDetail()
	{
		int modelIndex;
		// The name lookup uses state plus 1 when GetModelLevel reports level 0, e.g. a state of
		// 300 is looked up as 301.
		if (Util.GetModelLevel(characterStateArray[selectModeIndex-1]) == 0)
        {
			modelIndex = characterStateArray[selectModeIndex-1] + 1;
        }
        else
        {
			modelIndex = characterStateArray[selectModeIndex-1];
        }

		characterName = ModelData.Instance.GetName(modelIndex);
		characterNameText.text = characterName;




		// Picks one of three button layouts: locked (unlock button, mask and tip), already
		// selected, or selectable.
		if (characterStateArray[selectModeIndex-1] % 100 == 0) {
			goUnlockBtn.SetActive (true);
			goSeletedBtn.SetActive (false);
			goCanSelect.SetActive (false);
			maskObj.SetActive (true);
			unlockCharacterTipText.text = ModelData.Instance.GetUnlockTip (modelIndex);
		} 
        else if (characterStateArray[selectModeIndex-1] == selectModelId)
        {
			goUnlockBtn.SetActive (false);
			goSeletedBtn.SetActive (true);
			goCanSelect.SetActive (false);
			maskObj.SetActive (false);
		}
        else
        {
			goUnlockBtn.SetActive (false);
			goSeletedBtn.SetActive (false);
			goCanSelect.SetActive (true);
			maskObj.SetActive (false);
		}

		// Redraws the prop rows for the slot now shown, so browsing changes them along with the
		// name.
		SetPropUpgradePanel();
	
    }
	public override void ShowPanel ()
	{
		//根据当前角色显示角色详细信息界面
		ShowCharacterDetail();
		MainBgController.Instance.ShowDetailPanel (selectModelId-1);
		base.ShowPanel ();
		ProppertyDisplayPanel.Instance.ShowPanel();
	
    }

    public override void HidePanel()
    {
        base.HidePanel ();
		// Resets the browsed slot to the selected character's slot, so the panel reopens on it.
		selectModeIndex = Util.GetModelIndex (selectModelId);
		CharacterShowManager.Instance.Reset ();
		UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
		ProppertyDisplayPanel.Instance.HidePanel();
	
    }

	public void OnClickButton(GameObject go)
	{
		AudioManager.Instance.PlaySound (SoundName.ButtonClick);
        // Only the close and select buttons act here; clicks on other registered buttons only play
        // the sound.
        if (go == goCloseBtn)
        {
            UIManager.Instance.HidePanel(PanelType.CharacterDetailPanel);
        }
        else if (go == goCanSelect)
        {
            goSeletedBtn.SetActive(true);
            goCanSelect.SetActive(false);
            // Selecting stores the slot's state value as the model id and saves it. The buttons
            // are swapped directly, without redrawing the panel.
            selectModelId = characterStateArray[selectModeIndex - 1];
            PlayerData.Instance.SetSelectedModel(selectModelId);
            PlayerData.Instance.SaveData();
        }
    }


	public void LeftSwitchOnClick()
	{
		if (selectModeIndex == 1) {
			selectModeIndex = 5;
		} else {
			selectModeIndex--;
		}

		ShowCharacterDetail ();
		CharacterShowManager.Instance.ShowPreCharacter(true);


	}
	public void RightSwitchOnClick()
	{
		if (selectModeIndex == 5) {
			selectModeIndex = 1;
		} 
        else {
			selectModeIndex++;
		}
		ShowCharacterDetail ();
		CharacterShowManager.Instance.ShowNextCharacter(true);

	}

    public void UnlockCharacterByBuildUnit(int buildUnitIndex)
    {
        // Adds 1 to the slot's state, e.g. 300 becomes 301, which is no longer divisible by 100,
        // so the slot shows as unlocked. buildUnitIndex is 1-based, and the new value is passed to
        // PlayerData and saved.
        characterStateArray[buildUnitIndex - 1] += 1;
        UnlockCharacter(characterStateArray[buildUnitIndex - 1]);


    }
    private void UnlockCharacter(int modelId)
    {
		PlayerData.Instance.SetCharacterState(modelId);
        PlayerData.Instance.SaveData();
    }

}
