/*
 * Holds fixed app settings and a lazily created singleton that answers string lookups from a
 * two-level table of sections and keys. The private constructor picks the Dev or Prod table by
 * isDevelopment, which returns false, so Prod is used. Get and GetInt are the static entry points,
 * and they go through the instance property, so the table is built on the first lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config {

    public const string ShortStoreUrlIos = "http://goo.gl/wiWlQl";
    public const string ShortStoreUrlAndroid = "http://goo.gl/ErFfPn";
    private const string screenShotFileName = "coropan_screenshot";

    /// <summary>
    /// Static and writable, so these reference dimensions can be changed at runtime by any code.
    /// </summary>
    public static int FixedWidth = 1136;
    public static int FixedHeight = 640;

    public static bool isDevelopment {
        get { return false; }
    }

    private abstract class ConfigBase {
    
        protected Dictionary<string, Dictionary<string, string>> dict { get; set; }

        /// <summary>
        /// Both levels use the Dictionary indexer, so an unknown section or key throws
        /// KeyNotFoundException rather than returning null.
        /// </summary>
        public string ConfigGet(string dictionaryName, string paramName) {
            return dict[dictionaryName][paramName];
        }
    }

    private class Prod : ConfigBase {
        public Prod() {
            // An environment variable can replace the Api entry. When it is unset, the ?? operator
            // falls back to the formatted default. Each value is formatted with PROTCOL when the
            // table is built.
            dict = new Dictionary<string, Dictionary<string, string>>() {
            { 
                "Url", new Dictionary<string, string>() {
                    { "Api", System.Environment.GetEnvironmentVariable("GAME_API_URL") ?? string.Format("{0}://colopan.sns.example/", PROTCOL) },
                    { "Web", string.Format("{0}://colopan.sns.example/", PROTCOL)},
                    { "Funds", string.Format("{0}://colopan.sns.example/funds", PROTCOL)},
                    { "Policy", string.Format("{0}://colopan.sns.example/policy", PROTCOL)},
                    { "Law", string.Format("{0}://colopan.sns.example/law", PROTCOL)},
                    { "Inquiry", string.Format("{0}://colopan.sns.example/inquiry", PROTCOL)},
                }
            },
            };
        }
    }

    private class Dev : ConfigBase {
        public Dev() {
            dict = new Dictionary<string, Dictionary<string, string>>() {
            { 
                "Url", new Dictionary<string, string>() {
                    { "Api", string.Format("{0}://colopan.dev.example/", PROTCOL) },
                    { "Web", string.Format("{0}://colopan.dev.example/", PROTCOL)},
                    { "Funds", string.Format("{0}://colopan.dev.example/funds", PROTCOL)},
                    { "Policy", string.Format("{0}://colopan.dev.example/policy", PROTCOL)},
                    { "Law", string.Format("{0}://colopan.dev.example/law", PROTCOL)},
                    { "Inquiry", string.Format("{0}://colopan.dev.example/inquiry", PROTCOL)},
                }
            },
            };
        }
    }
    
	public static string PROTCOL {
		get { return "https"; }
	}

    /// <summary>
    /// Chooses between two values by isDevelopment; since that returns false, the second one is
    /// used.
    /// </summary>
    public static string SECURITY_SALT {
        get {
            if(isDevelopment) {
                return "DEV_SECURITY_SALT_PLACEHOLDER";
            } else {
                return "PROD_SECURITY_SALT_PLACEHOLDER";

            }
        }
    }

    // ストアURLの階層を作る
    public static string STORE_URL {
        get { 
            return "https://play.google.com/store/apps/details?id=com.example.colopan";
        }
    }

    // コマ送り確認用スクリーンショット取得先だがReleaseでは使わない
    public static string captureImagefilePath {
        // Joins the platform's temporary cache directory, the fixed file name and a .png
        // extension.
        get { return string.Format("{0}/{1}.png", Application.temporaryCachePath, screenShotFileName); }
    }

    /// <summary>
    /// Double-checked locking: the outer check skips the lock once the instance exists. The inner
    /// check stops two threads that both passed the first check from each creating a Config.
    /// </summary>
    public static Config instance {
        get {
            if(instance__ == null) {
                lock(syncRoot__) {
                    if(instance__ == null) {
                        instance__ = new Config();
                    }
                }
            }

            return instance__;
        }
    }

    private static object syncRoot__ = new object();
    /// <summary>
    /// volatile makes the stored instance visible to threads that read it outside the lock.
    /// </summary>
    private static volatile Config instance__ = null;

    ConfigBase config_;

    private Config() {
        if(isDevelopment) {
            config_ = new Dev();
        } else {
            config_ = new Prod();
        }
    }

    public static string Get(string dictionaryName, string paramName) {
        return instance.config_.ConfigGet(dictionaryName, paramName);
    }

    /// <summary>
    /// int.Parse throws FormatException on non-numeric text, and the Url section holds only URLs,
    /// so only sections with numeric values can be read this way.
    /// </summary>
    public static int GetInt(string dictionaryName, string paramName) {
        return int.Parse(instance.config_.ConfigGet(dictionaryName, paramName));
    }
}
