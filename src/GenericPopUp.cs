/*
 * Configurable message pop-up. SetPopUp fills its texts and records an action name, and
 * PopUpAction dispatches on that name. The supported actions are "WatchVideo", "OK" and "RATEUS";
 * any other value does nothing. ClosePopUp plays a click and destroys the pop-up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GenericPopUp : MonoBehaviour
{
    public Text popUpTitleText;

    public Text MsgText;

    public Text ButtonText;

    public Text ExitButtonText;

    public string ButtonAction;

    public GameObject ExitButton;

    public void SetPopUp(string Title, string Msg, string buttonText, string Action, bool HasExitButton = false)
    {
        this.popUpTitleText.text = Title;
        this.MsgText.text = Msg;
        this.ButtonText.text = buttonText;
        this.ExitButtonText.text = "EXIT";
        this.ButtonAction = Action;
        // The exit button is hidden unless requested.
        this.ExitButton.SetActive(HasExitButton);
    }

    public void PopUpAction()
    {
        if (this.ButtonAction != null)
        {
            // Unity Ads is tried first, then AdMob. If neither has a video, the pop-up stays open
            // with an error message so the player can try again. A completed "FreeCash500" video
            // is handled in IntegrationManager, which opens a fresh pop-up offering another video.
            if (this.ButtonAction == "WatchVideo")
            {
                if (Singleton<GameController>.Instance.integration.isUnityRewardedVideoLoaded())
                {
                    Singleton<GameController>.Instance.integration.ShowUnityRewardedVideo("FreeCash500");
                    this.ClosePopUp();
                }
                else if (!Singleton<GameController>.Instance.integration.IsRewardedVideoAdReady)
                {
                    this.MsgText.text = "VIDEO IS NOT CURRENTLY AVAILBE TRY LATER";
                    Singleton<GameController>.Instance.integration.LogEvent("WatchVideoFailed", "StoreCash", "WatchVideoInMenu");
                }
                else
                {
                    Singleton<GameController>.Instance.integration.ShowAdmobRewardedVideo("FreeCash500");
                    this.ClosePopUp();
                }
            }
            else if (this.ButtonAction == "OK")
            {
                this.ClosePopUp();
            }
            else if (this.ButtonAction == "RATEUS")
            {
                // Opens the Google Play page for this app's own bundle identifier.
                Application.OpenURL(string.Concat("https://play.google.com/store/apps/details?id=", Application.bundleIdentifier));
                this.ClosePopUp();
            }
        }
    }

    public void ClosePopUp()
    {
        if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.PlayButtonClick();
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
