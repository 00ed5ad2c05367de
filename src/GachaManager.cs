/*
 * Runs a gacha draw locally without any server call. A lazily created singleton checks that free
 * plus paid pantama cover the cost of one draw, then records recentGetCharacterId, deducts free
 * pantama first and paid pantama after, and adds the character. It then opens the gacha modal,
 * whose completion callback hands the id to the caller's end handler. Nothing here saves the play
 * data.
 */
using UnityEngine;

/// <summary>
/// ガチャ抽選
/// </summary>
public class GachaManager
{
    //一回の抽選にかかるpoint
    public const int NEED_COIN_ONCE = 30;

    /// <summary>
    /// Placed in recentGetCharacterId while no character has been chosen.
    /// </summary>
    public const int NONE = -1;

    static volatile GachaManager uniqueInstance;

    //インスタンス生成を防止するためコンストラクタをprivateにする
    GachaManager()
    {
    }
    static object padLock = new object();
    public static GachaManager Instance
    {
        get
        {
            if (uniqueInstance != null)
                return uniqueInstance;

            // Double-checked locking. The volatile field lets the fast path skip the lock, and the
            // second null check inside the lock stops two threads from both creating an instance.
            lock (padLock)
            {
                return (uniqueInstance != null) ? uniqueInstance : uniqueInstance = new GachaManager();
            }
        }
    }

    //直近で取得したキャラクタID
    public int recentGetCharacterId { get;private set; }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    //ガチャを引く
    public void Execute(ModalManager.onComplete onStarted = null, GachaEndEvent end = null)
    {
        Debug.Log("Execute");

        //ポイントがたりない
        if (!this.CanExecute())
        {
            return;
        }

        //--debug
        this.recentGetCharacterId = NONE;

        //ガチャ抽選
        this.recentGetCharacterId = 2;

        //ポイント消費
        //ポイント用のセーブデータから減らして保存
        int consumeFreePantama = Mathf.Min(PersonalData.playData.freePantama, NEED_COIN_ONCE);
        PersonalData.ConsumeFreePantama(consumeFreePantama);
        PersonalData.ConsumePaidPantama(NEED_COIN_ONCE - consumeFreePantama);
        //キャラクタを追加
        PersonalData.myOwnCharacterListUpdate(this.recentGetCharacterId);

        //モーダル（中で引いたリストからロード）
        SingletonMonoBehaviour<ModalManager>.Instance.Open(Modal.ModalType.Gacha, onStarted , () =>
        {
            if (end != null)
            {
                end(this.recentGetCharacterId);
            }
        });

    }

    public bool CanExecute()
    {
        return PersonalData.playData.GetPantama() >= NEED_COIN_ONCE;
    }

    /// <summary>
    /// ポイントがたりなければ
    /// </summary>
    /// <param name="rest">必要ポインとから減ったポイント</param>
    /// <returns></returns>
    public bool CanExecute(out int rest)
    {
        // Holds the shortfall when the draw is unaffordable. Example: 20 pantama gives 10; with 45
        // it gives -15 and the method returns true.
        rest = NEED_COIN_ONCE - PersonalData.playData.GetPantama();

        return PersonalData.playData.GetPantama() >= NEED_COIN_ONCE;
    }
}
