/*
 * Keeps one persistent manager that loads the level catalog, tracks the current level and play
 * counts, and changes scenes behind a fade. Awake keeps the first instance and destroys later
 * copies. Start applies the saved orientation, loads the levels with their saved best and rank,
 * and sets ad loading by whether remove-ads is owned. It then opens the main menu after three
 * seconds. Level loads and restarts also decide when to show interstitial ads, by counting retries
 * and level advances.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Firebase.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using EasyMobile;

public class GameManager : MonoBehaviour {
    public static GameManager Instance;
    public Vector3 currentInitialPlayerPosition = Vector3.zero;
    public bool instantiated;
    public bool restartingLevel;
    public MenuLevels levels;
    public MenuLevel currentLevel;
    public int currentSection;
    public int levelsPlayed;
    public int retries;
    bool adsPurchased;

    private bool adsEnabled = true;
    private bool retryAdsEnabled = true;
    private bool levelAdsEnabled = true;
    /// <summary>
    /// An interstitial is shown on every third retry and every second level advance, if one is
    /// ready and ads were not purchased.
    /// </summary>
    private long adsOnRetries = 3;
    private long adsOnLevels = 2;

    public int currentSectionIndex;
    public bool landscapeOrientation;
    void Awake() {

        // A copy created when a scene holding this object loads again destroys itself, so Instance
        // keeps pointing at the first one.
        if (Instance != null && Instance != this) {
            Destroy(this.gameObject);
            return;
        } else {
            Instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
        if(!RuntimeManager.IsInitialized()) {
            RuntimeManager.Init();
        }
      
    }
	void Start () {
        CheckOrientation();
        loadAllLevels();

        //get remove ads purchase
        adsPurchased = EasyMobile.InAppPurchasing.IsProductOwned("remove_ads");

        //ad settings
        if (adsPurchased) {
            EasyMobile.Advertising.AutoAdLoadingMode = EasyMobile.AutoAdLoadingMode.None;
        } else {
            EasyMobile.Advertising.AutoAdLoadingMode = EasyMobile.AutoAdLoadingMode.LoadAllDefinedPlacements;
        }

        EasyMobile.Notifications.Init();
        EasyMobile.GameServices.Init();
        // Invoke finds the method by its name string, so renaming LoadMainMenu would silently
        // break this delayed call.
        Invoke("LoadMainMenu", 3f);
    }

    void LoadMainMenu(){
        SceneManager.LoadScene("MainMenu");
    }
    void OnEnable(){
        InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;
    }

    void OnDisable(){
        // Dont forget to unsubscribe when you no longer need it.
        InAppPurchasing.PurchaseCompleted -= PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed -= PurchaseFailedHandler;
    }

    void PurchaseFailedHandler(IAPProduct product){
        UnityEngine.Debug.Log("The purchase of product " + product.Name + " has failed.");
    }

    void PurchaseCompletedHandler(IAPProduct product){
        // Only remove-ads has an effect here: the flag is set and a "Remove Ads Button" message is
        // dispatched with no delay.
        switch (product.Name){
            case "remove_ads":
                adsPurchased = true;
                com.ootii.Messages.MessageDispatcher.SendMessage("Remove Ads Button", 0f);
                break;
        }
    }

    public void ShowLeaderBoardForCurrentLevel() { 

        // If game services are not ready yet, this call only starts initialization and shows
        // nothing; a later call shows the board.
        if(EasyMobile.GameServices.IsInitialized()) {
      
            EasyMobile.GameServices.ShowLeaderboardUI(currentLevel.levelName);
            FirebaseAnalytics.LogEvent(OutRushConstants.EVENT_SHOW_SCREEN,
             OutRushConstants.PARAMETER_SCREEN_NAME, "LeaderBoards for " + currentLevel.levelName);
        } else {
            EasyMobile.GameServices.Init();
        }

    }

    public void ShowLeaderBoard(string leaderboardName) { 

        if(EasyMobile.GameServices.IsInitialized()) { 
            EasyMobile.GameServices.ShowLeaderboardUI(leaderboardName);
            FirebaseAnalytics.LogEvent(OutRushConstants.EVENT_SHOW_SCREEN,
             OutRushConstants.PARAMETER_SCREEN_NAME, "LeaderBoards for " + leaderboardName);
        } else {
            EasyMobile.GameServices.Init();
        }
    }
    public void reportHighScore(string levelName, long score) {
        GameServices.ReportScore(score, Instance.currentLevel.levelName, null);
    }

    public void getHighScore(string levelName, Action<string, IScore> callback) {
        GameServices.LoadLocalUserScore(levelName, callback);
    }

    public void loadMainMenu() {

        // The flag reset and the scene change happen only after the fade-out finishes, through its
        // callback.
        FaderManager.Instance.FadeOut(() => {
            restartingLevel = false;
            SceneManager.LoadScene("MainMenu");

        });


    }

    /// <summary>
    /// Builds an unlocked level entry with no tutorial whose name is also its file name, for levels
    /// outside the catalog such as the easter egg and the end screen.
    /// </summary>
    public void loadLevelByName(string level) {
        currentSectionIndex = 0;
        MenuLevel levelToLoad = new MenuLevel();
        levelToLoad.levelName = level;
        levelToLoad.description = string.Empty;
        levelToLoad.tutorial = false;
        levelToLoad.fileName = level;
        levelToLoad.locked = false;
        levelToLoad.rank = 0;
        levelToLoad.best = 0;
        FaderManager.Instance.FadeOut(() => {
            restartingLevel = false;
            retries = 0;
            // currentLevel changes only when the fade ends, so code that reads it during the fade
            // still sees the previous level.
            currentLevel = levelToLoad;
            SceneManager.LoadScene("GameplayScene");
        });
    }

    public void loadEasterEgg(){
        loadLevelByName("EasterEgg");

    }

    public void loadLevel(MenuLevel level) {
        currentSectionIndex = 0;
        FaderManager.Instance.FadeOut(() => {
            restartingLevel = false;
            retries = 0;
            currentLevel = level;
            SceneManager.LoadScene("GameplayScene");
        });
    }

    public void restartLevel() {
        // retries counts only while ads are enabled; with adsOnRetries at 3, retries 1 and 2 skip
        // and retry 3 shows an ad if one is ready.
        if (adsEnabled && retryAdsEnabled) {

            //get remove ads purchase
            adsPurchased = InAppPurchasing.IsProductOwned("remove_ads");
            retries++;
            if (!adsPurchased && retries % adsOnRetries == 0) {
                bool result = Advertising.IsInterstitialAdReady();
                if (result && adsEnabled) {
                    Advertising.ShowInterstitialAd();
                }
            }
        }
      
        // Set before the fade, so it is already true when the gameplay scene loads again; the load
        // methods set it back to false.
        restartingLevel = true;
        FaderManager.Instance.FadeOut(() => {
            SceneManager.LoadScene("GameplayScene");
        });
    }

    public void showCredits() {
        FaderManager.Instance.FadeOut(() => {
            SceneManager.LoadScene("CreditsScene");
        });
    }
    public void CheckRating() {
        if(StoreReview.CanRequestRating()) {
            StoreReview.RequestRating();
        }
    }

    public void loadNextLevel() {
        if (adsEnabled && levelAdsEnabled) {
            //get remove ads purchase
            adsPurchased = InAppPurchasing.IsProductOwned("remove_ads");
            // levelsPlayed is not reset by level loads, so with adsOnLevels at 2 advances 2, 4, 6
            // and so on may show an ad.
            levelsPlayed++;
            if (!adsPurchased && levelsPlayed % adsOnLevels == 0) {
                bool result = Advertising.IsInterstitialAdReady();
                if (result) {
                    Advertising.ShowInterstitialAd();
                }
            }
        }

        bool currentLevelFound = false;
        // Levels are matched by file name: the entry after the match loads next, the last entry
        // leads to the GameEnd level, and an unknown current level returns to the main menu.
        for (int i = 0; i < levels.levels.Length; i++) {
            if (levels.levels[i].fileName == currentLevel.fileName) {
                currentLevelFound = true;

                if (i < levels.levels.Length - 1) {

                    loadLevel(levels.levels[i + 1]);

                    break;
                } else if (i == levels.levels.Length - 1) {
                    loadLevelByName("GameEnd");
                }
            }

        }

        if (!currentLevelFound) {
            loadMainMenu();
        }

    }

    public void loadAllLevels() {

        string levelStrings = ResourceLoader.LoadResourceTextfile("levels");
        levels = LevelParser.LoadMenuLevels(levelStrings);

        // Best and rank come from PlayerPrefs under the file name and the file name plus "Rank",
        // and default to 0 for unplayed levels.
        for (int i = 0; i < levels.levels.Length; i++) {
            levels.levels[i].best = PlayerPrefs.GetInt(levels.levels[i].fileName, 0);
        }

        for (int i = 0; i < levels.levels.Length; i++) {
            levels.levels[i].rank = PlayerPrefs.GetInt(levels.levels[i].fileName + "Rank", 0);
        }
    }
    public void setCurrentSection(int section) {
        this.currentSection = section;
    }

    public void setCurrentInitialPlayerPosition(Vector3 initialPlayerPosition) {
        this.currentInitialPlayerPosition = initialPlayerPosition;
    }

    public void initiateAdsPurchase() {
        InAppPurchasing.Purchase("remove_ads");
    }
    public void CheckOrientation() {
        // A saved value of 1 selects landscape; any other value, including the default 0, selects
        // portrait.
        int orientationValue = PlayerPrefs.GetInt(OutRushConstants.Option.LANDSCAPEORIENTATION.ToString(), 0);
        if (orientationValue == 1) { 
            //use landscape orientation
            landscapeOrientation = true;
            // LandscapeLeft turns the screen at once; AutoRotation with portrait disabled then
            // lets it flip only between the two landscape sides.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            
        } else {
            landscapeOrientation = false;
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }

    public bool AdsPurchased() { 
        // Ownership is queried again on every call, so the result reflects a purchase made after
        // Start.
        adsPurchased = InAppPurchasing.IsProductOwned("remove_ads");     
        return adsPurchased;
    }
}
