/*
 * Data shape for user info; IsAdvertisement is true only for a positive advertisement value.
 */
using System;

[Serializable]
public class ResponseUserInfoData
{
	public string user_id;
	public int charge_point;
	public int advertisement;
	public int failed;

	//広告機能を使っていいかどうか
	public bool IsAdvertisement ()
	{
		return advertisement > 0;
	}
}
