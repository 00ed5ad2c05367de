/*
 * Helpers for hashing, encrypting save text, setting layers through a hierarchy, logging a dialog
 * and decoding JSON. encrypt and decrypt build their cipher through CreateAes, so text only
 * decrypts while Config.SECURITY_SALT stays the same as when it was encrypted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public static class Utils {

	/// <summary>
	/// Gives 32 lowercase hex characters with no dashes.
	/// </summary>
	public static string Md5(string str) {
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(str));
		return BitConverter.ToString(hash).Replace("-", "").ToLower();
	}

	/// セーブデータの暗号化 (鍵とIVはソルトから作る)
	public static string encrypt(string text) {
		// Uses the defaults of Aes.Create, which are CBC mode with PKCS7 padding, and returns the
		// result as Base64.
		using (Aes aes = CreateAes()) {
			byte[] data = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
		}
	}

	public static string decrypt(string text) {
		using (Aes aes = CreateAes()) {
			// Input that is not Base64 throws FormatException; ciphertext made with another salt
			// usually fails the padding check and throws CryptographicException.
			byte[] data = Convert.FromBase64String(text);
			return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
		}
	}

	private static Aes CreateAes() {
		byte[] salt = Encoding.UTF8.GetBytes(Config.SECURITY_SALT);
		Aes aes = Aes.Create();
		// SHA-256 of the salt gives a 32-byte key, so the cipher is AES-256, and MD5 gives the
		// 16-byte IV.
		aes.Key = SHA256.HashData(salt);
		aes.IV = MD5.HashData(salt);
		return aes;
	}

	public static void ChangeLayersRecursively(Transform trans, string layerName) {
		trans.gameObject.layer = LayerMask.NameToLayer(layerName);
		// Recurses through every descendant, inactive ones included.
		foreach (Transform child in trans) {
			ChangeLayersRecursively(child, layerName);
		}
	}

	/// 端末のダイアログでタイトルとメッセージを出す (端末はないので記録に残す)
	public static void ShowSubmitDialog(string title, string message) {
		Debug.Log("Dialog: " + title + "\n" + message);
	}

	public static Dictionary<string, object> JsonStringToDictionary(string json) {
		// The cast throws InvalidCastException when the JSON's top level does not decode to a
		// dictionary.
		return (Dictionary<string, object>)Conversion.Json.Decode(json);
	}
}
