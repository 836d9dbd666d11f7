/*
 * Runs the startup loading bar and hands off to the main menu once the UI panels finish loading.
 * Init resets the state and starts LoadScene, which advances the bar once per frame and begins the
 * asset load halfway through.
 */
using UnityEngine;
using System.Collections;

public class LoadingPage : MonoBehaviour
{
    public ProgressBar progressBar;
    float curProgressValue = 0; //当前进度条的值

    private bool startLoadUI = false;

    public void Init()
    {
        startLoadUI = false;
        curProgressValue = 0;
        progressBar.Init();
        progressBar.SetProgress(0f);
        StartCoroutine("LoadScene");
        
    }

    /// <summary>
    /// Adds 5 per call up to 50 (10 calls), then 1 per call; the first call at 50 or above starts
    /// LoadAssets once, so 0 to 100 takes 60 calls. The bar receives value / 100.
    /// </summary>
    void SetProgress()
    {
        if(curProgressValue < 50)
        {
            curProgressValue += 5;

        }
        else
        {
            if(startLoadUI == false)
            {
                startLoadUI = true;
                LoadAssets();
            }
            curProgressValue++;
        }
        float value = curProgressValue / 100f;
        progressBar.SetProgress(value);
    }

    private void LoadAssets()
    {
        UIManager.Instance.LoadPanel();
        AudioManager.Instance.JustInit();
    }
    

    private IEnumerator LoadScene()
    {
        while(curProgressValue < 100)
        {
            SetProgress();
            yield return new WaitForEndOfFrame();
        }

        // A full bar does not end loading; control waits here until UIManager reports the panels
        // loaded.
        while(UIManager.Instance.isLoadComplete == false)
        {
            yield return null;
        }

        LoadSceneComplete();
    }

    /// <summary>
    /// Shows the main panel and starts the music before this page destroys itself, then frees
    /// assets nothing references any more.
    /// </summary>
    private void LoadSceneComplete()
    {
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        //音乐
        AudioManager.Instance.PlayMusic(MusicName.UIBackground);

        //UI
        Destroy(gameObject);

        Resources.UnloadUnusedAssets();
    }

}
