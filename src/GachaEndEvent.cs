// ガチャ終了時に引いたキャラクタIDを渡す
public delegate void GachaEndEvent(int characterId);
