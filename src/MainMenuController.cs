/*
 * Drives the main menu scene: it restores saved sound, high score and diamonds, lets the player
 * choose a game mode, pick or unlock a snake on a scrolling carousel, and loads the play scene.
 * Mode buttons write DataManager.GameMode and open the snake panel. Choosing a snake sets the
 * snake index, then SceneManagement loads scene 1 or 2 by mode. Each frame Update wraps carousel
 * buttons and eases the panel to the nearest one, which rewires the Play or Unlock button, while
 * LateUpdate rechecks a ten-minute cooldown between rewarded videos. Unlocks spend diamonds kept
 * both in DataManager and under the PlayerPrefs key TOTALDIAMOND.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {
    public static MainMenuController Instanse;
    
    /// <summary>
    /// One-based position of the carousel entry centered at start; StartButtonInitilize turns it
    /// into the panel's first offset.
    /// </summary>
    public int startButton = 1;
    public GameObject MainMenuPanel;
    public GameObject SelectSnakePanel;
    public GameObject ExitGamePanel;
    public Button PlayAndUnlockBTN;
    public GameObject PlayBtnObject;
    public GameObject UnlockBtnObject;

    public Sprite soundOn;
    public Sprite soundOff;
    public Button soundButtonUI;

    [Header("Select Snake Panel")]
    public RectTransform panel;          //panel to move (container)
    public Image[] btn;                     //All button
    public RectTransform center;         //Center to compare the distance of the buttons to
    public Text DiamondText;

    public GameObject MoreDiamondPanel;
    public Animator MoreDiamondTextAnimator;
    public Text MoreDiamondCalculationText;
    public Button BackBtn;
    public Button WatchVideoBtn;


    private float[] distance;            //All button's distance to the center
    private float[] distReposition;      //Distance between each button
    private bool dragging = false;       //Will be true, while we drag the panel
    private int btnDistance;     //Will hold the distance between the buttons
    private int minButtonNum;            //To hold the number of the button, with smallest distance to center
    /// <summary>
    /// Button count, cached so a wrap moves a button by the width of the whole row.
    /// </summary>
    private int btnLength;
    /// <summary>
    /// Guards the settle popup so it fires once per settle; StartDrag and BackToMainPanelBtn clear
    /// it.
    /// </summary>
    private bool messageSend = false;
    /// <summary>
    /// Lerp factor per second; it starts high and drops to 5 when a drag starts.
    /// </summary>
    private float lerpSpeed = 50.0f;

    public GameObject VideoAdsTimePanel;
    public Text VideoAdsTimeText;
    /// <summary>
    /// Becomes true once the cooldown has passed; from then on CheckDateAndTime stops rechecking in
    /// this scene.
    /// </summary>
    [HideInInspector] public bool hasShowVideoAds = false;

    void Awake(){
        Instanse = this;
        // A missing key defaults to 1, so sound is on at first launch; SoundBTN writes 0 or 1
        // under this same key.
        int soundStatus = PlayerPrefs.GetInt("ckeckSoundPlay", 1);
        if(soundStatus == 1){
            DataManager.CheckSoundPlay = true;
        }else{
            DataManager.CheckSoundPlay = false;
        }
    }

    void Start () {
        //Initialize player settings
        DataManager.HIGHSCORE = PlayerPrefs.GetInt("HighScore", 0);
        DataManager.HowManyDiamond = PlayerPrefs.GetInt("TOTALDIAMOND", 0);

        SelectSnakePanel.SetActive(false);
        ExitGamePanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        SetDiamondText();

        //Initialize the sound BTN
        InitializeSoundBTN();

        //Initialize the buttons
        StartButtonInitilize();

        //Start Banner Ads
        AdsManager.Instanse.ShowBannerAds();

        //Request Interstitial Ads
        AdsManager.Instanse.RequestInterstitialAds();
    }

    void Update(){
        // Runs every frame even while the snake panel is hidden, so wrap positions and the nearest
        // button stay current; only the easing waits for the panel.
        UpdateButtonDistance();

        // On Android the back key arrives as Escape; the exit prompt opens only from the main
        // panel.
        if(Input.GetKeyDown(KeyCode.Escape) && MainMenuPanel.activeInHierarchy){
            ExitGamePanel.SetActive(true);
        }
    }

    public void PlayArcadeGame(){
        AudioManager.Instanse.PlayShotSound("Button");
        // These handlers map arcade to 2, classic to 1 and endless to 0; SceneManagement and
        // GameManager branch on these values.
        DataManager.GameMode = 2;
        MainMenuPanel.SetActive(false);
        SelectSnakePanel.SetActive(true);
        AdsManager.Instanse.ShowInterstitialAds(false);
    }

    public void PlayClassicGame () {
        AudioManager.Instanse.PlayShotSound("Button");
        DataManager.GameMode = 1;
        MainMenuPanel.SetActive(false);
        SelectSnakePanel.SetActive(true);
        AdsManager.Instanse.ShowInterstitialAds(false);
    }

    public void PlayEndlessGame () {
        AudioManager.Instanse.PlayShotSound("Button");
        DataManager.GameMode = 0;
        MainMenuPanel.SetActive(false);
        SelectSnakePanel.SetActive(true);
        AdsManager.Instanse.ShowInterstitialAds(false);
    }

    /// <summary>
    /// Applies the saved setting to both AudioManager and the button sprite before starting the
    /// background track, so the track starts already muted or unmuted.
    /// </summary>
    void InitializeSoundBTN(){
        if(DataManager.CheckSoundPlay){
            AudioManager.Instanse.MuteSource(false);
            soundButtonUI.GetComponent<Image>().sprite = soundOn;
        }else{
            AudioManager.Instanse.MuteSource(true);
            soundButtonUI.GetComponent<Image>().sprite = soundOff;
        }
        AudioManager.Instanse.PlayBackgroundSound();
    }

    /// <summary>
    /// Sets the mute flag on both sources directly and persists the choice, so the next launch's
    /// Awake restores it.
    /// </summary>
    public void SoundBTN(){
        if(DataManager.CheckSoundPlay){
            AudioManager.Instanse.backgroundSource.mute = true;
            AudioManager.Instanse.shotSource.mute = true;
            soundButtonUI.GetComponent<Image>().sprite = soundOff;
            PlayerPrefs.SetInt("ckeckSoundPlay", 0);
            DataManager.CheckSoundPlay = false;
        }else{
            AudioManager.Instanse.backgroundSource.mute = false;
            AudioManager.Instanse.shotSource.mute = false;
            soundButtonUI.GetComponent<Image>().sprite = soundOn;
            PlayerPrefs.SetInt("ckeckSoundPlay", 1);
            DataManager.CheckSoundPlay = true;
        }
    }

    public void RateGameBTN(){
        AudioManager.Instanse.PlayShotSound("Button");
        Application.OpenURL(DataManager.GameURL_ANDROID);
    }

    public void ShareGameBTN(){
        AudioManager.Instanse.PlayShotSound("Button");
        SocialShareScript.Instanse.ShareScreenshotWithText(DataManager.ShareGameMSG_ANDROID);
    }

    public void MoreGameBTN(){
        AudioManager.Instanse.PlayShotSound("Button");
        Application.OpenURL(DataManager.MoreGameURL_ANDROID);
    }

    public void YesExitGameBTN(){
        AudioManager.Instanse.PlayShotSound("Button");
        Application.Quit();
    }

    public void NoExitGameBTN(){
        AudioManager.Instanse.PlayShotSound("Button");
        ExitGamePanel.SetActive(false);
        AdsManager.Instanse.ShowInterstitialAds(true);
    }

    /// <summary>
    /// Hides the banner, sets IsArcadeMode from GameMode, and loads scene 1 for modes 0 and 1 or
    /// scene 2 for mode 2; any other mode only hides the banner.
    /// </summary>
    void SceneManagement(){
        AdsManager.Instanse.HideBannerAds();
        switch(DataManager.GameMode) {
            case 0:
                DataManager.IsArcadeMode = false;
                SceneManager.LoadScene(1);
                break;
            case 1:
                DataManager.IsArcadeMode = false;
                SceneManager.LoadScene(1);
                break;
            case 2:
                DataManager.IsArcadeMode = true;
                SceneManager.LoadScene(2);
                break;
        }
    }

    /// <summary>
    /// Takes the index straight from the caller, while SnakeIsPurchased resolves it from the
    /// snake's name.
    /// </summary>
    public void SelectSnakeButton(int snakeIndex){
        DataManager.SnakeIndex = snakeIndex;
        SceneManagement();
    }

    /// <summary>
    /// Needs at least two buttons, because spacing is measured between btn[0] and btn[1] and
    /// applied to the whole row.
    /// </summary>
    void StartButtonInitilize () {
        //Calculate the distance between the buttons
        btnLength = btn.Length;
        distance = new float[btnLength];
        distReposition = new float[btnLength];
        btnDistance = (int)Mathf.Abs(btn[1].GetComponent<RectTransform>().anchoredPosition.x - btn [0].GetComponent<RectTransform>().anchoredPosition.x);

        //Set First Start button forward
        panel.anchoredPosition = new Vector2((startButton - 1) * -150, 0);
    }

    /// <summary>
    /// Measures each button's world-space offset from center to make an endless loop. A button more
    /// than 800 units left of center (positive offset) jumps right by the whole row width, and one
    /// more than 800 units right jumps left. With 5 buttons 150 apart, a wrap shifts a button by
    /// 750.
    /// </summary>
    void UpdateButtonDistance(){
        for (int i = 0; i < btn.Length; i++){
            //Calculate the distance with the center
            distReposition [i] = center.GetComponent<RectTransform>().position.x - btn [i].GetComponent<RectTransform>().position.x;
            distance [i] = Mathf.Abs(distReposition [i]);
            
            if (distReposition [i] > 800f) {
                float curX = btn[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = btn[i].GetComponent<RectTransform>().anchoredPosition.y;
                Vector2 newAnchoredPos = new Vector2(curX + (btnLength * btnDistance), curY);
                btn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }

            if (distReposition [i] < -800f){
                float curX = btn[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = btn[i].GetComponent<RectTransform>().anchoredPosition.y;
                Vector2 newAnchoredPos = new Vector2(curX - (btnLength * btnDistance), curY);
                btn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }
        }

        //Get the first number of minimum distance to the center
        float minDistance = Mathf.Min (distance);
        for (int a = 0; a < btn.Length; a++) {
            if (minDistance == distance [a]){
                minButtonNum = a;
            }
        }

        if (!dragging && SelectSnakePanel.activeInHierarchy){
            // The target is the negated anchored x of the nearest button, which brings that button
            // over the panel's origin.
            LerpToButton(-btn[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x);
        }
    }

    void LerpToButton (float position) {
        // Lerp clamps its factor to 1, so at lerpSpeed 50 any frame of 0.02 s or longer jumps
        // straight to the target; at 5 the same frame covers 10% of the gap.
        float newX = Mathf.Lerp (panel.anchoredPosition.x, position, Time.deltaTime * lerpSpeed);
        // Snapping inside the last 3 units makes the easing end exactly on target instead of
        // approaching it forever.
        if(Mathf.Abs(position - newX) < 3f){
            newX = position;
        }

        // Compares magnitudes, so being within 1 unit of the target in absolute value counts as
        // arrived; messageSend stops the popup from retriggering every frame while the panel rests
        // there.
        if(Mathf.Abs(newX) >= Mathf.Abs(position) -1f && Mathf.Abs(newX) <= Mathf.Abs(position) + 1f && !messageSend){
            messageSend = true;
            PopupAniamtionSelectSnakeButton (btn[minButtonNum]);
        }

        Vector2 newPosition = new Vector2 (newX, panel.anchoredPosition.y);
        panel.anchoredPosition = newPosition;
    }
    
    public void StartDrag(){
        messageSend = false;
        lerpSpeed = 5;
        dragging = true;
    }

    public void EndDrag(){
        dragging = false;
    }

    /// <summary>
    /// Scales up the button whose name matches and scales down the rest, then rewires the shared
    /// Play/Unlock button. SNAKE1 and any snake saved as 1 in PlayerPrefs get Play; the others show
    /// their cost and get Unlock.
    /// </summary>
    void PopupAniamtionSelectSnakeButton(Image snakeObject){
        //snake Size Animation
        for (int i = 0; i < btn.Length; i++){
            Animator snakeAnim = btn[i].GetComponent<Animator>();

            if(btn[i].name == snakeObject.name){
                snakeAnim.SetBool("ScaleUp", true);
            }else{
                snakeAnim.SetBool("ScaleUp", false);
            }
        }

        //Play Button And Unlock Button
        int snakePermission = HasSnakeIsPurchased (snakeObject.name);
        if(snakeObject.name != "SNAKE1") {
            if(snakePermission == 1){
                PlayBtnObject.SetActive(true);
                UnlockBtnObject.SetActive(false);

                // Clearing listeners first keeps exactly one handler on the shared button as the
                // selection changes.
                PlayAndUnlockBTN.onClick.RemoveAllListeners();
                PlayAndUnlockBTN.onClick.AddListener(delegate {SnakeIsPurchased (snakeObject.name);});
            }else{
                int unlockSnakePrice = DataManager.GetSnakeCost(snakeObject.name);
                // The cost shown here is the same value bound into the unlock handler below.
                string costText = "$ "+ unlockSnakePrice.ToString();
                UnlockBtnObject.transform.GetChild(0).gameObject.GetComponent<Text> ().text = costText;

                PlayBtnObject.SetActive (false);
                UnlockBtnObject.SetActive (true);

                PlayAndUnlockBTN.onClick.RemoveAllListeners();
                PlayAndUnlockBTN.onClick.AddListener(delegate {SnakeIsNotPurchased (snakeObject.name, unlockSnakePrice);});
            }
        }else{
            PlayBtnObject.SetActive (true);
            UnlockBtnObject.SetActive (false);

            PlayAndUnlockBTN.onClick.RemoveAllListeners();
            PlayAndUnlockBTN.onClick.AddListener(delegate {SnakeIsPurchased (snakeObject.name);});
        }
    }

    //Is Purchased snake permission or not
    void SnakeIsPurchased (string snakeName) {
        AudioManager.Instanse.PlayShotSound("Button");
        DataManager.SetSnakeIndex(snakeName);
        SceneManagement ();
    }

    void SnakeIsNotPurchased (string snakeName, int unlockCost) {
        AudioManager.Instanse.PlayShotSound("Button");
        // An equal cost and balance is enough: a cost of 100 against 100 held leaves 0.
        if (unlockCost <= DataManager.HowManyDiamond) {
            int newDiamondTotal = DataManager.HowManyDiamond - unlockCost;
            PlayerPrefs.SetInt ("TOTALDIAMOND", newDiamondTotal);
            DataManager.HowManyDiamond = newDiamondTotal;

            // Marks ownership under the snake's name, the key HasSnakeIsPurchased reads, so this
            // snake gets Play from now on.
            PlayerPrefs.SetInt (snakeName, 1);

            //Set Diamond Text
            SetDiamondText ();

            PlayBtnObject.SetActive (true);
            UnlockBtnObject.SetActive (false);

            PlayAndUnlockBTN.onClick.RemoveAllListeners();
            PlayAndUnlockBTN.onClick.AddListener(delegate {SnakeIsPurchased (snakeName);});

            SocialShareScript.Instanse.ShareScreenshotWithText(DataManager.UnlockSnakeMSG_ANDROID);
        } else {
            // The shortfall shown to the player: a cost of 100 with 30 held asks for 70 more.
            int needDiamond = unlockCost - DataManager.HowManyDiamond;
            OpenMoreDiamondPanel (needDiamond);
        }
    }

    /// <summary>
    /// Returns 1 for an unlocked snake and 0 when no key exists.
    /// </summary>
    int HasSnakeIsPurchased (string snakeName){
        return PlayerPrefs.GetInt(snakeName, 0);
    }

    public void SetDiamondText () {
        DiamondText.text = DataManager.HowManyDiamond.ToString();
    }

    public void SetDiamondTextAfterShowVideo(){
        StartCoroutine(SetDiamondTextAfterAnimation());
    }

    /// <summary>
    /// Fires PopupText at 0.2 s, then adds 20 diamonds at 0.5 s and saves the new total.
    /// </summary>
    IEnumerator SetDiamondTextAfterAnimation(){
        yield return new WaitForSeconds(0.2f);
        MoreDiamondTextAnimator.SetTrigger("PopupText");
        yield return new WaitForSeconds(0.3f);
        DataManager.HowManyDiamond += 20;
        PlayerPrefs.SetInt("TOTALDIAMOND", DataManager.HowManyDiamond);
        DiamondText.text = DataManager.HowManyDiamond.ToString();
    }

    void OpenMoreDiamondPanel(int needDiamond){
        string messageText = "You need "+ needDiamond +" more Jewels to unlock this snake";

        MoreDiamondCalculationText.text = messageText;
        // The back and watch-video buttons stay disabled until CloseMoreDiamondPanel or
        // CloseVideoAdsTimePanel turns them back on.
        BackBtn.interactable = false;
        WatchVideoBtn.interactable = false;
        MoreDiamondPanel.SetActive (true);
    }

    public void CloseMoreDiamondPanel(){
        AudioManager.Instanse.PlayShotSound("Button");
        MoreDiamondPanel.SetActive (false);
        BackBtn.interactable = true;
        WatchVideoBtn.interactable = true;
    }

    public void BackToMainPanelBtn () {
        AudioManager.Instanse.PlayShotSound("Button");
        MainMenuPanel.SetActive (true);
        SelectSnakePanel.SetActive (false);
        // Cleared so the next visit to the snake panel fires the popup for whichever button it
        // settles on.
        messageSend = false;
        AdsManager.Instanse.ShowInterstitialAds(false);
    }

    public void ShowVideoRewarded(){
        AudioManager.Instanse.PlayShotSound("Button");
        IsReadyShowRewardedVideo();
    }

    void LateUpdate () {
        // Local clock time, read every frame; the stored StartTime string is parsed and compared
        // against it.
        DateTime now = System.DateTime.Now;
        string startTime = PlayerPrefs.GetString("StartTime");

        CheckDateAndTime(startTime, now);
    }

    void IsReadyShowRewardedVideo () {
        // Before the cooldown ends, the time panel opens with the countdown text that LateUpdate
        // keeps refreshing.
        if(hasShowVideoAds){
            AdsManager.Instanse.ShowRewardedVideoAds();
        }else{
            VideoAdsTimePanel.SetActive(true);
        }
    }

    void CheckDateAndTime(string sTime, System.DateTime endTime){
        string message;
        double TotalMinutes;
        int totalScondes;

        if(!hasShowVideoAds){
            // An empty stored value counts as no cooldown, so the reward is available at once.
            if(sTime == string.Empty){
                hasShowVideoAds = true;
            }else{
                // Parsed with the current culture's date format.
                DateTime startTime = Convert.ToDateTime(sTime);
                TimeSpan span  = endTime.Subtract(startTime);
                TotalMinutes = Math.Round(span.TotalMinutes, 2);
                // Remaining time on a ten-minute cooldown. After 3 min 15 s it reads "6:45", after
                // 2 min "8:0".
                totalScondes = (60 - span.Seconds) % 60;
                int totalMinut = 9 - span.Minutes + (span.Seconds == 0 ? 1 : 0);
                
                // The cast truncates, so 9.99 minutes still waits and the reward unlocks from
                // 10.00.
                if ((int)TotalMinutes >= 10){
                    hasShowVideoAds = true;
                }else{
                    message = "Comeback after "+totalMinut+":"+totalScondes+" Min for next gems reward";
                    VideoAdsTimeText.text = message;
                    hasShowVideoAds = false;
                }
            }
        }
    }

    public void CloseVideoAdsTimePanel(){
        AudioManager.Instanse.PlayShotSound("Button");
        VideoAdsTimePanel.SetActive (false);
        BackBtn.interactable = true;
        WatchVideoBtn.interactable = true;
    }
}
