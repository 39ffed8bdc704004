/*
 * Drives the end-of-mission results screen and the in-game menu buttons. GameStatusUI is a
 * coroutine that reads the kill, reward and XP totals from InGameController and adjusts them for
 * bonus or failed missions. It credits coins and XP to the store manager at once, then reveals
 * each panel in turn with a scale tween, a sound and a counting number, and finally freezes time.
 * Replay, Home and GoToHome restore Time.timeScale before loading a scene, either directly or
 * through LoadingLevel when a loading panel is assigned. The rewarded-video buttons hand off to
 * the shared IntegrationManager, whose completion handling later calls ShowRewardSecuessPopUp back
 * on this component.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BaseUI : MonoBehaviour
{
    public GameObject LoadingPanel;

    public Slider LoadingBar;

    /// <summary>
    /// Found in Awake; several methods look it up again if it is null when they run.
    /// </summary>
    private InGameUIController ref_InGameUIController;

    public GameObject Go_MainPrefab;

    public GameObject GO_Title;

    public GameObject GO_TotalKill;

    public GameObject GO_TotalXP;

    public GameObject Go_TotalReward;

    public GameObject Go_WatchVideo;

    public GameObject Go_LowerButtons;

    public Text TotalKillText;

    public Text TotalRewardText;

    public Text TotalXpText;

    public GameObject ShowRewardPopUp;

    public GameObject ShowVideoFailedPopUp;

    public Slider SensitivityBar;

    /// <summary>
    /// Running value shared by the three count-up loops in GameStatusUI; it is reset to 0 before
    /// each one.
    /// </summary>
    private float tempNum;

    /// <summary>
    /// These defaults are overwritten by GameStatusUI before anything is displayed.
    /// </summary>
    private float totalKill = 8f;

    private float totalReward = 50f;

    private float totalXp = 25f;

    private void Awake()
    {
        this.ref_InGameUIController = UnityEngine.Object.FindObjectOfType<InGameUIController>();
    }

    private void Start()
    {
        if (this.SensitivityBar != null)
        {
            // With no saved value yet, the slider starts at the live mouse-look's sensitivity.
            this.SensitivityBar.value = PlayerPrefs.GetFloat("Sensitivity", this.ref_InGameUIController.ref_SmoothMouseLook.sensitivity);
        }
    }

    /// <summary>
    /// Stores the slider value under the same "Sensitivity" key that Start reads, and applies it to
    /// the live mouse-look at once, so the setting carries over to later sessions.
    /// </summary>
    public void CHANGESensitivity()
    {
        PlayerPrefs.SetFloat("Sensitivity", this.SensitivityBar.value);
        this.ref_InGameUIController.ref_SmoothMouseLook.sensitivity = this.SensitivityBar.value;
    }

    private void PlayHitSound()
    {
        if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.PlayHitSound();
        }
    }

    private void PlaytypeSound()
    {
        if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.PlaytypeSound();
        }
    }

    /// <summary>
    /// MissionStatus selects the payout rule: "Failed" cuts reward and XP to 20%, and any other
    /// value keeps them; a "Bonus Mission" ignores it.
    /// </summary>
    public IEnumerator GameStatusUI(string MissionStatus = "Complete")
    {
        if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.StopMusic();
        }
        this.TotalKillText.text = string.Empty;
        this.TotalXpText.text = string.Empty;
        this.TotalRewardText.text = string.Empty;
        this.totalKill = InGameController.Instance.TotalEnemiesKilled;
        this.totalReward = InGameController.Instance.Reward;
        this.totalXp = InGameController.Instance.Xp;
        // Bonus missions add 10 per kill to both totals, e.g. 8 kills with 50 reward and 25 XP
        // give 130 reward and 105 XP. This branch is checked first, so a failed bonus mission is
        // never cut to 20%.
        if (InGameController.Instance.SelectedMission.Equals("Bonus Mission"))
        {
            int killBonus = (int)this.totalKill * 10;
            this.totalXp = this.totalXp + killBonus;
            this.totalReward = this.totalReward + killBonus;
            this.GO_Title.GetComponentInChildren<Text>().text = "GAME OVER";
        }
        else if (MissionStatus.Equals("Failed"))
        {
            // Failed missions pay 20% of each total, e.g. a 57 reward becomes 11.4, which the int
            // cast below credits as 11.
            this.totalReward = 0.2f * this.totalReward;
            this.totalXp = 0.2f * this.totalXp;
        }
        // Every panel is hidden first so each one can pop in on its own below.
        this.Go_MainPrefab.SetActive(false);
        this.GO_Title.SetActive(false);
        this.GO_TotalKill.SetActive(false);
        this.GO_TotalXP.SetActive(false);
        this.Go_TotalReward.SetActive(false);
        this.Go_WatchVideo.SetActive(false);
        this.Go_LowerButtons.SetActive(false);
        // Coins and XP are credited before the animation starts, so leaving the screen early still
        // keeps the payout; the int casts drop any fraction.
        if (Singleton<GameController>.Instance.ref_StoreManager)
        {
            Singleton<GameController>.Instance.ref_StoreManager.addCoins((int)this.totalReward);
            Singleton<GameController>.Instance.ref_StoreManager.AddXP((int)this.totalXp);
        }
        yield return new WaitForSeconds(0.5f);
        this.Go_MainPrefab.SetActive(true);
        LeanTween.move(this.Go_MainPrefab.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.5f);
        this.PlayHitSound();
        // Each reveal starts at double size and tweens down to normal size with an overshooting
        // ease.
        this.GO_Title.transform.localScale = Vector3.one * 2f;
        this.GO_Title.SetActive(true);
        LeanTween.scale(this.GO_Title, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.5f);
        this.PlayHitSound();
        this.GO_TotalKill.transform.localScale = Vector3.one * 2f;
        this.GO_TotalKill.SetActive(true);
        LeanTween.scale(this.GO_TotalKill, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        this.PlayHitSound();
        yield return new WaitForSeconds(0.5f);
        this.tempNum = 0f;
        // The step equals the total, so the kill count jumps to its final value in a single frame,
        // e.g. 8 kills shows 8 at once.
        float step = 1f * this.totalKill;
        while (this.tempNum < this.totalKill)
        {
            this.tempNum = this.tempNum + step;
            this.TotalKillText.text = Mathf.Round(this.tempNum).ToString();
            this.PlaytypeSound();
            yield return null;
        }
        this.TotalKillText.text = this.totalKill.ToString();
        this.GO_TotalXP.transform.localScale = Vector3.one * 2f;
        this.GO_TotalXP.SetActive(true);
        LeanTween.scale(this.GO_TotalXP, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        this.PlayHitSound();
        yield return new WaitForSeconds(0.5f);
        this.tempNum = 0f;
        // Steps of 2% make the count take about 50 frames whatever the total, e.g. 25 XP climbs by
        // 0.5 per frame; a total of 0 skips the loop entirely.
        step = 0.02f * this.totalXp;
        while (this.tempNum < this.totalXp)
        {
            this.tempNum = this.tempNum + step;
            this.TotalXpText.text = Mathf.Round(this.tempNum).ToString();
            this.PlaytypeSound();
            yield return null;
        }
        // Float steps can overshoot, and the shown value is rounded, so the exact total is written
        // after the loop.
        this.TotalXpText.text = this.totalXp.ToString();
        this.Go_TotalReward.transform.localScale = Vector3.one * 2f;
        this.Go_TotalReward.SetActive(true);
        LeanTween.scale(this.Go_TotalReward, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        this.PlayHitSound();
        yield return new WaitForSeconds(0.5f);
        this.tempNum = 0f;
        step = 0.02f * this.totalReward;
        while (this.tempNum < this.totalReward)
        {
            this.tempNum = this.tempNum + step;
            this.TotalRewardText.text = Mathf.Round(this.tempNum).ToString();
            this.PlaytypeSound();
            yield return null;
        }
        this.TotalRewardText.text = this.totalReward.ToString();
        this.tempNum = 0f;
        yield return new WaitForSeconds(0.5f);
        this.Go_WatchVideo.transform.localScale = Vector3.one * 2f;
        this.Go_WatchVideo.SetActive(true);
        LeanTween.scale(this.Go_WatchVideo, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        this.PlayHitSound();
        yield return new WaitForSeconds(0.5f);
        this.Go_LowerButtons.transform.localScale = Vector3.one * 2f;
        this.Go_LowerButtons.SetActive(true);
        LeanTween.scale(this.Go_LowerButtons, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        this.PlayHitSound();
        yield return new WaitForSeconds(0.5f);
        // Once all panels are shown, an interstitial, Unity or custom ad is tried.
        if (Singleton<GameController>.Instance.integration != null)
        {
            Singleton<GameController>.Instance.integration.ShowAdmob_Unity_RandomCustomAd();
        }
        yield return new WaitForSeconds(2f);
        // Freezes gameplay under the results screen; every scene-changing button here sets the
        // time scale back to 1.
        Time.timeScale = 0f;
        yield break;
    }

    /// <summary>
    /// Shows an AdMob interstitial, then reloads the gameplay scene "CCC".
    /// </summary>
    public void Replay()
    {
        if (Singleton<GameController>.Instance.integration != null)
        {
            Singleton<GameController>.Instance.integration.ShowAdmobAd();
        }
        // This must come before LoadingLevel starts, because its WaitForSeconds runs on scaled
        // time and would never finish while the time scale is 0.
        Time.timeScale = 1f;
        if (this.LoadingPanel != null)
        {
            base.StartCoroutine(this.LoadingLevel("CCC"));
        }
        else
        {
            SceneManager.LoadScene("CCC");
        }
    }

    /// <summary>
    /// Plays a rewarded video tagged "GrenadeOnGameOver". Unity Ads is tried first, then AdMob if
    /// its video is ready; otherwise the failure pop-up is shown and the miss is logged. The grant
    /// itself happens later, in IntegrationManager's completion handling.
    /// </summary>
    public void ShowRewardVideos()
    {
        if (Singleton<GameController>.Instance.integration.isUnityRewardedVideoLoaded())
        {
            Singleton<GameController>.Instance.integration.ShowUnityRewardedVideo("GrenadeOnGameOver");
        }
        else if (!Singleton<GameController>.Instance.integration.IsRewardedVideoAdReady)
        {
            if (this.ShowVideoFailedPopUp != null)
            {
                this.ShowVideoFailedPopUp.SetActive(true);
            }
            Singleton<GameController>.Instance.integration.LogEvent("WatchVideoFailed", "GrenadeOnGameOver", "WatchVideoInGame");
        }
        else
        {
            Singleton<GameController>.Instance.integration.ShowAdmobRewardedVideo("GrenadeOnGameOver");
        }
    }

    /// <summary>
    /// Same flow as ShowRewardVideos; only the analytics label logged on failure differs.
    /// </summary>
    public void ShowRewardVideosGrenade()
    {
        if (Singleton<GameController>.Instance.integration.isUnityRewardedVideoLoaded())
        {
            Singleton<GameController>.Instance.integration.ShowUnityRewardedVideo("GrenadeOnGameOver");
        }
        else if (!Singleton<GameController>.Instance.integration.IsRewardedVideoAdReady)
        {
            if (this.ShowVideoFailedPopUp != null)
            {
                this.ShowVideoFailedPopUp.SetActive(true);
            }
            Singleton<GameController>.Instance.integration.LogEvent("WatchVideoFailed", "GrenadeOnGameOver", "Pressed");
        }
        else
        {
            Singleton<GameController>.Instance.integration.ShowAdmobRewardedVideo("GrenadeOnGameOver");
        }
    }

    /// <summary>
    /// IntegrationManager calls this after a MediKit or GrenadeOnGameOver video completes, so the
    /// HUD counts are refreshed to show the new items.
    /// </summary>
    public void ShowRewardSecuessPopUp()
    {
        if (this.ShowRewardPopUp != null)
        {
            this.ShowRewardPopUp.SetActive(true);
        }
        if (this.ref_InGameUIController == null)
        {
            this.ref_InGameUIController = UnityEngine.Object.FindObjectOfType<InGameUIController>();
        }
        this.ref_InGameUIController.updateMediKitText();
        this.ref_InGameUIController.UpdateGrenadeText();
    }

    public void Home()
    {
        Time.timeScale = 1f;
        if (this.LoadingPanel != null)
        {
            base.StartCoroutine(this.LoadingLevel("MainUI"));
        }
        else
        {
            SceneManager.LoadScene("MainUI");
        }
    }

    /// <summary>
    /// Same as Home, but first resets GameController.CurrentMenu to "MainMenu".
    /// </summary>
    public void GoToHome()
    {
        Singleton<GameController>.Instance.CurrentMenu = "MainMenu";
        Time.timeScale = 1f;
        if (this.LoadingPanel != null)
        {
            base.StartCoroutine(this.LoadingLevel("MainUI"));
        }
        else
        {
            SceneManager.LoadScene("MainUI");
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the controller call below still runs.
    /// </summary>
    public void Resume()
    {
        Time.timeScale = 1f;
        UnityEngine.Object.Destroy(base.gameObject);
        if (this.ref_InGameUIController != null)
        {
            this.ref_InGameUIController.DistroyThis();
        }
        else
        {
            this.ref_InGameUIController = UnityEngine.Object.FindObjectOfType<InGameUIController>();
        }
    }

    /// <summary>
    /// Opens the pause menu and then tries to show an ad.
    /// </summary>
    public void PauseClicked()
    {
        if (this.ref_InGameUIController == null)
        {
            this.ref_InGameUIController = UnityEngine.Object.FindObjectOfType<InGameUIController>();
        }
        this.ref_InGameUIController.PauseMenu();
        Singleton<GameController>.Instance.integration.ShowAdmob_Unity_RandomCustomAd();
    }

    /// <summary>
    /// Waits one scaled second and shows the loading panel. It then copies the async load's
    /// progress onto the bar every frame until the new scene is done.
    /// </summary>
    private IEnumerator LoadingLevel(string SceneName)
    {
        yield return new WaitForSeconds(1f);
        this.LoadingPanel.SetActive(true);
        AsyncOperation loadAsync = SceneManager.LoadSceneAsync(SceneName);
        while (!loadAsync.isDone)
        {
            this.LoadingBar.value = loadAsync.progress;
            yield return null;
        }
        yield return null;
    }
}
