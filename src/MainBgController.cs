/*
 * Controls the shared background behind the menus and the run: sky sprite and position, per-scene
 * city backdrops, the character backdrop fade, and the menu panel. Menu transitions tag their
 * fade-ins with DOTween ids, so ShowInMainPanel and Reset can kill them before changing the colour
 * themselves. StartRun switches to in-game mode and hides the panel once the player has moved far
 * enough.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class MainBgController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake.
    /// </summary>
    public static MainBgController Instance;
    public Transform panelTran;
    public Image characterBg;
    public Image skyBg;
    public Vector3[] skyPosArr;
    public GameObject cityBg;
    public GameObject[] cityBgArr;

    PathologicalGames.SpawnPool modelPool;


    private int sceneIndex = 0;


    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
    }

    public void StartRun()
    {
        StartCoroutine("IEHidePanel");
        cityBg.SetActive(true);
        // The selected scene is 1-based, hence the - 1 for SetSkyBg's 0-based index.
        SetSkyBg(SingletonBase<PlayerData>.Instance.GetSelectScene() - 1, true);
    }

    /// <summary>
    /// Checks the player's z every 2 seconds and hides the panel once it reaches 30, so hiding can
    /// lag by up to 2s.
    /// </summary>
    IEnumerator IEHidePanel()
    {
        while(PlayerController.Instance.transform.position.z < 30f)
        {
            yield return new WaitForSeconds(2f);
        }
        panelTran.gameObject.SetActive(false);
    }

    /// <summary>
    /// index is 0-based while sky sprites are numbered from 1: index 1 loads "sky2", moves the sky
    /// to skyPosArr[1] when game is set, and leaves only cityBgArr[1] active.
    /// </summary>
    public void SetSkyBg(int index, bool game = false)
    {
        sceneIndex = index;
        skyBg.sprite = SpriteManager.Instance.GetSpriteByName("sky" + (index + 1));
        if (game)
        {
            skyBg.transform.localPosition = skyPosArr[sceneIndex];
        }
        for (int i = 0; i < cityBgArr.Length; i++)
        {
            cityBgArr[i].SetActive(i == sceneIndex);
        }
    }

    /// <summary>
    /// The character backdrop starts transparent and fades in over 0.5s after a 0.5s delay; the id
    /// lets ShowInMainPanel or Reset cancel it.
    /// </summary>
    public void ShowDetailPanel(int id)
    {
        characterBg.color = new Color(1f, 1f, 1f, 0);
        DOTween.To(() => characterBg.color, r => characterBg.color = r, new Color(1f, 1f, 1f, 1f), 0.5f).SetDelay(0.5f).SetId("ShowDetailPanel");
        CharacterShowManager.Instance.ShowCharMagByType(CharacterShowManager.ShowType.DetailPanel);

        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.DetailShow);
        panelTran.gameObject.SetActive(false);
    }

    public void ShowInMainPanel()
    {
        // The tagged fade-ins are killed first so they cannot override the 0.1s fade-out below.
        if(DOTween.IsTweening("ShowDetailPanel"))
        {
            DOTween.Kill("ShowDetailPanel");
        }
        if(DOTween.IsTweening("ShowInGameEndingScorePanel"))
        {
            DOTween.Kill("ShowInGameEndingScorePanel");
        }
      DOTween.To(() => characterBg.color, r => characterBg.color = r, new Color(1f, 1f, 1f, 0f), 0.1f);
        CharacterShowManager.Instance.ShowCharMagByType(CharacterShowManager.ShowType.MainPanel);
        panelTran.gameObject.SetActive(true);
        skyBg.transform.localPosition = Vector3.zero;
        cityBg.SetActive(false);
    }

    public void ShowInGameEndingScorePanel()
    {
        // Uses the 1-based scene directly, which matches the "sky" + (index + 1) naming in
        // SetSkyBg.
        skyBg.sprite = SpriteManager.Instance.GetSpriteByName("sky" + SingletonBase<PlayerData>.Instance.GetSelectScene());
        cityBg.SetActive(false);
        panelTran.gameObject.SetActive(false);
        characterBg.color = new Color(1f, 1f, 1f, 0);
        DOTween.To(() => characterBg.color, r => characterBg.color = r, new Color(1f, 1f, 1f, 1f), 0.5f).SetDelay(0.3f).SetId("ShowInGameEndingScorePanel");
        CharacterShowManager.Instance.ShowCharMagByType(CharacterShowManager.ShowType.GameEndPanel);
    }

    /// <summary>
    /// Cancels pending fade-ins and hides the character backdrop at once, without the 0.1s fade of
    /// ShowInMainPanel.
    /// </summary>
    public void Reset()
    {
        if (DOTween.IsTweening("ShowDetailPanel"))
        {
            DOTween.Kill("ShowDetailPanel");
        }
        if (DOTween.IsTweening("ShowInGameEndingScorePanel"))
        {
            DOTween.Kill("ShowInGameEndingScorePanel");
        }
        characterBg.color = new Color(1f, 1f, 1f, 0f);
    }

}
