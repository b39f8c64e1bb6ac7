/*
 * Runs one level as a scene-wide singleton. A prepare phase builds the chosen map, character and
 * optional vehicle. StartPush launches the physics run from the power bar. The run ends by a
 * 90-second timeout or by the countdown that EndMove starts. The state value decides which calls
 * have effect: the prop, character and vehicle pickers need PREPARE, and scoring needs SIMULATING.
 * During a run, progress toward the current goal collects in a temporary amount, which EndGame
 * merges into PlayerData and checks. ResetPose tears the scene down and calls PrepareGame again,
 * so PrepareGame must reset every per-run field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using SimpleJSON;

public class GameplayController : MonoBehaviour {
    /* components */
    public CameraFollow Camera;

    /* props */
    private Stickman _stickman;
    public PowerBar pBar;
    /// <summary>
    /// Set in Awake. Map reaches the controller through this static field, so the scene should hold
    /// one controller.
    /// </summary>
    public static GameplayController instance;
    public IngameUI gameUI;
    public PropsUI propsUI;
    public ShopUI charUI;
    public ShopUI vehicleUI;
    public ParticleController particleCtrller;
    public FlyingText countText;
    /// <summary>
    /// ShowMap searches this array by MapID, so the order of entries does not matter.
    /// </summary>
    public Map[] ListMapPrefabs;

    public Vehicle[] ListVehicle;
    public Props[] ListProps;
    public Stickman[] ListCharacter;
    /// <summary>
    /// Map ID taken from GameConfig in Start. EndGame also uses it to choose the coin divisor.
    /// </summary>
    private int _selectedID;
    private int _currrentSelectChar;

    private GameState.State _currentState;
    /// <summary>
    /// Poses for the current vehicle, filtered from _poseRawData. currentPose indexes this list and
    /// the matching stickPos arrays.
    /// </summary>
    private List<StickManPose> _listStickPose = new List<StickManPose>();
    private JSONArray _poseRawData = new JSONArray();
    /// <summary>
    /// Seconds after StartPush before Update forces EndGame.
    /// </summary>
    private float _simulateDuration = 90f;

    private PlayerScore score;
    public int coinsCollected;

    /// <summary>
    /// components
    /// </summary>
    private Map currentMap;

    private int currentPose;
    private Vehicle _vehicle;

    public Vehicle Vehicle {
        get {
            return _vehicle;
        }
        set {
            _vehicle = value;
        }
    }

    /// <summary>
    /// -1 means no vehicle. The value is kept across ResetPose, so the same vehicle is rebuilt for
    /// the next run.
    /// </summary>
    private int _currentSelectVehicle = -1;
    private Goal _currentGoal;
    private bool _isBestScore;
    private float startTime;

    /// <summary>
    /// Holds one prop per prop place, indexed by orderInMap. It is filled on the first map load and
    /// read back on later loads.
    /// </summary>
    public List<Props> listPlacedProps = new List<Props>();

    /// <summary>
    /// Number of end countdowns that StartMove may still cancel; see StartCountEndGame.
    /// </summary>
    private int _endMoveCount = 4;
    public PanelEndGame panelEnd;
    public GameObject uiobjects;
    public GameObject GroupBar;
    public GameObject ButtonPause;
    public GameObject buttonAds;
    public GameObject GroupPrepare;
    public GameObject GroupSimulate;

    public CloudGene level0, level1, level2;

    private bool overviewing;
    public GameObject groupHideOverview;

    #region UNITY CALLBACK

    private void Awake() {
        instance = this;
        Application.targetFrameRate = 90;
    }

    private void Start() {
        var textAsset = Resources.Load("StickManPose") as TextAsset;
        // If the asset is missing, _poseRawData stays an empty array and LoadPose finds no poses.
        if(textAsset!=null)
            _poseRawData = JSONNode.Parse(textAsset.text) as JSONArray;
        // A fixed step of 0.018 s gives about 55.6 physics steps per second.
        Time.fixedDeltaTime = 0.018f;

        score = new PlayerScore();

        

        // Without a GameConfig instance nothing is spawned and the scene is never prepared.
        if (GameConfig.instance != null) {
            _selectedID = GameConfig.instance.connectedMapID;

            PrepareGame();
        }

        gameUI.ShowCoin();
    }   

    private void Update() {
        if (Input.GetKeyDown(KeyCode.B)) {
            uiobjects.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.A)) {
            Eject();
        }

        // Time.time is scaled time. Example: StartPush at t=10 forces EndGame once t passes 100,
        // but only while still SIMULATING, so an end countdown in progress is not interrupted.
        if (Time.time - startTime > _simulateDuration && CheckState(GameState.State.SIMULATING)) {
            EndGame();
        }
    }
    #endregion

    #region INTERNAL METHODS

    private void PrepareGame() {
		// Must run first, because CloudGenerate, getMapBestScore and the prop calls below all read
		// currentMap.
		ShowMap(_selectedID);

        panelEnd.HidePanelEndGame();

        CloudGenerate();
        GroupBar.SetActive(true);
        ButtonPause.SetActive(true);

        ChangeState(GameState.State.PREPARE);

        ShowGroupPrepare();

        // Cancels a countdown left over from an earlier run, so it cannot call EndGame on the new
        // one.
        StopAllCoroutines();

        particleCtrller.StopInitFireWorks();

        score.Reset();
        coinsCollected = 0;
        _isBestScore = false;
        // CleanArea already destroyed the previous vehicle. Clearing the reference stops
        // SelectVehicle from destroying it a second time.
        _vehicle = null;

        // The stickman is spawned before SelectVehicle, which returns early without a stickman and
        // positions it through SetDollPose.
        _stickman = Instantiate(ListCharacter[_currrentSelectChar], Vector3.zero, Quaternion.identity);
        _stickman.transform.position = Vector3.zero;


        // The ID equals the current one, so isNewSelect is false. The cached poses and currentPose
        // are reused unless the list is still empty.
        SelectVehicle(_currentSelectVehicle);

        Camera.TimeZoom = 0.5f;
        Camera.Target = _stickman.TransformToFollow;
        Camera.IsFollowTarget = true;
        Camera.SetPositionToTarget();
        gameUI.ShowScore(score.TotalScore, getMapBestScore());
        pBar.HideReset();

        // Switching the map off and on reruns OnDisable/OnEnable on it and its children before the
        // saved props are placed again.
        currentMap.gameObject.SetActive(false);
        currentMap.gameObject.SetActive(true);
        currentMap.RePlaceProps();

        ShowAdsButton();

        // Goal level, goal type (the progress byte) and once-only flag come from PlayerData. The
        // goal is shown with the default 3 s timer.
        CreateGoal(PlayerData.CurrentLevelGoal, PlayerData.CurrentLevelProgress, PlayerData.CurrentLevelIsOnce == 1);

        /// set temporary played amount
        PlayerData.TemporaryPlayedAmount = 0f;

        StartRecordGame();

        _endMoveCount = 4;
    }

    public void StartPush() {
        // A second push during a run is ignored.
        if (_stickman.IsSimulating) {
            return;
        }
        buttonAds.SetActive(false);
        Camera.TimeZoom = 0.005f;

        ChangeState(GameState.State.SIMULATING);
        pBar.HideStart();
        ShowGroupSimulate();

        // The stickman and the vehicle are launched with the same power bar value.
        _stickman.StartSimulate(pBar.Value);
        if (this.Vehicle != null) {
            this.Vehicle.StartSimulate(pBar.Value);
        }

        // Starts the timeout that Update checks.
        startTime = Time.time;
    }

    private void EndGame() {

        StopRecordGame();

        HideGroups();
        GroupBar.SetActive(false);
        ButtonPause.SetActive(false);

        // Worked example: TotalScore 9000 with 2 coins collected gives 9000/45 = 200 plus 20, so
        // 220 coins on this branch. The other branch gives 9000/50 = 180 plus 20, so 200.
        if ((_selectedID == 0 || _selectedID == 1 || _selectedID == 2) && (_currentSelectVehicle == -1 || _currentSelectVehicle == 1 || _currentSelectVehicle == 2 || _currentSelectVehicle == 3 || _currentSelectVehicle == 4)) {
            PlayerData.Coin += (int)(score.TotalScore / 45f) + coinsCollected * 10;
        } else {
            PlayerData.Coin += (int)(score.TotalScore / 50f) + coinsCollected * 10;
        }
        gameUI.ShowCoin();


        buttonAds.SetActive(false);
        if (_vehicle != null) {
            // When there is no vehicle, the vehicle break count is passed as 0.
            panelEnd.OpenPanelEndGame(score, (int)_stickman.TotalAirTime, _stickman.TotalFlipCount, _stickman.TotalBoneBreaksCount, _vehicle.TotalBreakCount, _selectedID, _currentSelectVehicle, coinsCollected);
        } else {
            panelEnd.OpenPanelEndGame(score, (int)_stickman.TotalAirTime, _stickman.TotalFlipCount, _stickman.TotalBoneBreaksCount, 0, _selectedID, _currentSelectVehicle, coinsCollected);
        }

        // Fireworks play only if addScore beat the map best during this run.
        if (_isBestScore) {
            particleCtrller.StartInitFireWorks();
        }

        HideGroups();

        // Top speed counts only when the current goal is Velocity. The cast to long drops the
        // fraction.
        AddGoal((long)_stickman.MaxVelo, GoalType.Velocity);
        // Goals that are not once-only keep adding up across runs until CheckGoal resets the
        // total.
        PlayerData.CurrentLevelPlayedAmount += PlayerData.TemporaryPlayedAmount;

        gameUI.ShowGoal(0f, _currentGoal);

        // On success CheckGoal adds the reward, advances the level data and zeroes the played
        // amount.
        var completedOrNot = CheckGoal(PlayerData.CurrentLevelPlayedAmount, _currentGoal);


        ChangeState(GameState.State.ENDGAME);

        if (completedOrNot == true){
            // CheckGoal has already added the reward; only the shown balance is refreshed here.
            gameUI.ShowCoin();
            // Invoke finds the method by its name string, so renaming LoadNewGoalData silently
            // stops the new goal from appearing 2 seconds later.
            Invoke("LoadNewGoalData", 2f);
        }
    }

    private void LoadNewGoalData()
    {
        // Timer 0, unlike the 3 s used by PrepareGame.
        CreateGoal(PlayerData.CurrentLevelGoal, PlayerData.CurrentLevelProgress, PlayerData.CurrentLevelIsOnce == 1, timer : 0f);
    }

    public void ResetPose() {
        // Old objects must be destroyed before PrepareGame spawns the new ones.
        CleanArea();
        PrepareGame();
    }

    private void CleanArea() {
        Destroy(_stickman.gameObject);

        if (this.Vehicle != null) {
            Destroy(_vehicle.gameObject);
        }

        particleCtrller.Clear();
    }

    private void ShowMap(int id) {
        // True only when no map existed yet. Later loads restore props from listPlacedProps
        // instead of recording them.
        bool isNew = true;
        Debug.Log("ShowMap " + id);
        if (currentMap != null && currentMap.gameObject != null) {
            Destroy(currentMap.gameObject);
            isNew = false;
        }

        // Analytics errors are swallowed so they never break map loading.
        try {
            FirebaseAnalytics.LogEvent("map_" + id);
        }
        catch (System.Exception) { }

        // The first prefab whose MapID matches is used.
        for (int i = 0; i < ListMapPrefabs.Length; i++) {
            if (ListMapPrefabs[i].MapID == id) {
                Debug.Log("create map");
                currentMap = Instantiate(ListMapPrefabs[i]);
                currentMap.transform.position = Vector3.zero;
                var propPlaceCount = currentMap.ShowMap(isNew);
                // The prop button appears only if the map has at least one prop place.
                gameUI.ShowPropButton(propPlaceCount > 0);
                return;
            }
        }
    }

    private void ResetPoseData() {
        _listStickPose.Clear();
        currentPose = 0;
    }

    public void LoadPose(int vehicleID, bool isNewVehicle) {
        // The list is rebuilt only when the vehicle changed or nothing is cached yet. Entries
        // whose "Vehicle" field equals vehicleID are kept, and -1 selects the poses without a
        // vehicle.
        if (isNewVehicle || _listStickPose.Count == 0) {
            ResetPoseData();
            for (int i = 0; i < _poseRawData.Count; i++) {
                var pose = _poseRawData[i];
                if (pose["Vehicle"].AsInt == vehicleID) {
                    StickManPose sPose = new StickManPose(pose);
                    _listStickPose.Add(sPose);
                }
            }
        }
        SetDollPose();
    }


    private void SetDollPose() {
        // currentPose also indexes stickPos on the vehicle or the stickman, so those arrays need
        // at least as many entries as the pose list.
        _stickman.SetPose(_listStickPose[currentPose]);
        if (_vehicle != null) {
            _stickman.ArrowEnd.gameObject.SetActive(false);
            _stickman.transform.position = _vehicle.stickPos[currentPose];
        } else {
            _stickman.ArrowEnd.gameObject.SetActive(true);
            _stickman.transform.position = _stickman.stickPos[currentPose];
        }
    }

    public void NextPose() {
        if (_stickman == null) {
            return;
        }

        if (_stickman.IsSimulating) {
            return;
        }

        // Wraps around. With 3 poses, index 2 goes to 0.
        if (currentPose >= _listStickPose.Count - 1) {
            currentPose = 0;
        } else {
            currentPose++;
        }
        SetDollPose();
    }

    public void PrevPose() {
        if (_stickman == null) {
            return;
        }

        if (_stickman.IsSimulating) {
            return;
        }

        // Wraps backwards. With 3 poses, index 0 goes to 2.
        if (currentPose <= 0) {
            currentPose = _listStickPose.Count - 1;
        } else {
            currentPose--;
        }
        SetDollPose();
    }

    public void EndMove() {
        // COUNTENDGAME stops scoring and the Update timeout. Any running countdown is replaced by
        // a fresh one.
        ChangeState(GameState.State.COUNTENDGAME);
        StopAllCoroutines();
        StartCoroutine(StartCountEndGame());
    }

    public void StartMove() {
        // Each countdown that reaches "3" uses up one of the 4. After that, StartMove no longer
        // cancels, and the running countdown ends the game.
        if(_endMoveCount <= 0)
            return;
        ChangeState(GameState.State.SIMULATING);
        // Stops the countdown coroutine, so play continues.
        StopAllCoroutines();
    }

    public void Eject() {
        if (_stickman == null) {
            return;
        }

        _stickman.Eject();
    }

    public void SelectVehicle(int vehicleID) {
        if (_stickman == null) {
            return;
        }

        // The vehicle cannot be changed during a run.
        if (_stickman.IsSimulating) {
            return;
        }
        if (_vehicle != null) {
            Destroy(_vehicle.gameObject);
        }
        _vehicle = null;
        bool isNewSelect = false;
        // isNewSelect is true only when the ID changes. It makes LoadPose rebuild the pose list
        // and reset currentPose to 0.
        if (_currentSelectVehicle != vehicleID) {
            isNewSelect = true;
            _currentSelectVehicle = vehicleID;

        }

        if (vehicleID == -1) {
            _stickman.transform.position = Vector3.zero;
            LoadPose(vehicleID, isNewSelect);
        } else {
            for (int i = 0; i < ListVehicle.Length; i++) {
                // Every prefab with a matching ID is spawned. Each one replaces _vehicle and
                // reloads poses.
                if (ListVehicle[i].vehicleID == vehicleID) {
                    var v = Instantiate(ListVehicle[i]);
                    v.transform.position = Vector3.zero;
                    _vehicle = v;

                    LoadPose(vehicleID, isNewSelect);
                }
            }
        }
        
        // Hides the picker whichever branch ran.
        vehicleUI.HideUI();       
    }

    public void addScore(int amount, PlayerScore.ScoreType type) {
        // Points outside SIMULATING are dropped, including those during the end countdown.
        if (!CheckState(GameState.State.SIMULATING)) {
            return;
        }
        score.AddScore(amount, type);
        // AddGoal counts only when its type matches the current goal. So one score event can feed
        // a Score, ScoreWithoutVehicle or ScoreAlive goal.
        AddGoal(amount, GoalType.Score);
        if (_vehicle == null) {
            AddGoal(amount, GoalType.ScoreWithoutVehicle);
        }

        if (_stickman.IsAlive) {
            AddGoal(amount, GoalType.ScoreAlive);
        }

        // The map best is saved as soon as it is beaten, not at the end of the run.
        if (score.TotalScore > getMapBestScore()) {
            setMapBestScore(score.TotalScore);

            _isBestScore = true;
        }
        gameUI.ShowScore(score.TotalScore, getMapBestScore());
    }
    #endregion

    #region COUNTING DOWN

    /// <summary>
    /// Timeline in scaled time: after 1 s "3" appears and uses one of _endMoveCount, after 2 s "2",
    /// after 3 s "1", and after 4 s EndGame. StartMove or EndMove can stop it earlier through
    /// StopAllCoroutines.
    /// </summary>
    IEnumerator StartCountEndGame() {
        yield return new WaitForSeconds(1f);
        CreatCountText("3");
        _endMoveCount--;

        yield return new WaitForSeconds(1f);
        CreatCountText("2");

        yield return new WaitForSeconds(1f);
        CreatCountText("1");

        yield return new WaitForSeconds(1f);
        EndGame();
    }
    #endregion

    #region STATE

    private void ChangeState(GameState.State newState) {
        _currentState = newState;
    }

    public bool CheckState(GameState.State checkingState) {
        return _currentState == checkingState;
    }

    #endregion

    #region PROPS

    public void StartProp() {
        // Props can be edited only in PREPARE.
        if (!CheckState(GameState.State.PREPARE))
            return;

        HideGroups();
        currentMap.ShowPropPlace();

        // Clearing the target stops the camera following, so the tween can move it.
        Camera.Target = null;

        float time = 0.5f;
        // The camera moves to the map centre at z -10 over 1 s, while the ortho size tweens over
        // 0.5 s.
        iTween.MoveTo(Camera.gameObject, currentMap.centerMap + new Vector3(0, 0, - 10), time * 2);

        var h = new Hashtable();
        h.Add("from", Camera.OrthoSize);
        h.Add("to", currentMap.PropCameraOrtho);
        h.Add("time", time);
        h.Add("easetype", iTween.EaseType.easeInOutQuad);
        // iTween calls OnCameraMoving by name on this object, so renaming that method breaks the
        // zoom.
        h.Add("onupdate", "OnCameraMoving");
        iTween.ValueTo(gameObject, h);

        pBar.StartProp();
    }

    public void PlaceProp(int propID, PropPlace place)
    {
        // GetProps returns null for an unknown ID, and that null is passed on as is.
        place.PlaceProp(GetProps(propID));
    }

    /// <summary>
    /// Linear search that returns the first prop with the ID, or null if none has it.
    /// </summary>
    public Props GetProps(int propID) {
        for (int i = 0; i < ListProps.Length; i++) {
            if (ListProps[i].propID == propID)
                return ListProps[i];
        }
        return null;
    }

    public void DoneProp()
    {
        // The camera follows the stickman again.
        Camera.Target = _stickman.TransformToFollow;
        currentMap.HidePropPlace();
        pBar.DoneProp();
        ShowGroupPrepare();
    }

    private void OnCameraMoving(float updatingValue) {
        Camera.OrthoSize = updatingValue;
    }
    #endregion


    #region SELECT CHARACTER

    public void StartCharacter() {
        if (!CheckState(GameState.State.PREPARE))
            return;

        charUI.ShowSelectUI();
    }

    public void StartVehicle() {
        if (!CheckState(GameState.State.PREPARE))
            return;

        vehicleUI.ShowSelectUI();
    }

    public void SelectCharacter(int charID) {
        // Replaces the stickman but keeps the vehicle and the cached poses. LoadPose with false
        // reuses currentPose, so the new character takes the same pose.
        Destroy(_stickman.gameObject);
        _currrentSelectChar = charID;
        _stickman = Instantiate(ListCharacter[_currrentSelectChar], Vector3.zero, Quaternion.identity);
        _stickman.transform.position = Vector3.zero;

        LoadPose(_currentSelectVehicle, false);
        Camera.Target = _stickman.TransformToFollow;
        Camera.IsFollowTarget = true;
        Camera.SetPositionToTarget();
        charUI.HideUI();
    }

    #endregion


    public void HideEject() {
        GroupSimulate.SetActive(false);
    }
    #region SHOW GROUP

    private void ShowGroupPrepare() {
        GroupPrepare.SetActive(true);
        GroupSimulate.SetActive(false);
    }

    private void ShowGroupSimulate() {
        // The simulate group is shown only when a vehicle is present. Without one, both groups are
        // hidden.
        if (_vehicle != null) {
            GroupPrepare.SetActive(false);
            GroupSimulate.SetActive(true);
        } else {
            HideGroups();
        }
    }

    private void HideGroups() {
        GroupPrepare.SetActive(false);
        GroupSimulate.SetActive(false);
    }
    #endregion


    private void CreatCountText(string content) {
        // Spawns the text 1.5 units above the camera centre at z -2.5.
        FlyingText flyingText = Instantiate(countText, new Vector3(Camera.transform.position.x, Camera.transform.position.y + 1.5f, -2.5f), Quaternion.identity);
        flyingText.TextMesh.text = content;
    }

    private void CloudGenerate() {
        // Fits the three cloud layers to the current map's centre and bounds, so currentMap must
        // already be set.
        var center = currentMap.centerMap;
        var bound = currentMap.mapBound;
        level0.RePosition(center, bound);
        level1.RePosition(center, bound);
        level2.RePosition(center, bound);
    }


    #region GOAL

    private void CreateGoal(int currentLevel, byte currentProg, bool isOnce, float timer = 3f) {

        // The progress byte is cast straight to GoalType. CheckGoal keeps progress within 1 to 12.
        _currentGoal = new Goal((GoalType)currentProg, currentLevel, isOnce);
        gameUI.ShowGoal(timer, _currentGoal);
    }

    /// <summary>
    /// check for goal data and move level up
    /// </summary>
    /// <returns></returns>
    private bool CheckGoal(float amount, Goal goal) {
        // Progress runs 1 to 12 within a level. Example: level 3 at progress 12 becomes level 4 at
        // progress 1, while progress 5 becomes 6.
        if (goal.CheckForComplete(amount)) {
            PlayerData.Coin += goal.Reward;

            // goal achieved!
            if (PlayerData.CurrentLevelProgress < 12) {
                PlayerData.CurrentLevelProgress++;
            } else {
                PlayerData.CurrentLevelGoal++;
                PlayerData.CurrentLevelProgress = 1;
            }

            // Progress 7 is always once-only. Otherwise Random.Range with int bounds (0, 2) gives
            // 0 or 1.
            if (PlayerData.CurrentLevelProgress == 7) {
                PlayerData.CurrentLevelIsOnce = 1;
            } else {
                PlayerData.CurrentLevelIsOnce = (byte)Random.Range(0, 2);
            }

            PlayerData.CurrentLevelPlayedAmount = 0;
            return true;
        }

        // On failure, a once-only goal loses its progress, while cumulative goals keep their
        // total.
        if (PlayerData.CurrentLevelIsOnce == 1) {
            PlayerData.CurrentLevelPlayedAmount = 0;
        }
        return false;
    }


    public void AddGoal(float amount, GoalType type) {
        // Amounts of any other type are discarded.
        if (type == _currentGoal.Type) {
            PlayerData.TemporaryPlayedAmount += amount;
        }
    }

    #endregion


    #region REPLAY
    public void StartRecordGame() {

    }

    public void StopRecordGame() {

    }

    public void ReplayPrevious() {
    }

    public void SaveReplayToDevice() {
    }

    #endregion


    #region HELPERS

    private long getMapBestScore() {
        int mapID = currentMap.MapID;
        // The best score is stored per map and indexed by MapID, so LevelBest needs an entry for
        // every map ID.
        return PlayerData.LevelBest[mapID];
    }

    private void setMapBestScore(long value) {
        int mapID = currentMap.MapID;
        var bestScores = PlayerData.LevelBest;
        bestScores[mapID] = value;
        // Assigning the array back makes the LevelBest property setter run.
        PlayerData.LevelBest = bestScores;
    }

    public void RungRungRung() {
        // Reads GameConfig.instance, so it needs a GameConfig in the scene.
        if (GameConfig.instance.vibrate == true) {
            Handheld.Vibrate();
        }
    }
    #endregion

    #region ADS SYSTEM

    public void ShowAdsButton() {
        buttonAds.SetActive(true);       
    }

    public void HideAdsButton() {
        buttonAds.SetActive(false);

    }

#endregion
    public void Overview()
    {
        // Works as a toggle. The first call leaves follow mode and frames the whole map, the next
        // call restores the hidden UI and the follow target.
        if (!overviewing)
        {
            overviewing = true;
            groupHideOverview.SetActive(false);
            GroupBar.SetActive(false);

            Camera.Target = null;

            float time = 0.5f;
            // Same camera move and zoom as StartProp, but to the overview centre and ortho size.
            iTween.MoveTo(Camera.gameObject, currentMap.centerMapOverview + new Vector3(0, 0, -10), time * 2);

            var h = new Hashtable();
            h.Add("from", Camera.OrthoSize);
            h.Add("to", currentMap.OverviewCameraOrtho);
            h.Add("time", time);
            h.Add("easetype", iTween.EaseType.easeInOutQuad);
            h.Add("onupdate", "OnCameraMoving");
            iTween.ValueTo(gameObject, h);
        }
        else
        {
            overviewing = false;
            groupHideOverview.SetActive(true);
            GroupBar.SetActive(true);
            Camera.Target = _stickman.TransformToFollow;
        }
    }

   
}
