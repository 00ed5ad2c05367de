/*
 * Maps each request kind to an ApiBase subclass that supplies its endpoint path and request body,
 * and interprets the numeric result code the server returns. A caller gets an instance from
 * Factory and can hand it query text or body data. It then reads SendUrl, the configured API base
 * URL plus the endpoint, and SendParams, the body dictionary. FailedCode lists the known result
 * codes. CheckApiFailed turns a code into a success flag and a log line, and SearchFailedLabel
 * turns it into display text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Api {

    // APIごとの設定を記述　下記のExampleの様に書く。
    // 使い方) SampleApi sample = Factory(RequestApi.Sample) as SampleApi;
    //         sample.SetVariables();
    //         sample.SetHash();
    public static ApiBase Factory(RequestApi apiKey) {
        // Only four request kinds have a case here. GetCoinData, BuyCoin, ConsumeCoin and any
        // undefined value reach default and return null, so the result must be null-checked before
        // the as-cast is used.
        switch(apiKey) {
        case RequestApi.GetUserInfo: return new ApiGetUserInfo();
        case RequestApi.DrawGacha: return new ApiDrawGacha();
        case RequestApi.PostShopPayment: return new ApiPostShopPayment();
        case RequestApi.GetServerTime: return new ApiGetServerTime();
        default: return null;
        }
    }

    // ApiごとのRequestリストを書く
    // Example) SampleApi = 1
    public enum RequestApi {
        /// <summary>
        /// The values are explicit, so casting an int maps 1 to GetUserInfo through 7 to
        /// GetServerTime. An int outside 1 to 7 still casts, but Factory's default branch returns
        /// null for it.
        /// </summary>
        GetUserInfo = 1,
        DrawGacha = 2,
        GetCoinData = 3,
        BuyCoin = 4,
        ConsumeCoin = 5,
        PostShopPayment = 6,
        GetServerTime = 7,
    }

    // apiごとの共通設定
    // 通信にこのメソッドを必ず使うこと
    public abstract class ApiBase {

        protected string str;
        protected Dictionary<string, string> dataSet;
        protected Dictionary<string, object> dataObjSet;

        public string ErrorMessage(int errorCode) {
            return "error";
        }

        /// <summary>
        /// Builds a new dictionary on every read, with the values PersonalData holds at that
        /// moment. Callers may therefore add to it without affecting later reads.
        /// </summary>
        public Dictionary<string, string> UserInfoHeader {
            get {
                Dictionary<string, string> header = new Dictionary<string, string>();
                Debug.Log("userinfoheader");
                header.Add("User-Id", PersonalData.UserID);
                header.Add("User-Uuid", PersonalData.UUID);
                header.Add("User-Hash", PersonalData.UserHash);
                Debug.Log("User-Id " + PersonalData.UserID);
                Debug.Log("User-Uuid " + PersonalData.UUID);

                return header;
            }
        }
        
        /// <summary>
        /// Returns the same string as SendUrl. EndPoint has no leading slash, so the configured
        /// base must end in one, e.g. the base followed by "gacha/index" for ApiDrawGacha.
        /// Config.Get throws if the Url/Api entry is missing.
        /// </summary>
        public string GetUrl() {
            return Config.Get("Url", "Api") + EndPoint();
        }

        // GET通信でパラメータが必要な場合はstrに入れ込む
        // nullをセットするのは非推奨
        public virtual void SetVariables(string inputStr) {
            str = inputStr;
        }

        // 一覧、データ取得してモデルを作る場合は何も書かない
        public virtual void PostData(Dictionary<string, object> setData) {
        }
        
        /// <summary>
        /// The two overloads store string and object maps in separate fields, and setting one does
        /// not clear the other.
        /// </summary>
        public virtual void SetHash(Dictionary<string, string> inputDataSet) {
            dataSet = inputDataSet;
        }
		
		public virtual void SetHash(Dictionary<string, object> inputObjDataSet) {
			dataObjSet = inputObjDataSet;
		}

        // Endpointは各APIごとに必ずOverrideする
        // Example) return "hoge/search/foo";
        protected abstract string EndPoint();

        /// <summary>
        /// This parameterless overload is distinct from the public PostData(Dictionary) setter.
        /// Each subclass returns its body here, and SendParams forwards it.
        /// </summary>
        protected abstract Dictionary<string, object> PostData();

        public string SendUrl() {
            return Config.Get("Url", "Api") + EndPoint();
        }

        /// <summary>
        /// For every shown subclass the result is never null: it is either a new empty dictionary
        /// or a non-empty stored one.
        /// </summary>
        public Dictionary<string, object> SendParams() {
			return PostData();
		}
    }

    // API通信の結果を返すApiのクラス
    // SampleApi = Sample
    public class ApiGetUserInfo : ApiBase {
        protected override string EndPoint() {
            return "users/index";
        }

        /// <summary>
        /// Sends an empty body, built as a new dictionary on each call.
        /// </summary>
        protected override Dictionary<string, object> PostData() {
            Dictionary<string, object> data = new Dictionary<string, object>();
            return data;
        }
    }

    public class ApiDrawGacha : ApiBase {
        /// <summary>
        /// Set through the public PostData overload and held by reference, so later changes the
        /// caller makes to that dictionary appear in the sent body.
        /// </summary>
        Dictionary<string, object> postData;

        protected override string EndPoint() {
            return "gacha/index";
        }

        /// <summary>
        /// Returns the stored dictionary itself when it has at least one entry. A null or empty
        /// stored map both yield a new empty dictionary, so the result is never null.
        /// </summary>
        protected override Dictionary<string, object> PostData() {
            Dictionary<string, object> data = new Dictionary<string, object>();
            if(postData != null && postData.Any()) {
                data = postData;
            }
            return data;
        }

        public override void PostData(Dictionary<string, object> setData) {
            postData = setData;
        }
    }

    public class ApiPostShopPayment : ApiBase {
        Dictionary<string, object> postData;

        protected override string EndPoint() {
            return "shop/payment";
        }

        /// <summary>
        /// Same rule as ApiDrawGacha: a non-empty stored map is returned as is, and a null or empty
        /// one becomes a new empty body.
        /// </summary>
        protected override Dictionary<string, object> PostData() {
            Dictionary<string, object> data = new Dictionary<string, object>();
            if(postData != null && postData.Any()) {
                data = postData;
            }
            return data;
        }

        public override void PostData(Dictionary<string, object> setData) {
            postData = setData;
        }
    }

	public class ApiGetServerTime : ApiBase {
        protected override string EndPoint() {
            return "users/chktime";
        }

        /// <summary>
        /// Empty body, like ApiGetUserInfo; only the endpoint differs.
        /// </summary>
        protected override Dictionary<string, object> PostData() {
            Dictionary<string, object> data = new Dictionary<string, object>();
            return data;
        }
    }

    /// <summary>
    /// CheckApiFailed casts the raw int to this enum, so these numbers must match the server's
    /// codes exactly. Values 0 to 8 are general results, and the 30000-range values are
    /// request-specific.
    /// </summary>
    public enum FailedCode {
        Success = 0,
        RequestParamIllegal = 1,
        JsonDecodeFailure = 2,
        UndefinedUuId = 3,
        UnregisteredUserId = 4,
        AppVersionUp = 5,
        MasterVersionUp = 6,
        ServerMaintenacne = 7,
        InternalServerError = 8,
        UserRegisterDuplicateUuid = 30100,
        GachaMinumumUserID = 30200,
        GachaUserItem = 30201,
        GachaFailedElected = 30202,
    }

    /// <summary>
    /// Success has no entry, so SearchFailedLabel returns its fallback for 0. ServerMaintenacne
    /// maps to a user-facing message, and every other entry maps to its enum name.
    /// </summary>
    public static readonly Dictionary<FailedCode, string> errorLabel = new Dictionary<FailedCode, string>()
    {
        { FailedCode.RequestParamIllegal, "RequestParamIllegal"},
        { FailedCode.JsonDecodeFailure, "JsonDecodeFailure" },
        { FailedCode.UndefinedUuId, "UndefinedUuId" },
        { FailedCode.UnregisteredUserId, "UnregisteredUserId" },
        { FailedCode.AppVersionUp, "AppVersionUp" },
        { FailedCode.MasterVersionUp, "MasterVersionUp" },
        { FailedCode.ServerMaintenacne, "サーバーメンテナンス中となります\nお客様にはご迷惑をお掛け致しますが\n少々お待ちください" },
        { FailedCode.InternalServerError, "InternalServerError" },
        { FailedCode.UserRegisterDuplicateUuid, "UserRegisterDuplicateUuid" },
        { FailedCode.GachaMinumumUserID, "GachaMinumumUserID" },
        { FailedCode.GachaUserItem, "GachaUserItem" },
        { FailedCode.GachaFailedElected, "GachaFailedElected" },
    };

    /// <summary>
    /// Example: code 7 gives the maintenance message, while 0 or an undefined value such as 99
    /// gives "etc".
    /// </summary>
    public static string SearchFailedLabel(FailedCode failedCode) {
        return errorLabel.ContainsKey(failedCode) ? errorLabel[failedCode] : "etc";
    }

    /// <summary>
    /// Returns true only for 0. Codes 8, 30100 to 30202 and undefined numbers have no case of their
    /// own; they reach default and log the internal-server-error line. For example, 30202 logs that
    /// line and returns false.
    /// </summary>
    public static bool CheckApiFailed(int apiFailed) {
        bool apiSuccess = false;
        switch ((FailedCode)apiFailed) {
        case FailedCode.Success:
            Debug.Log("Api Success");
            apiSuccess = true;
            break;
        case FailedCode.RequestParamIllegal:
            Debug.Log("Api Error: Request Parameter");
            break;
        case FailedCode.JsonDecodeFailure:
            Debug.Log("Api Error: JsonDecode Failed");
            break;
        case FailedCode.UndefinedUuId:
            Debug.Log("Api Error: uuid Unknown");
            break;
        case FailedCode.UnregisteredUserId:
            Debug.Log("Api Error: uuid Unregister");
            break;
        case FailedCode.AppVersionUp:
            Debug.Log("Api Error: Appli VersionUp");
            break;
        case FailedCode.MasterVersionUp:
            Debug.Log("Api Error: Master VersionUp");
            break;
        case FailedCode.ServerMaintenacne:
            Debug.Log("Api Error: Server Maintenance");
            break;
        default:
            Debug.Log("Api Error: Internal Server Error");
            break;
        }
        return apiSuccess;
    }
}
