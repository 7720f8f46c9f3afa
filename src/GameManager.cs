/*
 * Runs the play scene's panels and end of game, keeping shared progress in DataManager statics and
 * PlayerPrefs. Awake publishes the instance and, in classic mode outside arcade, places four
 * border frames near the screen edges; Start hides both panels and zeroes the score. GameOver,
 * reached from Checker through Instanse, hides or shrinks every Tail-tagged object and plays its
 * particles. It then turns the score into diamonds, saves the high score and diamond total, and
 * shows the game-over panel two seconds later along with ads. The remaining methods are button
 * handlers for pause, resume, home, retry, share, rate and more games.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it is ready before any Start runs; Checker calls GameOver through it.
    /// </summary>
    public static GameManager Instanse;
    
    public GameObject GameOverPanel;
    public GameObject PausePanel;
    public Text currantScoreText;

    [Header ("GameOver")]
    public Text currantScoreGO;
    public Text highScoreGO;
    public Text totalDiamondGO;
    public Text earnDiamondGO;

    [Header ("Frame")]
    public Transform frame_container;
    public Transform top_frame;
    public Transform bottom_frame;
    public Transform left_frame;
    public Transform right_frame;

    [HideInInspector]
    public Vector3 topPos;
    [HideInInspector]
    public Vector3 rightPos;
    [HideInInspector]
    public Vector3 bottomPos;
    [HideInInspector]
    public Vector3 leftPos;

    void Awake(){
        Instanse = this;
        InitializeFrames ();
    }

    void Start () {
        PausePanel.SetActive(false);
        GameOverPanel.SetActive (false);

        // The score is static and survives scene loads; zeroing it here gives each new game or
        // retry a fresh count.
        DataManager.SCORE = 0;
    }
    
    public void DisplayCurrantScore () {
        currantScoreText.text = DataManager.SCORE.ToString ();
    }

    public void GameOver () {
        StartCoroutine(GameOverFunction());
    }

    IEnumerator GameOverFunction(){
        // Each Tail-tagged object needs a child ParticleSystem, and all but the one named Head
        // also need a SpriteRenderer; Head is scaled to zero instead.
        GameObject[] tails = GameObject.FindGameObjectsWithTag("Tail");
        for (int i = 0; i < tails.Length; i++){
            if(tails[i].name != "Head"){
                tails[i].GetComponent<SpriteRenderer>().enabled = false;
                tails[i].GetComponentInChildren<ParticleSystem>().Play();
            }else{
                tails[i].transform.localScale = new Vector3(0,0,0);
                tails[i].GetComponentInChildren<ParticleSystem>().Play();
            }
        }

        // Totals are saved and the texts filled before the wait, so the panel shows final values
        // when it appears.
        ScoreAndDiamondManagement();
        // This wait runs on scaled time and only elapses while Time.timeScale is above zero.
        yield return new WaitForSeconds(2f);
        GameOverPanel.SetActive (true);

        AdsManager.Instanse.ShowInterstitialAds(true);
        AdsManager.Instanse.ShowBannerAds();
    }

    /// <summary>
    /// Earned diamonds depend on the mode. Mode 0 earns SCORE/10 and mode 1 earns SCORE/5 by
    /// integer division, so a score of 47 earns 4 or 9; mode 2 and any other value earn the full
    /// score. The earnings are added to HowManyDiamond and the result is written under
    /// TOTALDIAMOND.
    /// </summary>
    void ScoreAndDiamondManagement(){
        int TotalScoreAfterCalculation;
        int getDiamondAfterCalculation;
        switch(DataManager.GameMode) {
            case 0:
                TotalScoreAfterCalculation = DataManager.SCORE / 10;
                getDiamondAfterCalculation = TotalScoreAfterCalculation + DataManager.HowManyDiamond;
                break;
            case 1:
                TotalScoreAfterCalculation = DataManager.SCORE / 5;
                getDiamondAfterCalculation = TotalScoreAfterCalculation + DataManager.HowManyDiamond;
                break;
            case 2:
                TotalScoreAfterCalculation = DataManager.SCORE;
                getDiamondAfterCalculation = DataManager.HowManyDiamond + DataManager.SCORE;
                break;
            default:
                TotalScoreAfterCalculation = DataManager.SCORE;
                getDiamondAfterCalculation = DataManager.HowManyDiamond + DataManager.SCORE;
                break;
        }

        // Strictly greater, so equalling the high score writes nothing.
        if(DataManager.SCORE > DataManager.HIGHSCORE){
            PlayerPrefs.SetInt("HighScore", DataManager.SCORE);
            DataManager.HIGHSCORE = DataManager.SCORE;
        }

        PlayerPrefs.SetInt("TOTALDIAMOND", getDiamondAfterCalculation);
        DataManager.HowManyDiamond = getDiamondAfterCalculation;
        earnDiamondGO.text = TotalScoreAfterCalculation.ToString();
        totalDiamondGO.text = DataManager.HowManyDiamond.ToString();
        currantScoreGO.text = DataManager.SCORE.ToString();
        highScoreGO.text = DataManager.HIGHSCORE.ToString();
    }

    public void PauseButtonUI(){
        AudioManager.Instanse.PlayShotSound("Button");
        // Zero freezes physics and scaled-time updates; ResumeButtonUI and HomeButtonUI set it
        // back to 1.
        Time.timeScale = 0;
        PausePanel.SetActive(true);
        AdsManager.Instanse.ShowBannerAds();
    }

    public void ResumeButtonUI(){
        AudioManager.Instanse.PlayShotSound("Button");
        PausePanel.SetActive(false);
        Time.timeScale = 1;
        AdsManager.Instanse.HideBannerAds();
    }

    public void HomeButtonUI(){
        AudioManager.Instanse.PlayShotSound("Button");
        Time.timeScale = 1;
        AdsManager.Instanse.HideBannerAds();
        // LoadScene completes on the next frame, so the interstitial call below still runs in this
        // scene.
        SceneManager.LoadScene(0);
        AdsManager.Instanse.ShowInterstitialAds(false);
    }

    public void RetryButtonUI(){
        AudioManager.Instanse.PlayShotSound("Button");
        AdsManager.Instanse.HideBannerAds();
        // Reloading the active scene reruns Awake and Start, which rebuilds the frames and resets
        // the score.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        AdsManager.Instanse.ShowInterstitialAds(false);
    }

    public void ShareButtonUI(){
        AudioManager.Instanse.PlayShotSound("Button");
        SocialShareScript.Instanse.ShareScreenshotWithText(DataManager.ShareGameMSG_ANDROID);
    }

    public void RateGameButtonUI(){
        AudioManager.Instanse.PlayShotSound("Button");
        Application.OpenURL(DataManager.GameURL_ANDROID);
    }

    public void MoreGameButtonUI(){
        AudioManager.Instanse.PlayShotSound("Button");
        Application.OpenURL(DataManager.MoreGameURL_ANDROID);
    }

    void InitializeFrames(){
        // Viewport z of 2 places each point two units in front of the camera; x and y inset the
        // points slightly, e.g. 0.98 lies just below the top edge.
        topPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.98f, 2));
        bottomPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.02f, 2));
        rightPos = Camera.main.ViewportToWorldPoint(new Vector3(0.935f, 0.5f, 2));
        leftPos = Camera.main.ViewportToWorldPoint(new Vector3(0.065f, 0.5f, 2));

        // Frames are spawned only for mode 1 with IsArcadeMode off; every other mode gets none
        // from here.
        if(DataManager.GameMode == 1 && !DataManager.IsArcadeMode){
            //Top frame
            Transform topFrame = Instantiate (top_frame, topPos, Quaternion.identity);
            // Assigning parent keeps the world position, so the frame stays at topPos under
            // frame_container.
            topFrame.parent = frame_container;

            //Bottom frame
            Transform bottomFrame = Instantiate (bottom_frame, bottomPos, Quaternion.identity);
            bottomFrame.parent = frame_container;  

            //right frame
            Transform rightFrame = Instantiate (right_frame, rightPos, Quaternion.identity);
            rightFrame.parent = frame_container;

            //left frame
            Transform leftFrame = Instantiate (left_frame, leftPos, Quaternion.identity);
            leftFrame.parent = frame_container;  
        }      
    }
}
