/*
 * Saves a SaveData to a slot: packs it with MsgPack and encrypts it with a fresh IV. The IV and
 * the ciphertext are written, each after its Int32 length, to dataPath plus the slot number plus
 * ".dat", replacing any existing file.
 */
using UnityEngine;
using System.IO;
using System.Text;
using MsgPack;

public class SaveDataWriter : SaveDataBase 
{
	public static void Write(SaveData saveData, int dataNum)
	{
		var packedData = packer.Pack(saveData);

		// 暗号文作成
		string iv;
		byte[] encryptedBytes;
		SaveDataBase.EncryptAES(packedData, out iv, out encryptedBytes);
		byte[] iv_bytes = Encoding.UTF8.GetBytes(iv);

		// ファイルに書く確認
		string path = (dataPath + dataNum + ".dat");
		using var fs = new FileStream(path, FileMode.Create, FileAccess.Write);
		var writer = new BinaryWriter(fs);
		{
			// 初期化ベクトル書き込み
			writer.Write(iv_bytes.Length);
			writer.Write(iv_bytes);

			// 暗号データを書く
			writer.Write(encryptedBytes.Length);
			writer.Write(encryptedBytes);
		}
		fs.Close();
		Debug.Log("Data Saved : " + dataPath + dataNum + ".dat");
	}
}
