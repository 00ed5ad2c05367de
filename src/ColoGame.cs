/*
 * Runs one stage scene. It loads a stage prefab under the stage area, builds pans from the pointer
 * input, counts them and, when the stage reports clear, works out stars and rewards and saves play
 * data. A drag whose ends are far enough apart becomes a stretched pan built from rotated segment
 * prefabs under a new physics root. A shorter input becomes a big round pan if held long enough,
 * or a small one otherwise. Preview segments for a drag in progress are placed in the generator's
 * trail area with their physics removed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;

public class ColoGame : BaseColoGame {

	/// ドラッグしたポイントからコロパンを生成する *計算に必須
	public GameObject smallKoropan;
	/// ドラッグしたポイントからコロパンを生成する *計算に必須
	public GameObject shortKoropan;
	/// ドラッグしたポイントからコロパンを生成する *計算に必須
	public GameObject longKoropan;
	/// ドラッグしたポイントからコロパンを生成する *計算に必須
	public GameObject bigKoropan;

	/// ドラッグしたポイントからコロパンを生成する *計算に必須
	public GameObject longKoropan1;

	public GameObject longKoropan2;

	public GameObject longKoropan3;

	/// 線なしで生成するコロパン, 他
	public GameObject debugKoropan;

	/// 線のスプライト *Resources以下に配置
	public Sprite longKoropanSprite;

	/// UI配下にいるので取得して親に。
	public Canvas canvas;
	public GameObject colopanArea;
	public GameObject stageArea;
	public GameObject stageClearLabel;
	public Text stageTitleLabel;

	/// コロパンテキスト
	public Text ColoCountText;
	/// <summary>
	/// Number of pans made since the last reset. It decides the star count at clear.
	/// </summary>
	private int coloCount = 0;

	/// <summary>
	/// Name of the loaded stage prefab, reused when the stage is reset.
	/// </summary>
	private string currentStage = "Stage1";

	public ColoPanGenerator generator;
	public ClearTimeCounter clearTimeCounter;
	/// <summary>
	/// Start point of the stretched pan being drawn, set by CreateNobiPanTail and used as the
	/// origin for each body part.
	/// </summary>
	private Vector3 nobiPanStart;

	// Use this for initialization
	void Start () {
		// A level argument of 1 to 3 picks that stage. Any other non-empty argument gives Stage1.
		if (!string.IsNullOrEmpty(MadLevelManager.MadLevel.arguments))
		{
			currentStage = this.GetStageName(MadLevelManager.MadLevel.arguments);
		}
		this.LoadStage(currentStage);
		SingletonMonoBehaviour<GameStateManager>.Instance.SwitchState(GameStates.State.ColoGame);
		SingletonMonoBehaviour<GAManager>.Instance.TrackGameStart(MadLevelHelper.GetCurrentStage());
		generator.ChangeMaruPanCursor(this.bigKoropan);
	}

	public void LoadStage1()
	{
		this.LoadStage("Stage1");
	}

	public void LoadStage2()
	{
		this.LoadStage("Stage2");
	}

	public void LoadStage3()
	{
		this.LoadStage("Stage3");
	}

	private string GetStageName(string stageId)
	{
		string stageName = "Stage1";
		switch (stageId)
		{
			case "1":
				stageName = "Stage1";
				break;
			case "2":
				stageName = "Stage2";
				break;
			case "3":
				stageName = "Stage3";
				break;
		}
		return stageName;
	}

	/// <summary>
	/// ステージをロードする
	/// </summary>
	/// <param name="stageName">Stage name.</param>
	private void LoadStage(string stageName)
	{
		this.canvas.gameObject.SetActive(true);
		// Clears the previous stage. Pans are cleared separately by ResetColopan at the end.
		foreach (Transform childTransform in this.stageArea.transform)
		{
			Destroy(childTransform.gameObject);
		}
		// Loads the prefab at ColoGame/Stages/ followed by the stage name, for example
		// ColoGame/Stages/Stage2.
		GameObject stage = Instantiate(Resources.Load<GameObject>("ColoGame/Stages/" + stageName));
		stage.GetComponent<ColoStage>().controller = this;
		// Every load subscribes a new stage object, so each clear event runs ClearGame once.
		stage.GetComponent<ColoStage>().onStageClear += () =>
		{
			ClearGame();
		};
		stage.transform.parent = this.stageArea.transform;
		stage.transform.localPosition = Vector3.zero;
		stage.transform.localScale = Vector3.one;
		this.stageTitleLabel.text = GetTitle(stageName);
		currentStage = stageName;
		// Destroys all pans and zeroes the count, so a reset or a stage switch restarts the star
		// count.
		ResetColopan();
	}

	private string GetTitle(string stageName)
	{
		string title = string.Empty;
		// Unknown stage names get an empty title.
		switch (stageName) {
			case "Stage1":
				title = "ステージ１\n<color=\"#e61a00\">おこ</color>を右へ連れて行け";
				break;
			case "Stage2":
				title = "ステージ２\n<color=\"#e61a00\">おこ</color>を風呂に入れてみろ";
				break;
			case "Stage3":
				title = "ステージ３\n<color=\"#e61a00\">おこ</color>、家に帰る";
				break;
		}
		return title;
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// Releasing Escape reloads the current stage.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			this.ResetGame();
		}
	}

	/// <summary>
	/// コロパン生成
	/// </summary>
	/// <param name="position">生成するポジション</param>
	/// <param name="mousePoints">位置情報のリスト</param>
	public GameObject CreateKoropan(Vector3 position, ArrayList mousePoints, float touchTime)
	{
		// Returns null only when no points are given. In that case the count is not raised.
		GameObject result = null;
		Debug.Log("count: " + mousePoints.Count);
		bool isNobiDrag = false;
		if (mousePoints.Count > 1)
		{
			Vector3 startPosition = ((Vector3)mousePoints[0]) - position;
			Vector3 endPosition = ((Vector3)mousePoints[mousePoints.Count - 1]) - position;
			// The drag counts as a stretch when its first and last points are at least 60 apart in
			// canvas space.
			isNobiDrag = Vector3.Distance(canvas.transform.InverseTransformPoint(endPosition), canvas.transform.InverseTransformPoint(startPosition)) >= 60;
		}
		if (isNobiDrag)
		{
			// The new root gets the Rigidbody2D and NobiPan, and the segment parts lose theirs, so
			// the whole line moves as one body.
			result = new GameObject();
			result.name = "NobiPan_1";
			//コンポーネントを追加
			result.AddComponent<Rigidbody2D>();
			result.AddComponent<NobiPan>();

			result.layer = LayerMask.NameToLayer("UI");

			bool isRightDirection = true;
			// Direction is taken from the x of the end points only.
			if (((Vector3)mousePoints[0]).x > ((Vector3)mousePoints[mousePoints.Count - 1]).x)
			{
				isRightDirection = false;
			}

			Debug.Log("右向き:" + isRightDirection);

			//マウスを動かしたポイントの回数文の線をつくる
			for (int i = 0; i < mousePoints.Count - 1; i++)
			{
				//クリックした位置A
				Vector3 positionA = ((Vector3)mousePoints[i]) - position;
				//クリックした位置Aの次の位置B
				Vector3 positionB = ((Vector3)mousePoints[i+1]) - position;
				//始点から終点への差分を求める
				Vector3 vec = positionB - positionA;
				//方向ベクトルから回転量を求める
				float angle = -Mathf.Atan2(vec.x, vec.y) * Mathf.Rad2Deg - 90;
				// For a segment pointing along plus x, Atan2(1, 0) is 90 degrees, so the angle is
				// 0 when drawn rightward and -180 when drawn leftward.
				if (isRightDirection)
				{
					angle = -Mathf.Atan2(vec.x, vec.y) * Mathf.Rad2Deg + 90;
				}

				//線の長さ
				float height = Vector3.Distance(canvas.transform.InverseTransformPoint(positionB), canvas.transform.InverseTransformPoint(positionA));
				//線の中心点
				Vector3 middlePosition = Vector3.Lerp(positionA, positionB, 0.5f);

				// The first segment uses the tail prefab, the last uses the end prefab and the
				// rest use the body prefab. With only two points the single segment is the first
				// and gets the tail.
				GameObject KoropanPart;


				//マルパンの部品となる線を生成
				if (i == 0)
				{
					KoropanPart = Instantiate(this.longKoropan3);
				}else if (i == mousePoints.Count - 2)
				{
					KoropanPart = Instantiate(this.longKoropan1);
				} else {
					KoropanPart = Instantiate(this.longKoropan2);
				}

				// The angle is applied after the prefab's own rotation.
				KoropanPart.transform.Rotate(Vector3.forward, angle);
				//生成した線のリジッドボディをはずす
				Destroy(KoropanPart.rigidbody2D);
				//親の下に線を配置し
				KoropanPart.transform.parent = result.transform;
				//中心点に配置
				KoropanPart.transform.localPosition = canvas.transform.InverseTransformPoint(middlePosition);
				//線の長さを変更
				if (i == 0 || i == mousePoints.Count - 2)
				{
					// End pieces keep at least their prefab width even when the segment is
					// shorter.
					Vector2 size = new Vector2(Mathf.Max(height, KoropanPart.GetComponent<RectTransform>().sizeDelta.x), KoropanPart.GetComponent<RectTransform>().sizeDelta.y);
					KoropanPart.GetComponent<RectTransform>().sizeDelta = size;
					KoropanPart.GetComponent<BoxCollider2D>().size = size;
				} else {
					Debug.Log("length: " + height);
					// Middle pieces are 10 percent longer than the segment so neighbouring parts
					// overlap. The collider is resized to match.
					Vector2 size = new Vector2(height * 1.1f, KoropanPart.GetComponent<RectTransform>().sizeDelta.y);
					KoropanPart.GetComponent<RectTransform>().sizeDelta = size;
					KoropanPart.GetComponent<BoxCollider2D>().size = size;
				}
				Vector3 v3Scale = KoropanPart.transform.localScale;
				// Rightward drags mirror each part on x.
				if (isRightDirection)
				{
					KoropanPart.transform.localScale = new Vector3(-1f * v3Scale.x, v3Scale.y, v3Scale.z);
				} else {
					KoropanPart.transform.localScale = v3Scale;
				}

			}
		}else if(mousePoints.Count >= 1)
		{
			// A hold of 0.5 seconds or more makes the big pan, which places itself under the pan
			// area before the code below runs.
			if (touchTime >= MIN_MARUPAN_TIME)
			{
				result = Instantiate(this.bigKoropan);
				result.GetComponent<MaruPan>().spawn(colopanArea.transform);
			} else {
				result = Instantiate(this.smallKoropan);
			}
		}
		else
		{
			Debug.Log("no mouse points");
			return null;
		}
		//親を設定
		result.transform.parent = colopanArea.transform;
		// Scale is reset after parenting. The position is set in world space.
		result.transform.localScale = Vector3.one;
		result.transform.position = position;
		// Applies the player's current character to the new pan.
		result.GetComponent<BaseParentColoPan>().ChangeCharacter(PersonalData.characterData.id);
		coloCount++;
		this.ColoCountText.text = ""+this.coloCount;
		return result;
	}

	/// <summary>
	/// ランダムでコロパンを生成
	/// </summary>
	public GameObject RandomKoropan()
	{
		// Returns one of the four prefabs, not an instance. Each of the values 0 to 3 is equally
		// likely.
		switch(Random.Range(0,4)) {
		case 0:
			return smallKoropan;
		case 1:
			return shortKoropan;
		case 2:
			return longKoropan;
		case 3:
			return bigKoropan;
		default :
			return null;
		}
	}

	/// <summary>
	/// パンを消す
	/// </summary>
	private void ResetColopan()
	{
		Debug.Log ("Reset");
		// Destroy is deferred, so the children stay until the end of the frame.
		foreach(Transform child in this.colopanArea.transform) {
			Destroy(child.gameObject);
		}
		this.coloCount = 0;
		this.ColoCountText.text = ""+this.coloCount;
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void ResetGame()
	{
		this.LoadStage(currentStage);
	}

	/// <summary>
	/// クリアテストメソッド
	/// </summary>
	public void ClearDebug()
	{
		if (!Config.isDevelopment)
		{
			return;
		}
		this.ClearGame();
	}

	public void ClearGame()
	{
		// An active clear label means this stage was already cleared, so rewards are granted only
		// once per load.
		if (this.stageClearLabel.activeSelf)
		{
			return;
		}
		ClearData data = ClearData.instance;
		data.Stage = MadLevelHelper.GetCurrentStage();
		data.OldStarCount = MadLevelHelper.GetStar();
		// For example, 5 pans give 3 stars, 6 to 19 give 2 and 20 or more give 1.
		data.StarCount = this.GetStars(coloCount);
		// The old star count is read before UpdateMadLevelProfile writes the new star flags.
		data.Pantama = ClearReward.GetPantamaCount(data.Stage, data.StarCount, data.OldStarCount);
		UpdateMadLevelProfile();
		PersonalData.playData.freePantama += data.Pantama;
		if (data.Pantama > 0)
		{
			MadLevelHelper.UpdateLastReceiveUpdated(data.Stage, System.DateTime.Now);
		}
		// Stage numbers above zero may also grant an area reward once their area counts as
		// cleared.
		if (data.Stage > 0 && MadLevelHelper.IsClearedArea(MadLevelHelper.GetArea(data.Stage)))
		{
			ClearReward.GrantAreaClearedReward(MadLevelHelper.GetArea(data.Stage));
		}
		// Saved after the reward is added to free pantama.
		SaveLoad.Save(PersonalData.playData);
		SingletonMonoBehaviour<GAManager>.Instance.TrackGameClear(data.Stage, coloCount);
		this.stageClearLabel.SetActive(true);
	}
	public void OnClickOk()
	{
		SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadGameClearScene();
	}

	private void UpdateMadLevelProfile()
	{
		int stars = this.GetStars(coloCount);
		// Writes star_1 up to star_n as true. Flags that are already set are never cleared.
		for (int i = 1; i <= stars; i++)
		{
			string starName = "star_" + i;
			MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, starName, true);
		}
		if (stars >= 1)
		{
			MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
			if (MadLevelHelper.GetCurrentStage() > 0) MadLevelHelper.SetCompleted();
		}
	}

	private int GetStars(int _coloCount)
	{
		if (_coloCount < 6)
		{
			return 3;
		}
		else if (_coloCount < 20)
		{
			return 2;
		}
		else
		{
			return 1;
		}
	}

	/// 長押しでマルパンになる時間
	public float MIN_MARUPAN_TIME { get { return 0.5f; } }
	/// マルパンのカーソルが最大になる時間
	public float MAX_MARUPAN_TIME { get { return 1.5f; } }

	public void CreateColoPan(Vector3 position, System.Collections.Generic.List<Vector3> touches, float touchTime)
	{
		// An empty touch list becomes a single point at the position, so it always yields a round
		// pan rather than null.
		ArrayList points = new ArrayList(touches);
		if (points.Count == 0)
		{
			points.Add(position);
		}
		CreateKoropan(position, points, touchTime);
	}

	/// <summary>
	/// 描いている途中のノビパン: 始点にしっぽ、以降は線分ごとに胴をTrailAreaへ置く
	/// </summary>
	public void CreateNobiPanTail(Vector3 position, Vector3 topVector, float angle, bool isFlip)
	{
		// Must be called before CreateNobiPanBody, which offsets from this start point.
		nobiPanStart = position;
		CreateNobiPanPart(this.longKoropan3, position, angle, isFlip);
	}

	public void CreateNobiPanBody(Vector3 topVector, Vector3 cursorVector, float angle, bool isFlip)
	{
		// The top and cursor vectors are offsets from the start, and the part goes at their
		// midpoint. Its width is the segment length plus 10 percent.
		GameObject part = CreateNobiPanPart(this.longKoropan2, nobiPanStart + Vector3.Lerp(topVector, cursorVector, 0.5f), angle, isFlip);
		float height = Vector3.Distance(canvas.transform.InverseTransformPoint(cursorVector), canvas.transform.InverseTransformPoint(topVector));
		RectTransform rect = part.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(height * 1.1f, rect.sizeDelta.y);
	}

	private GameObject CreateNobiPanPart(GameObject prefab, Vector3 position, float angle, bool isFlip)
	{
		// Preview parts keep only their visuals. Both physics components are destroyed so they
		// cannot collide with the stage.
		GameObject part = Instantiate(prefab);
		part.transform.Rotate(Vector3.forward, angle);
		// 表示だけなので物理は外す
		Destroy(part.GetComponent<Rigidbody2D>());
		Destroy(part.GetComponent<Collider2D>());
		part.transform.parent = generator.TrailArea.transform;
		part.transform.position = position;
		// Mirroring by isFlip replaces any scale the prefab had.
		part.transform.localScale = new Vector3(isFlip ? -1f : 1f, 1f, 1f);
		return part;
	}

	public void UpdateCountView(float count)
	{
		clearTimeCounter.UpdateCountView(count);
	}

	public void HideCountView()
	{
		clearTimeCounter.Hide();
	}

}
