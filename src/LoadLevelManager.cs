/*
 * Scene loader that is kept alive across scenes. The public Load methods pass fixed scene names to
 * MadLevel.LoadLevelByName. The private coroutine loads a scene asynchronously with activation
 * held back, fades out, activates the scene, fades back in and then runs onFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadLevelManager : SingletonDontDestroyOnLoadMonoBehaviour<LoadLevelManager>
{
	AsyncOperation loading;

	public List<EventDelegate> onFinished = new List<EventDelegate>();
	List<EventDelegate> m_Temp;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void LoadStageSelectScene()
	{
		MadLevelManager.MadLevel.LoadLevelByName ("StageSelect");
	}

	public void LoadGameScene()
	{
		MadLevelManager.MadLevel.LoadLevelByName ("ColoGame");
	}

	public void LoadGameClearScene()
	{
		MadLevelManager.MadLevel.LoadLevelByName ("GameClear");
	}

	public void LoadTitleScene()
	{
		MadLevelManager.MadLevel.LoadLevelByName ("Title");
	}
	
	public void LoadChacterSelect()
	{
		MadLevelManager.MadLevel.LoadLevelByName ("CharacterSelect");
	}

	public void LoadShop()
	{
		MadLevelManager.MadLevel.LoadLevelByName ("Shop");
	}
	
	public void LoadLevelAssignedScene()
	{
	}
	
	IEnumerator LoadLevelAssignedScene( string sceneName  )
	{
		loading = Application.LoadLevelAsync( sceneName );

		loading.allowSceneActivation = false;
		
		// While allowSceneActivation is false, Unity stops reporting progress at 0.9, so reaching
		// it means loading is done but the scene is not yet shown.
		while ( loading.progress < 0.9f )
		{
			Debug.Log("loading:" + loading.progress);
			yield return 0;
		}

		WaitForFadeTime();
	}
	
	void WaitForFadeTime()
	{
		// The scene is activated only inside the first fade's callback, and the second fade's
		// callback runs the delegates, so the steps happen strictly one after another.
		SingletonMonoBehaviour<Fader>.Instance.Fade(false, Color.black, 1f, 0f, () =>{
			
			//フェードアウトが完了したらシーン切り替え
			loading.allowSceneActivation = true;
			
			SingletonMonoBehaviour<Fader>.Instance.Fade(true, Color.black, 1f, 0f, () =>
			{
				
				OnCompleteSceneLoad();
				
			});
			
		});
	}
	
	/// <summary>
	/// onFinished is swapped for a fresh list before executing, so delegates added while they run
	/// go into the new list. Afterwards, the delegates not marked oneShot are added back.
	/// </summary>
	void OnCompleteSceneLoad()
	{
		//終了時イベントの存在確認
		if (onFinished != null)
		{
			
			//temp変数への移管
			m_Temp = onFinished;
			
			//元のresult変数を初期化
			onFinished = new List<EventDelegate>();
			
			//OneShotのEventDelegateを実行する
			EventDelegate.Execute(m_Temp);
			
			//OneShotでないイベントを再度登録する
			for (int i = 0; i < m_Temp.Count; ++i)
			{
				EventDelegate ed = m_Temp[i];
				if (ed != null && !ed.oneShot)
					EventDelegate.Add(onFinished, ed, ed.oneShot);
			}
			
			//temp変数の初期化
			m_Temp = null;
			
		}
	}
}
