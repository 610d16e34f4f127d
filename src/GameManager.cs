/*
 * Ties the game to Google Play sign-in, local and cloud saves, ads and player settings, as one
 * object that lives for the whole session. Awake claims the single instance and builds the helper
 * managers. Start hooks the Google Play events, sets up AdMob and Unity Ads, and asks for the
 * device accounts. When the accounts arrive, the local saves are read from PlayerPrefs and Login
 * picks an account, after which a cloud snapshot may replace that account's save. Most getters and
 * setters forward to the current account's SaveGame, so they need the saves loaded first.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnionAssets.FLE;

public class GameManager : MonoBehaviour {

	public enum Difficulty {Easy, Hard};

	/// <summary>
	/// Added to the stored selected level to get the scene index that LoadSelectedLevel opens, so
	/// selected level 0 loads scene 1.
	/// </summary>
	public const int LVLADD = 1;
	/// <summary>
	/// Seconds between banner checks in Update while the save wants a banner.
	/// </summary>
	public const float BANNERTIME = 3;

	public TimeManager timeManager;
	public AreaManager areaManager;

	public InputManager inputManager;
	public AchievementsManager achievementsManager;	
	public BillingManager billingmanager;

	protected Difficulty selectedDifficulty;

	public Texture2D saveShot;

	public Texture2D gift;

	protected SavedGames savedGames;

	protected string usertoLog;

	protected UnityAdsHelper unityAdsHelper;

	protected GoogleMobileAdBanner banner;

	/// <summary>
	/// Adds up frame time and goes back to 0 after each banner check, so a check runs about every
	/// BANNERTIME seconds.
	/// </summary>
	protected float bannerTime;

	[HideInInspector]
	public int menuScene;

	protected LevelManager lvlManager;

	/// <summary>
	/// Set when an interstitial opens or a rewarded video is asked for. PlayMinigame starts a
	/// minigame only while one of them is true, then clears both.
	/// </summary>
	protected bool waitingForPopUp, waitingForVideo;

	[HideInInspector]
	public int loadedServices;

	/// <summary>
	/// True once SaveGame has written the prefs. DirectCloudSave uploads only then and clears it,
	/// so repeated calls with no new local save upload nothing.
	/// </summary>
	protected bool hasSave;

	/// <summary>
	/// Countdown before Unity Ads initialization is tried again. It starts at 0, so the first
	/// online frame retries at once, and after that it waits 10 seconds.
	/// </summary>
	protected float unityAdTimer;

	protected float timePlayed;

	[HideInInspector]
	public bool tips = true;

	public EffectManager logger;

	/// <summary>
	/// Remembers a cancelled Google Play connection, so that a second cancel can stop the wait.
	/// </summary>
	bool canceled;

	protected bool extraLife;



	/// <summary>
	/// Starts true and is cleared when an interstitial closes or leads out of the app. While it is
	/// false, Update asks for a new interstitial every frame until OnInterstitialLoaded sets it
	/// again.
	/// </summary>
	protected bool popUpLoaded = true;

	/// <summary>
	/// Set by the first GameManager that runs Init; any later copy destroys itself.
	/// </summary>
	public static GameManager instance {
		get;
		private set;
	}

	
	/// <summary>
	/// The surviving object is kept across scene loads, so its managers and event hooks last for
	/// the whole session.
	/// </summary>
	void Init()
	{
		if(instance == null)
		{           
			instance = this;
			DontDestroyOnLoad(gameObject);
			
			timeManager = new TimeManager();
			areaManager = new AreaManager();
			inputManager = new InputManager();
			achievementsManager = new AchievementsManager();
			billingmanager = new BillingManager();
		}
		else if(instance != this)
		{
			Destroy(gameObject);
		}
	}

	

	public void DebugLog(string msg)
	{
	}
	
	
	void Awake()
	{	
		Init();
	}


	/// <summary>
	/// Event hooks are added before anything that could raise them. EnableGPlayEvents also asks for
	/// the device accounts, and their arrival later starts loading and login.
	/// </summary>
	void Start () {
		EnableGPlayEvents();

		InitAds();

		billingmanager.Init();
	}


	protected void InitAds()
	{
		GooglePlayUtils.instance.GetAdvertisingId();
		GoogleMobileAd.Init();
		GoogleMobileAd.SetGender( GoogleGender.Male );
		GoogleMobileAd.AddKeyword( "game" );
		GoogleMobileAd.SetBirthday( 1989, AndroidMonth.MARCH, 18 );
		GoogleMobileAd.TagForChildDirectedTreatment( false );

		// The banner is created hidden; Update or SetBanner shows it.
		banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		banner.ShowOnLoad = false;

		banner.OnOpenedAction += OnBannerClicked;

		GoogleMobileAd.StartInterstitialAd();

		GoogleMobileAd.OnInterstitialOpened += OnInterstitialOpened;
		GoogleMobileAd.OnInterstitialClosed += OnInterstitialClosed;
		GoogleMobileAd.OnInterstitialLoaded += OnInterstitialLoaded;
		GoogleMobileAd.OnInterstitialLeftApplication += OnInterstitialLeftApplication;
		GoogleMobileAd.LoadInterstitialAd();

		unityAdsHelper = GetComponent<UnityAdsHelper>();
		unityAdsHelper.Init();
	}


	void Update () {

		timePlayed += Time.deltaTime;

		timeManager.Update();
		areaManager.Update();



		bool inetWorks = Application.internetReachability != NetworkReachability.NotReachable;

		// While online and not yet initialized, Unity Ads initialization is tried again every 10
		// seconds.
		if(inetWorks && !UnityAdsHelper.isInitialized){
			unityAdTimer -= Time.deltaTime;

			if(unityAdTimer < 0){
				unityAdTimer = 10;

				unityAdsHelper.Init();
			}
		}

		if(!popUpLoaded)
			GoogleMobileAd.LoadInterstitialAd();

		// There is no save until the device accounts arrive, so the banner logic below is skipped
		// until then.
		SaveGame sg = GetActualSave();

		if(sg == null) return; 

		if(inetWorks && sg.GetBanner()){

			bannerTime += Time.deltaTime;

			if(bannerTime > BANNERTIME){

				// A banner already on screen records its time in the save. Otherwise a loaded
				// banner is shown, and if neither holds nothing happens until the next check.
				if(banner.IsOnScreen){
					sg.BannerTime();
				}
				else if(banner.IsLoaded){
					banner.Show();
				}

				bannerTime = 0;
			}
		}		
	}

	/// <summary>
	/// When already connected, the name is parked in usertoLog and the default account is cleared,
	/// so OnPlayerDisconnected can call Login again with that name. Online, it asks Google Play to
	/// connect. Offline, it sets loadedServices to 10 so nothing waits on the services.
	/// </summary>
	public void Login(string userName){

		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
			usertoLog = userName;
			clearDefaultAccount();
		}

		if(userName != null){

			savedGames.SetActualAccount(userName);
			// Applies the account's stored quality level right away.
			SetGraphics(GetActualSave().GetSelectedGraphics(), true);
		}

		// Offline nothing signs in, so a first start takes the first device account, as a cancelled sign-in does.
		if(savedGames.GetActualAccount() == null && GetDeviceAccounts().Length > 0 && Application.internetReachability == NetworkReachability.NotReachable)
			savedGames.SetActualAccount(GetDeviceAccounts()[0]);

		if(Application.internetReachability != NetworkReachability.NotReachable)	
			GooglePlayConnection.instance.connect(userName);
		else			
			loadedServices = 10;
	}
		
	/// <summary>
	/// Reads the whole SavedGames set from the DWZ_gplay preference, or starts an empty one. It
	/// then restores the tips flag and the time played, and passes the device accounts to
	/// InitSaves.
	/// </summary>
	protected void LoadGame(List<string> accounts){

		
		if(PlayerPrefs.HasKey("DWZ_gplay")){
			string b64 =  PlayerPrefs.GetString("DWZ_gplay");

			savedGames = Utils.Load<SavedGames>(b64);
		}
		else{		
			savedGames = new SavedGames();
		}

		if(PlayerPrefs.HasKey("TIPS")){

			// Any stored value above 0 means tips are on.
			tips = PlayerPrefs.GetInt("TIPS") > 0 ? true : false;

		}

		if(PlayerPrefs.HasKey("TIME_PLAYED")){
			timePlayed = PlayerPrefs.GetFloat("TIME_PLAYED");
		}

		savedGames.InitSaves(accounts);
	}

	public void SwitchTips(){

		tips = !tips;

		PlayerPrefs.SetInt("TIPS", tips ? 1 : 0);
	}

	public int[] GetSelectedWeapons(){
		return GetActualSave().GetSelectedWeapons();
	}

	public int[] GetSelectedAmmo(Weapon.WpnType wpnType){
		return GetActualSave().GetSelectedAmmo(wpnType);
	}

	public int GetAmmoCount(Weapon.WpnType wpnType, int ammoIndex){
		
		return GetActualSave().GetAmmoCount(wpnType, ammoIndex);
	}

	public void SpendBullets(Weapon.WpnType wpnType, int ammoIndex, int ammount){

		
		GetActualSave().SpendBullets(wpnType, ammoIndex, ammount);
	}

	public bool HasAddon(Weapon.WpnType wpnType, Addon.AddType addType){
		return GetActualSave().AddonBuyed(wpnType, addType);
	}

	/// <summary>
	/// Does nothing before the saves are loaded. Otherwise it stamps the current save, writes all
	/// saves to the prefs and sets hasSave, so the next DirectCloudSave uploads.
	/// </summary>
	public void SaveGame(){


		if(savedGames == null) return;

		SaveGame sg = GetActualSave();

		

		if(sg == null) return;
		
		sg.Now();

		WriteSavePref();
		hasSave = true;
	}

	public float[] GetLevelData(int l){
		// Levels are numbered from 1 here and from 0 in the save, so level 3 reads slot 2.
		return GetActualSave().GetLevelData(l-1);
	}

	public void SetLevelData(int l, float t, float s, float n){

		GetActualSave().SetLevelData(l-1, t, s, n);
	}

	public void NextLevel(){
		GetActualSave().NextLevel();
	}

	public int GetBestLevel(){
		return GetActualSave().GetBestLevel();
	}

	/// <summary>
	/// Returns null until LoadGame has run. Methods that call straight into the result need a
	/// loaded save first.
	/// </summary>
	public SaveGame GetActualSave(){
		if(savedGames == null) return null;
		
		return savedGames.GetSavedGame();
	}

	public void SetLevelManager(LevelManager lvlManager){
		this.lvlManager = lvlManager;
	}

	public LevelManager GetLevelManager(){
		return lvlManager;
	}

	public void DirectCloudSave(){

		if(hasSave){
			hasSave = false;
			// The current save is taken now; the coroutine uploads it after the frame ends.
			StartCoroutine(SaveCloudGame(GetActualSave()));
		}
	}

	/// <summary>
	/// Waits for the end of the frame, then uploads only when online, connected and the save
	/// serializes; each failed check only logs. The result handler is attached just before the
	/// upload and removes itself in ActionGameSaveResult.
	/// </summary>
	private IEnumerator SaveCloudGame(SaveGame actualSave){
		
		yield return new WaitForEndOfFrame();

		if(Application.internetReachability != NetworkReachability.NotReachable){

			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){

				if(actualSave != null){

					string saveDescription = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");	
					
					byte[] saveData = Utils.Save<SaveGame>(actualSave);

					if(saveData != null){

						long playedTime = GetTotalTimePlayed();

						GoogleAnalytics.Client.SendEventHit("Google Play", "Events", "SaveCloudGame", -1);

						GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
						GooglePlaySavedGamesManager.instance.CreateNewSnapshot("DWZ_gplay", saveDescription, saveShot, saveData, playedTime);
					}
					else Debug.Log("SaveCloudGame: saveData is null");
				}
				else Debug.Log("SaveCloudGame: actualSave is null");
			}
			else
				Debug.Log("SaveCloudGame: NotConnected");
		}
		else
			Debug.Log("SaveCloudGame: NotReachable");
	}
	
	
	protected void WriteSavePref(){
		DebugLog("WriteSavePref");
		// Writes the whole SavedGames set under the same key that LoadGame reads.
		Utils.Save<SavedGames>("DWZ_gplay", savedGames);

		PlayerPrefs.SetFloat("TIME_PLAYED", timePlayed);

		achievementsManager.TimePlayed(timePlayed);
	}	
	
	public void LoadLevel(int level){
		instance.timeManager.EndBulletTime();
		Time.timeScale = 1; //in case we start from the pause
		// The scene switch itself waits for the end of the frame in ILoadLevel.
		StartCoroutine(ILoadLevel(level));
	}
	
	protected IEnumerator ILoadLevel(int level){		
		
		yield return new WaitForEndOfFrame();
		
		Application.LoadLevel(level);
		
	}

	public void Replay(){
		
		LoadLevel(Application.loadedLevel);
	}
	
	public void LoadSelectedLevel(){
		
		LoadLevel(GetActualSave().GetSelectedLevel() + LVLADD);	
	}

	public void SetSelectedLevel(int level){

		GetActualSave().SetSelectedLevel(level);
	}


	public void SetDifficulty(Difficulty difficulty){

		selectedDifficulty = difficulty;
	}

	public void SetSound(int sound){

		GetActualSave().SetSelectedSound(sound);
	}

	public void SetMusic(int music){

		GetActualSave().SetSelectedMusic(music);
	}

	public void SetGraphics(int graphics, bool update = true){

		GetActualSave().SetSelectedGraphics(graphics);
		
		if(update) 	
			QualitySettings.SetQualityLevel(graphics);
	}

	public void SetLookSens(int look){
		GetActualSave().SetSelectedLook(look);
	}

	public void SetMoveSens(int move){
		GetActualSave().SetSelectedMove(move);
	}

	public int  GetSelectedLevel(){

		return GetActualSave().GetSelectedLevel();
	}

	public Difficulty GetDifficulty(){

		return selectedDifficulty;
	}
	public int GetSound(){
		// With no save yet, sound and music fall back to level 5.
		if(GetActualSave() == null) return 5;

		return GetActualSave().GetSelectedSound();
	}

	public float GetVolume(float v = 1){

		// Levels are out of 6, so the default level 5 gives 5/6, about 0.83 of v.
		float p = ((float)GetSound())/6f;

		return v * p;
	}

	public float GetMusicVolume(float v = 1){
		
		float p = ((float)GetMusic())/6f;
		
		return v * p;
	}

	public int GetMusic(){
		
		if(GetActualSave() == null) return 5;

		return GetActualSave().GetSelectedMusic();
	}

	public int GetGraphics(){

		return GetActualSave().GetSelectedGraphics();
	}

	public int GetLookSens(){
		// Stored sensitivity counts from 0, and callers get it plus 1, so a stored 0 returns 1.
		return GetActualSave().GetSelectedLook() + 1;
	}

	public int GetMoveSens(){
		return GetActualSave().GetSelectedMove() + 1;
	}

	public long GetTotalTimePlayed(){
		return 20000L;
	}


	protected void EnableGPlayEvents(){


		GooglePlayConnection.instance.addEventListener("player_connected", OnPlayerConnected);
		GooglePlayConnection.instance.addEventListener("player_disconnected", OnPlayerDisconnected);	
		GooglePlayConnection.instance.addEventListener("connection_result_received", OnConnectionResult);	


		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;

		GooglePlayManager.ActionAvailableDeviceAccountsLoaded += ActionAvailableDeviceAccountsLoaded;


		GooglePlayManager.instance.RetrieveDeviceGoogleAccounts();
			
	}

	public string [] GetDeviceAccounts(){
		return GooglePlayManager.instance.deviceGoogleAccountList.ToArray();
	}

	/// <summary>
	/// While connected, the signed-in Google Play account is returned; otherwise the account
	/// remembered in the saves.
	/// </summary>
	public string GetCurrentAccount(){
		
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			return GooglePlayManager.instance.currentAccount;
		
		return savedGames.GetActualAccount();
	}

	public string GetAccountID(string gplayUser){
		return savedGames.GetID(gplayUser);
	}

	public Texture2D GetAvatar(string gplayUser){

		if(savedGames == null) return null;

		return savedGames.GetAvatar(gplayUser);
	}

	public Color GetColor(string gplayUser){

		return savedGames.GetColor(gplayUser);
	}

	/// <summary>
	/// Finishes the account switch begun in Login: a parked name is logged in once and then
	/// cleared.
	/// </summary>
	private void OnPlayerDisconnected(){		
		GoogleAnalytics.Client.SendEventHit("Google Play", "Events", "OnPlayerDisconnected", -1);

		if(usertoLog != null){
			Login(usertoLog);
			usertoLog = null;
		}
	}
	
	/// <summary>
	/// Points the saves at the connected account, then asks for the cloud snapshot list. That list
	/// leads to ActionAvailableGameSavesLoaded and then to the snapshot load.
	/// </summary>
	private void OnPlayerConnected(){
		GoogleAnalytics.Client.SendEventHit("Google Play", "Events", "OnPlayerConnected", -1);

		usertoLog = null;
		
		//load our saved games	
		savedGames.SetActualAccount(GooglePlayManager.instance.currentAccount);
		GooglePlaySavedGamesManager.instance.LoadAvailableSavedGames();
		achievementsManager.Init();
		loadedServices++;
	}

	private void OnConnectionResult(CEvent e){
		GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;

		GoogleAnalytics.Client.SendEventHit("Google Play", "Events", "OnConnectionResult: " + result.code, -1);	
		Debug.Log("OnConnectionResult: " + result.code + ", " + loadedServices);

		// If sign-in is cancelled and no account is stored, the first device account is used.
		if(result.code == GP_ConnectionResultCode.CANCELED && savedGames.GetActualAccount() == null && GetDeviceAccounts().Length > 0)
			savedGames.SetActualAccount(GetDeviceAccounts()[0]);

		// The first cancel only sets the flag; a second cancel sets loadedServices to 10.
		if(result.code == GP_ConnectionResultCode.CANCELED){

			if(canceled){
				loadedServices = 10;
			}

			canceled = true;
		}

		
	}
	
	public void ActionAvailableGameSavesLoaded(GooglePlayResult res) {
		if(res.isSuccess) {			
			
			Debug.Log ("ActionAvailableGameSavesLoaded: " + GooglePlaySavedGamesManager.instance.AvailableGameSaves.Count);



			foreach(GP_SnapshotMeta meta in GooglePlaySavedGamesManager.instance.AvailableGameSaves){

				Debug.Log(meta.Title + ": " + meta.Description);
			}

			//And then try to load the game
			GooglePlaySavedGamesManager.instance.LoadSpanshotByName("DWZ_gplay");
			
		
				
		} else {
			Debug.Log("ActionAvailableGameSavesLoaded: " + res.message);
		}
	}


	/// <summary>
	/// A non-empty snapshot replaces the current account's save, and its quality level is applied.
	/// Whether or not that succeeded, player data is refreshed, the prefs are written and
	/// loadedServices goes up by one.
	/// </summary>
	private void ActionGameSaveLoaded(GP_SpanshotLoadResult result) {

		GoogleAnalytics.Client.SendEventHit("Google Play", "Events", "ActionGameSaveLoaded: " + result.message, -1);

		if(result.isSuccess && result.Snapshot.bytes != null && result.Snapshot.bytes.Length > 0) {
			


			byte[] bytes = result.Snapshot.bytes;

			SaveGame gplaySave = Utils.Load<SaveGame>(bytes);

			

			savedGames.UpdateSavedGame(gplaySave);

			SetGraphics(GetActualSave().GetSelectedGraphics(), true);

		}

		savedGames.UpdatePlayerData();
		
		WriteSavePref();

		loadedServices++;
	}

	private void ActionGameSaveResult(GP_SpanshotLoadResult result) {

		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

		GoogleAnalytics.Client.SendEventHit("Google Play", "Events", "ActionGameSaveResult: " + result.message, -1);
	}

	/// <summary>
	/// Of two conflicting snapshots, the one whose save reports more money wins; on a tie the local
	/// snapshot is kept.
	/// </summary>
	private void ActionConflict(GP_SnapshotConflict result) {

		GoogleAnalytics.Client.SendEventHit("Google Play", "Events", "ActionConflict", -1);

		GP_Snapshot mySnapshot = result.Snapshot;
		GP_Snapshot conflictSnapshot = result.ConflictingSnapshot;
		
		
		GP_Snapshot resolvedVersion = mySnapshot;
		
		SaveGame current =  Utils.Load<SaveGame>(mySnapshot.bytes);
		SaveGame conflict = Utils.Load<SaveGame>(conflictSnapshot.bytes);

		if(conflict.GetMoneyValue() > current.GetMoneyValue()){
			resolvedVersion = conflictSnapshot;
		}

		result.Resolve(resolvedVersion);
	}
	
	/// <summary>
	/// Only the first account list starts loading and login; later lists are ignored once
	/// savedGames exists.
	/// </summary>
	private void ActionAvailableDeviceAccountsLoaded(List<string> accounts) {
		if(savedGames == null)
		{
			LoadGame(accounts);
			Login(savedGames.GetActualAccount());
		}
	}
	

	public void clearDefaultAccount(){
		GooglePlusAPI.instance.ClearDefaultAccount();
	}

	public bool CanDaily(){

		return GetActualSave().CanDaily();
	}

	public bool UseDaily(){

		return GetActualSave().UseDaily();
	}

	public bool CanGift(){

		return GetActualSave().CanGift();

	}

	/// <summary>
	/// Toggles the banner. It shows the banner if the save has it off and hides it if on, then
	/// stores the flipped flag.
	/// </summary>
	public void SetBanner(){
		SaveGame sg = GetActualSave();

		bool banOn = sg.GetBanner();
	

		if(banOn) {
			banner.Hide();	
			GoogleAnalytics.Client.SendEventHit("Advertisement", "Admob", "Banner Hide", -1);
		}

		else {
			banner.Show();
			GoogleAnalytics.Client.SendEventHit("Advertisement", "Admob", "Banner Show", -1);
		}

		sg.SetBanner(!banOn);
	}


	public void PopUp(){
		GoogleAnalytics.Client.SendEventHit("Advertisement", "Admob", "Trying PopUp", -1);

		GoogleMobileAd.ShowInterstitialAd();
	}

	public void Video(){
		GoogleAnalytics.Client.SendEventHit("Advertisement", "UnityAds", "Trying Video", -1);
		
		// The flag set next lets a later PlayMinigame call start a minigame.
		UnityAdsHelper.ShowAd("rewardedVideoZone", true);

		waitingForVideo = true;
	}

	public void Gift(){

		achievementsManager.SendGiftRequest();

	}

	public bool HasExtraLife(){
		return extraLife;
	
	}

	/// <summary>
	/// Records whether the extra life was granted; only a true value calls BuyExtraLife on the
	/// save.
	/// </summary>
	public void ExtraLife(bool ok){

		extraLife = ok;

		if(ok){

			GetActualSave().BuyExtraLife();

		}

		
	}

	void OnBannerClicked(GoogleMobileAdBanner banner){
		GoogleAnalytics.Client.SendEventHit("Advertisement", "Admob", "Banner Click", -1);

		GetActualSave().Click();
	}


	public bool isVideoLoaded(){


		return UnityAdsHelper.isReady("rewardedVideoZone");
	}

	public bool IsPopUpLoaded(){

		return popUpLoaded;
	}

	void OnInterstitialLoaded(){
		popUpLoaded = true;

		GoogleAnalytics.Client.SendEventHit("Advertisement", "Admob", "PopUp Loaded", -1);
	}

	void OnInterstitialOpened(){
		GetActualSave().PopUp();

		waitingForPopUp = true;

		GoogleAnalytics.Client.SendEventHit("Advertisement", "Admob", "PopUp Open", -1);

	}
	
	/// <summary>
	/// Closing clears popUpLoaded, so Update requests the next interstitial. PlayMinigame then
	/// runs, and it only plays if the opening set waitingForPopUp.
	/// </summary>
	void OnInterstitialClosed(){		
		popUpLoaded = false;

		GoogleAnalytics.Client.SendEventHit("Advertisement", "Admob", "PopUp Closed", -1);

		this.PlayMinigame();		
	}

	public void CancelWaiting(){
		waitingForPopUp = false;
		waitingForVideo = false;
	}
	

	/// <summary>
	/// A click-through is counted in the save and also forces the interstitial to load again.
	/// </summary>
	void OnInterstitialLeftApplication(){
		GetActualSave().Click();
		popUpLoaded = false;

		GoogleAnalytics.Client.SendEventHit("Advertisement", "Admob", "PopUp Click", -1);
	}

	public void ShowAchivmentsUI(){

		GoogleAnalytics.Client.SendEventHit("Google Play", "ShowAchivmentsUI", string.Empty, -1);

		GooglePlayManager.instance.showAchievementsUI();

	}

	public void ShowLeaderBoardsUI(){

		GoogleAnalytics.Client.SendEventHit("Google Play", "ShowLeaderBoardsUI", string.Empty, -1);

		GooglePlayManager.instance.showLeaderBoardsUI();

	}

	/// <summary>
	/// A minigame plays only if a popup or video wait is pending and an enabled Minigames object is
	/// found. The waits are cleared either way.
	/// </summary>
	public void PlayMinigame(){
		if(waitingForPopUp || waitingForVideo){
			Minigames minigames = FindObjectOfType<Minigames>();

			if(minigames && minigames.enabled){
				minigames.Play();
			}
		}

		CancelWaiting();
	}

	/// <summary>
	/// Removes each Google Play handler that EnableGPlayEvents added, after checking that the
	/// service exists.
	/// </summary>
	void OnDestroy(){


		if(GooglePlayConnection.HasInstance){

			GooglePlayConnection.instance.removeEventListener("player_connected", OnPlayerConnected);
			GooglePlayConnection.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);	
			GooglePlayConnection.instance.removeEventListener("connection_result_received", OnConnectionResult);	
		}
		
		if(GooglePlaySavedGamesManager.HasInstance){
			GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
			GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
			GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
		}

		if(GooglePlayManager.HasInstance){
			GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= ActionAvailableDeviceAccountsLoaded;
		}
	}

}
