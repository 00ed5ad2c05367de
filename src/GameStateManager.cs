/*
 * Tracks the current game state and reacts to changes. SwitchState stores the state, builds its
 * StatesBase through GameStates.Factory, reports the loaded scene to Google Analytics, and plays
 * the state's BGM. Pausing or quitting the app saves the play data, and resuming reports the scene
 * again.
 */
using UnityEngine;


/// <summary>
/// ゲーム状態管理
/// </summary>
public class GameStateManager : SingletonDontDestroyOnLoadMonoBehaviour<GameStateManager>
{
    public GameStates.State currentState { get; private set; }

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        //fpsを設定する
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {

    }

    //ここで制御
    public void SwitchState(GameStates.State gameState)
    {
        this.currentState = gameState;
        StatesBase state = GameStates.Factory(gameState);

        //--- GA
        SingletonMonoBehaviour<GAManager>.Instance.TrackScreenView(Application.loadedLevelName);
        this.SwitchBGM(state);
    }

    //BGM切り替え
    private void SwitchBGM(StatesBase gameState)
    {
        // A null BGMName leaves whatever music is playing untouched.
        if (gameState.BGMName != null)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(gameState.BGMName);
            SingletonMonoBehaviour<AudioManager>.Instance.SetUpSoundIsEnable();
        }
    }

    //中断時、復帰時
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            // Saving on pause keeps progress if the OS kills the app in the background.
            this.OnSuspend();
            Debug.Log("バックグラウンドに移行");
        }
        else
        {
        	this.OnResume();
            Debug.Log("バックグラウンドから復帰");
        }
    }
    void OnApplicationQuit()
    {
        this.OnSuspend();
    }

    void OnResume()
    {
        //GA
        SingletonMonoBehaviour<GAManager>.Instance.TrackScreenView(Application.loadedLevelName);
    }

    void OnSuspend()
    {
        SaveLoad.Save(PersonalData.playData);
    }
}
