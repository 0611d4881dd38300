/*
 * Loads a save slot from dataPath plus the slot number and ".dat". It reads a length-prefixed IV
 * and then a length-prefixed ciphertext, in the order SaveDataWriter writes them. It decrypts with
 * DecryptAES and unpacks the result into a SaveData with MsgPack.
 */
using UnityEngine;
using System.IO;
using System.Text;
using MsgPack;

public class SaveDataReader : SaveDataBase 
{
	public static SaveData Read(int dataNum)
	{
		// 読み込みたいファイルパス
		string path = (dataPath + dataNum + ".dat");
		Debug.Log("load file path : " + path);

		// ファイル読み込み
		using var fs = new FileStream(path, FileMode.Open, FileAccess.Read);
		var reader = new BinaryReader(fs);
		byte[] iv_bytes;
		byte[] encryptedData;
		{
			int length;

			// 初期化ベクトル取得
			length = reader.ReadInt32();
			iv_bytes = reader.ReadBytes(length);

			// 暗号データ取得
			length = reader.ReadInt32();
			encryptedData = reader.ReadBytes(length);
		}
		fs.Close();

		// 復元
		byte[] decryptedData;
		string iv = Encoding.UTF8.GetString(iv_bytes);
		SaveDataBase.DecryptAES(encryptedData, iv, out decryptedData);
		return packer.Unpack<SaveData>(decryptedData);
	}
}
