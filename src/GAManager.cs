/*
 * Sends Google Analytics screen views and events for purchases and stage play through a
 * CGoogleAnalytics component on the same GameObject. Each public method wraps its hits between
 * TrackSession(true) and TrackSession(false). Stage numbers and counts are zero-padded to three
 * digits, so labels sort correctly as text.
 */
using UnityEngine;

/// <summary>
/// GA管理
/// </summary>
public class GAManager : SingletonDontDestroyOnLoadMonoBehaviour<GAManager>
{
	private const string PURCHASE_CATEGORY = "Purchase";
	private const string PURCHASE_SUCCESS_CATEGORY = "PurchaseSuccess";
	private const string PURCHASE_PRICE_CATEGORY = "PurchasePrice";
	
    private const string CATEGORY_GAME_START = "GameStart";
    private const string CATEGORY_GAME_CLEAR = "GameClear";
    private const string CATEGORY_GAME_CLEAR_COLOPAN_COUNT = "GameClear_ColoPanCount";
	
    private CGoogleAnalytics _ga;
    public CGoogleAnalytics ga
    {
        get
        {
            if (_ga == null)
            {
                // Looked up on first use and then cached.
                _ga = base.GetComponent<CGoogleAnalytics>();
            }
            return _ga;
        }
    }

    /// <summary>
    /// 画面遷移
    /// </summary>
    public void TrackScreenView(string viewName)
    {
        ga.analytics.TrackSession(true);
        ga.analytics.TrackScreenview(viewName);
        ga.analytics.TrackSession(false);
    }

    /// <summary>
    /// 購入確定
    /// </summary>
    public void TrackPurchase(string productId, int price)
    {
        // Three events go out per purchase. The first carries value 1 per user for counting
        // buyers, and the other two carry the price.
        ga.analytics.TrackSession(true);

        string userId = PersonalData.playData.UserID;

        //購入成功したユーザー数の把握 unique uuid数がunique user数になる
        ga.analytics.TrackEvent(PURCHASE_SUCCESS_CATEGORY, productId, string.Format("Purchase_Success_{0}", userId), 1);
        //ユーザー毎の累計課金額を把握
        ga.analytics.TrackEvent(PURCHASE_PRICE_CATEGORY, "Total", string.Format("Purchase_Price_{0}", userId), price);
        //アイテム購入数を報告
        ga.analytics.TrackEvent(PURCHASE_CATEGORY, productId, "Successed", price);
		
		ga.analytics.TrackSession(false);
	}
	
    /// <summary>
    /// ゲームスタート
    /// GameStart    プレイ開始      Stage番号
    /// GameStart    プレイ再開      Stage番号
    /// </summary>
    public void TrackGameStart(int stageId, string action = "Start")
    {
        ga.analytics.TrackSession(true);

        string userId = PersonalData.playData.UserID;
        // Example: stage 7 sends category GameStart, action Stage007, and label Start, or Retry
        // when called from TrackGameRetry, with value 1.
        ga.analytics.TrackEvent(GAManager.CATEGORY_GAME_START, "Stage"+GetFormatNumber(stageId), action, 1);
        ga.analytics.TrackSession(false);
    }

	/// <summary>
    /// ゲームリトライ
    /// </summary>
    public void TrackGameRetry(int stageId)
    {
		// Shares one code path with TrackGameStart and changes only the label.
		TrackGameStart(stageId, "Retry");
    }



	/// <summary>
    /// ゲームクリア
    /// </summary>
    public void TrackGameClear(int stageId, int coloPanCount)
    {
        ga.analytics.TrackSession(true);

        string userId = PersonalData.playData.UserID;
        ga.analytics.TrackEvent(GAManager.CATEGORY_GAME_CLEAR, "Clear", "Stage"+GetFormatNumber(stageId), 1);
        // Example: stage 12 cleared with 5 pans sends action Count_005, label Stage012, and value
        // 5.
        ga.analytics.TrackEvent(GAManager.CATEGORY_GAME_CLEAR_COLOPAN_COUNT, "Count_" + GetFormatNumber(coloPanCount), "Stage" + GetFormatNumber(stageId), coloPanCount);
        ga.analytics.TrackSession(false);
    }
	
    
    private string GetFormatNumber(int number)
    {
    	// Pads to at least three digits: 7 becomes 007, 1234 stays 1234, and -5 becomes -005.
    	return number.ToString("000");
    }
	
}
