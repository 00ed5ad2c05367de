/*
 * Builds the share message for a chosen ShareText.TextType through ISwitchText.Create.
 */
using UnityEngine;

public class ShareText : ISwitchText {
    private TextType _textType;

    // シェアするメッセージの条件
    public enum TextType {
        GameClear,          // ゲームクリア
        NewCharacterGet     // 新規キャラ入手
    }

    public ShareText (TextType type) {
        _textType = type;
    }

    public string Create () {
        switch (_textType) {
            case TextType.GameClear:
                // Fills in the current character's name and the iOS and Android short store URLs
                // from Config.
                return string.Format ("{0}でここクリアしたよ～♪\n#ころぱん\n【iOS⇒{1}】\n【And⇒{2}】"
                                        , PersonalData.characterData.characterName
                                        , Config.ShortStoreUrlIos
                                        , Config.ShortStoreUrlAndroid
                                     );
            case TextType.NewCharacterGet:
                return "テストしてます。";
        }
        // Reached only for an integer cast to TextType that matches neither member.
        return null;
    }
}
