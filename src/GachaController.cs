/*
 * Runs the server side of a gacha draw as coroutines. Check fetches user info, stores the paid
 * pantama balance, fires the check handler and opens the confirmation modal. Draw checks the
 * balance locally, asks the server for a draw while sending the paid share to consume, then adds
 * the character, deducts both balances, saves, fires the draw handler and shows the result modal.
 * A failed request opens an error modal and stops before any local change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガチャ通信
/// </summary>
public class GachaController : MonoBehaviour
{
    public delegate void OnCompleteEvent();

    /// <summary>
    /// Each handler is cleared after it fires, so callers must assign it again before every Check
    /// or Draw. A failed request returns before clearing, so the handler stays set.
    /// </summary>
    public OnCompleteEvent onCompleteCheckEvent;
    public OnCompleteEvent onCompleteDrawEvent;

    //引いたキャラクタID
    public int drawCharacterID { get; private set; }

    public void Check()
    {
        StartCoroutine(CheckDrawGacha());
    }

    public void Draw()
    {
        StartCoroutine(DrawGacha());
    }

    //ガチャを引けるか確認
    private IEnumerator CheckDrawGacha()
    {
        RequestController req = RequestController.Create(Api.RequestApi.GetUserInfo);
        yield return StartCoroutine(req.SendRequest());

        if (req.error)
        {
            this.OpenRequestError(req);
            yield break;
        }

        ResponseUserInfoData res = JsonMapper.ToObject<ResponseUserInfoData>(req.result);
        // Only the paid balance is refreshed from the server; the free balance stays as stored
        // locally.
        PersonalData.playData.paidPantama = res.charge_point;

        if (onCompleteCheckEvent != null)
        {
            onCompleteCheckEvent();
        }
        onCompleteCheckEvent = null;

        SingletonMonoBehaviour<ModalManager>.Instance.Open(Modal.ModalType.CheckDrawGacha, null, null);
        yield return null;
    }

    //ガチャを引く
    private IEnumerator DrawGacha()
    {
        //パン玉がたりない
        if (!PersonalData.isAvailableDrawGacha)
        {
            GameObject lackModal = SingletonMonoBehaviour<ModalManager>.Instance.Open(Modal.ModalType.Error, null, null);
            lackModal.GetComponent<ErrorModal>().Initialize("パン玉の合計数が足りません。", null);
            yield break;
        }

        //無料分から先に消費
        int consumeFreePantama;
        // Free pantama is spent first. Example with a cost of 30: 12 free gives 12 free and 18
        // paid, and 50 free gives 30 free and 0 paid.
        if (PersonalData.playData.freePantama >= GachaManager.NEED_COIN_ONCE)
        {
            consumeFreePantama = GachaManager.NEED_COIN_ONCE;
        }
        else
        {
            consumeFreePantama = PersonalData.playData.freePantama;
        }
        int consumePaidPantama = GachaManager.NEED_COIN_ONCE - consumeFreePantama;

        Debug.Log(string.Format("consumeFreePantama {0} consumePaidPantama {1}", consumeFreePantama, consumePaidPantama));

        Dictionary<string, object> postData = new Dictionary<string, object>();
        postData.Add("number_of_times", 1);
        // Only the paid share goes to the server, and the free share is deducted locally.
        postData.Add("consume_paid_pantama", consumePaidPantama);

        RequestController req = RequestController.Create(Api.RequestApi.DrawGacha, postData);
        yield return StartCoroutine(req.SendRequest());

        if (req.error)
        {
            this.OpenRequestError(req);
            yield break;
        }

        ResponseDrawGacha res = JsonMapper.ToObject<ResponseDrawGacha>(req.result);
        Debug.Log("引いたキャラ:" + req.result);

        drawCharacterID = res.character_id;
        // Checked before the character is added below; otherwise every draw would look like an
        // already owned character.
        bool isNew = !PersonalData.HasCharacter(drawCharacterID);

        //キャラクタを追加してパン玉を消費
        PersonalData.myOwnCharacterListUpdate(res.character_id);
        PersonalData.ConsumeFreePantama(consumeFreePantama);
        PersonalData.ConsumePaidPantama(consumePaidPantama);
        // Saving after both deductions keeps the stored balances in line with the server's record
        // of the draw.
        SaveLoad.Save(PersonalData.playData);

        if (onCompleteDrawEvent != null)
        {
            onCompleteDrawEvent();
        }
        onCompleteDrawEvent = null;

        GameObject gachaModal = SingletonMonoBehaviour<ModalManager>.Instance.Open(Modal.ModalType.Gacha, null, null);
        gachaModal.GetComponent<GachaModal>().Initialize(res.character_id, isNew);
        yield return null;
    }

    //通信エラーのモーダルを表示
    private void OpenRequestError(RequestController req)
    {
        GameObject errorModal = SingletonMonoBehaviour<ModalManager>.Instance.Open(Modal.ModalType.Error, null, null);
        int code;
        // A null or non-numeric errorCode, as in a refusal with ErrorType.Exit, reaches the modal
        // as null.
        int? errorCode = int.TryParse(req.errorCode, out code) ? code : (int?)null;
        string message = string.Format("ErrorType: {0}\nFailed: {1}\n", req.errorType.ToString(), Api.SearchFailedLabel(req.apiFailedCode));
        errorModal.GetComponent<ErrorModal>().Initialize(message, errorCode);
    }
}
