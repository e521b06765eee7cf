using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the ads of a run: the interstitial after a crash and the rewarded video that revives the
/// plane by reloading the scene with fromRevive set.
/// </summary>
public class ApiScript : MonoBehaviour
{
    public void ShowInterstital()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("video", new ShowOptions());
        }
    }

    public bool ShowRewarded()
    {
        return Advertisement.IsReady();
    }

    public void PlayRewarded()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleReviveResult });
    }

    private void HandleReviveResult(ShowResult result)
    {
        // Only a finished video revives; GameControllerScript.Start picks the run up after the reload.
        if (result == ShowResult.Finished)
        {
            PlayerPrefs.SetString("fromRevive", "true");
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
