using UnityEngine;
public class SpringItem : BaseStageItem {

    //状態
    public UnityEngine.UI.Image readyImage;
    public UnityEngine.UI.Image zoomImage;
    /// <summary>
    /// Found in Start; the sizes below are kept but never applied.
    /// </summary>
    UnityEngine.BoxCollider2D collider;

    //慣性が有効であるか
    public bool isInertiaEnable = true;

    /// <summary>
    /// Hit box for the compressed spring, lower and shorter than the extended one.
    /// </summary>
    Vector2 readyColliderSize = new Vector2(34, 30);
    Vector2 readyColliderCenter = new Vector2(0.0f, -7.0f);
    Vector2 zoomColliderSize = new Vector2(34, 50);
    Vector2 zoomColliderCenter = new Vector2(0, -3.0f);

	void Start () {
        // コンポーネントを読み込む
        collider = gameObject.GetComponent<BoxCollider2D>();

        //構え状態で開始
        Ready();
	}

    //アイテムを、構え状態にする
    //(通常状態)
    public void Ready() {
        //画像を読み込んで収縮したスプリングにする
        readyImage.gameObject.SetActive(true);
        zoomImage.gameObject.SetActive(false);
    }

    //アイテムを、沈下状態にする
    //(逆さので通常状態に戻す)
    public void Sink() {
        //通常状態にする
        Ready();
    }

    //アイテムを飛翔状態にする
    //(伸びた状態)
    public void Zoom() {
        //画像を読み込んで連造したスプリングにする
        readyImage.gameObject.SetActive(false);
        zoomImage.gameObject.SetActive(true);

    }

}
