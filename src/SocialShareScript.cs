using System.IO;
using UnityEngine;

/// <summary>
/// Instanse is set in Start, so it is null for callers that run earlier.
/// </summary>
public class SocialShareScript : MonoBehaviour {

    public static SocialShareScript Instanse;

    void Start () {
        Instanse = this;
    }

    //Send Text with screenshot
    public void ShareScreenshotWithText(string msg){
        string screenShotName = "screenshodfhfhst.png";

        string screenShotPath = Application.persistentDataPath + "/" + screenShotName;
        // A file left at this path by an earlier share is removed before sharing.
        if (File.Exists(screenShotPath))
            File.Delete(screenShotPath);
        // On a phone a bare file name is saved under persistentDataPath, the path shared below.
        ScreenCapture.CaptureScreenshot(screenShotName);

        delayedShare(screenShotPath, msg);
    }

    public void delayedShare(string screenShotPath, string text){
        NativeShare.Share (text,
            screenShotPath,
            string.Empty, string.Empty,
            "image/png",
            true,
            string.Empty);
    }
}
