/*
 * Shows the end-of-run results: the score and energy counters count up from zero, and the panel
 * offers to double the energy in exchange for keys. InitData runs before the panel is shown; it
 * credits the run's energy, updates the best score and saves. The "ChangeData" tween sequence
 * animates the counters, and DoubleEnergyOnClick finishes that sequence early when the player
 * pays. A key-count label follows PlayerData.KeyChangeEvent while the panel is visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameEndingScorePanel : PanelBase
{
    public static GameEndingScorePanel Instance;

    public Text energyCountText;
    public Text scoreText;
    public Text scoreMultipleText;
    public Text costKeyCountText;
    public Text currentKeyCountText;

    /// <summary>
    /// The displayed values the tweens write to, not the run totals held in GameData.
    /// </summary>
    private int scoreCount;
    private int energyCount;
    /// <summary>
    /// Key price of doubling: EnergyCount / 60 + 1, or 0 when the run earned no energy.
    /// </summary>
    private int costKeyCount;

    private int currentKeyCount;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }


    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);

    }

    /// <summary>
    /// On payment the run's energy is credited again and GameData.EnergyCount is doubled, for
    /// example 130 becomes 260 with another 130 given to the player. The price is then recalculated
    /// as 260 / 60 + 1 = 5, and the button's parent is hidden.
    /// </summary>
    public void DoubleEnergyOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        if (SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key) >= costKeyCount)
        {
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, costKeyCount);

            SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, SingletonBase<GameData>.Instance.EnergyCount);
            SingletonBase<GameData>.Instance.EnergyCount *= 2;

            costKeyCount = SingletonBase<GameData>.Instance.EnergyCount / 60 + 1;
            costKeyCountText.text = costKeyCount.ToString();
            costKeyCountText.transform.parent.gameObject.SetActive(false);

            // Passing true makes the running count-up sequence jump to its final values before the
            // energy counter is tweened to the doubled total over 1.5 seconds.
            DOTween.Kill("ChangeData", true);
            if (!DOTween.IsTweening("ChangeData"))
            {

                DOTween.To(() => energyCount, x => energyCount = x, SingletonBase<GameData>.Instance.EnergyCount, 1.5f).OnUpdate(() =>
                {

                    energyCountText.text = "+  " + energyCount;
                });
                
            }
            SingletonBase<PlayerData>.Instance.SaveData();
        }
        else
        {
            UIManager.Instance.ShowPanel(PanelType.ShopPanel);
        }
    }

    /// <summary>
    /// KeyChangeEvent handler. It animates the shown key count to the new total over 0.5 seconds.
    /// </summary>
    private void ChangekeyCount(int num)
    {
        DOTween.To(() => currentKeyCount, x => currentKeyCount = x, num, 0.5f).OnUpdate(UpdateKeyCount);
    }

    private void UpdateKeyCount()
    {
        currentKeyCountText.text = currentKeyCount.ToString();
    }

    /// <summary>
    /// InitData runs before base.ShowPanel, so the counters are reset and the sequence has started
    /// before the panel becomes visible.
    /// </summary>
    public override void ShowPanel()
    {
        InitData();
        base.ShowPanel();
        MainBgController.Instance.ShowInGameEndingScorePanel();
        CharacterShowManager.Instance.ShowWin();
        BottomParts.Instance.ShowPanel();
        AudioManager.Instance.PlayMusic(MusicName.UIBackground);
        // The key label starts at the real count, so later tweens in ChangekeyCount run from
        // there.
        currentKeyCount = SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key);
        currentKeyCountText.text = currentKeyCount.ToString();
        SingletonBase<PlayerData>.Instance.KeyChangeEvent += ChangekeyCount;
    }

    public override void HidePanel()
    {
        base.HidePanel();
        BottomParts.Instance.HidePanel();
        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;

    }

    /// <summary>
    /// Kills any earlier sequence so that the reset to zero is not overwritten by a leftover tween.
    /// </summary>
    public void InitData()
    {
        DOTween.Kill("ChangeData");

        scoreCount = 0;
        scoreText.text = scoreCount.ToString();
        energyCount = 0;
        energyCountText.text = "+  " + scoreCount;

        scoreMultipleText.text = "X" + SingletonBase<PlayerData>.Instance.GetScoreMultiple();

        // Integer division: 130 energy gives 130 / 60 + 1 = 3 keys, and 59 gives 1.
        costKeyCount = SingletonBase<GameData>.Instance.EnergyCount == 0 ? 0: SingletonBase<GameData>.Instance.EnergyCount / 60 + 1;
        costKeyCountText.text = costKeyCount.ToString();
        costKeyCountText.transform.parent.gameObject.SetActive(true);
        ChangeData();

        // ScoreCount is rounded before it is stored as the new record.
        if (SingletonBase<GameData>.Instance.ScoreCount > SingletonBase<PlayerData>.Instance.GetScoreHistoryRecord())
        {
            SingletonBase<PlayerData>.Instance.SetScoreHistoryRecord(Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount));
        }

        // The run's energy is given here, and doubling adds the same amount again.
        SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, SingletonBase<GameData>.Instance.EnergyCount);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    private void ChangeData()
    {
        // Score counts up over 0.8 seconds after a 0.6 second delay, then energy over 0.8 seconds.
        // The "ChangeData" id lets InitData and DoubleEnergyOnClick stop the sequence.
        Sequence seq = DOTween.Sequence();
        seq.Append(DOTween.To(() => scoreCount, x => scoreCount = x,Mathf.RoundToInt(SingletonBase<GameData>.Instance.ScoreCount), 0.8f).OnUpdate(()=> 
        {
            scoreText.text = scoreCount.ToString();
        }).SetDelay(0.6f));
        seq.Append( DOTween.To(() => energyCount, x => energyCount = x, SingletonBase<GameData>.Instance.EnergyCount, 0.8f).OnUpdate(()=> 
        {
            energyCountText.text = "+  " + energyCount;
        }));

        seq.SetId("ChangeData");

        seq.Play();

    }
}
