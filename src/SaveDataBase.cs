using UnityEngine;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using MsgPack;

public class SaveDataBase
{
	/////////////////////////
	// 部分フィールド
	/////////////////////////

	// セーブパス
	public static string dataPath = (Application.persistentDataPath + "/" + "data");
	/// <summary>
	/// Each save slot is written to dataPath plus the slot number plus ".dat", so slot 2 becomes
	/// "data2.dat" under persistentDataPath.
	/// </summary>
	public static string generalDataPath = (Application.persistentDataPath + "/" + "gen.dat");

	// 暗号鍵
	protected static string EncryptKey = "YOUR_32_CHAR_ENCRYPTION_KEY_HERE";

	// 初期化ベクトルのサイズ
	protected static int EncryptPasswordCount = 16;

	// 初期化ベクトルに使う文字
	protected static string PasswordChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

	// packer
	protected static ObjectPacker packer = new ObjectPacker();


	/// <summary>
	/// Taken once from PasswordChars, so CreatePassword's modulo always stays inside the string.
	/// </summary>
	protected static int PasswordCharsLength = PasswordChars.Length;

	/////////////////////////
	// メソッド
	/////////////////////////

	// パスワード生成
	protected static string CreatePassword(int count)
	{
		// Builds count characters drawn from PasswordChars. With 62 characters and byte values 0
		// to 255, each byte is reduced modulo 62 to pick one, so 0 and 62 give the same character.
		StringBuilder password = new StringBuilder(count);
		byte[] randomBytes = new byte[count];
		using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) {
			rng.GetBytes(randomBytes);
		}
		for (int i = 0; i < count; i++)
		{ 
			char passwordChar = PasswordChars[randomBytes[i] % PasswordCharsLength];
			password.Append(passwordChar);
		}
		return password.ToString();
	}


	/// <summary>
	/// AES-Encryption
	/// </summary>
	/// <param name="src"> plain text data </param>
	/// <param name="iv"> initialization vector </param>
	/// <param name="dst"> encrypted data </param>
	protected static void EncryptAES(byte[] src, out string iv, out byte[] dst)
	{
		// CreatePasswordで作成したパスワードを返却
		iv = CreatePassword(EncryptPasswordCount);

		// Left null until the stream is flushed, so a failed encrypt leaves no partial output.
		dst = null;

		// The 32-character ASCII key gives 32 UTF-8 bytes for the 256-bit key, and the
		// 16-character IV gives the 16 bytes a 128-bit block needs. A key or IV of any other byte
		// length makes CreateEncryptor throw.
		RijndaelManaged rm = new RijndaelManaged();
		rm.Padding = PaddingMode.PKCS7;
		rm.Mode = CipherMode.CBC;
		rm.KeySize = 256;
		rm.BlockSize = 128;

		// key & iv
		byte[] key = Encoding.UTF8.GetBytes(EncryptKey);
		byte[] iv_bytes = Encoding.UTF8.GetBytes(iv);

		// init encrypt
		ICryptoTransform encryptor = rm.CreateEncryptor(key, iv_bytes);

		// encrypt
		using (MemoryStream msEncrypt = new MemoryStream()) {
			using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write)) {
				// 暗号化したい内容を書く
				csEncrypt.Write(src, 0, src.Length);
				// Writes the PKCS7 padding block; the ciphertext must be read only after this
				// call, or the last block is missing.
				csEncrypt.FlushFinalBlock();

				// 結果
				dst = msEncrypt.ToArray();
			}
		}
	}

	/// <summary>
	/// AES-Decryption
	/// </summary>
	/// <param name="src"> encrypted data </param>
	/// <param name="iv"> initialization vector </param>
	/// <params name="dst"> plain text data </params>
	protected static void DecryptAES(byte[] src, string iv, out byte[] dst)
	{
		// Ciphertext is always at least as long as the plaintext, so src.Length bytes are enough
		// room. The extra bytes past the real data stay zero.
		dst = new byte[src.Length];

		// These settings must match EncryptAES exactly, or decryption fails or returns garbage.
		RijndaelManaged rm = new RijndaelManaged();
		rm.Padding = PaddingMode.PKCS7;
		rm.Mode = CipherMode.CBC;
		rm.KeySize = 256;
		rm.BlockSize = 128;

		// key & iv
		byte[] key = Encoding.UTF8.GetBytes(EncryptKey);
		byte[] iv_bytes = Encoding.UTF8.GetBytes(iv);

		// init decrypt
		ICryptoTransform decryptor = rm.CreateDecryptor(key, iv_bytes);

		// decrypt
		using (MemoryStream msDecrypt = new MemoryStream(src)) {
			// Reads until the stream ends, since one Read call may stop before the last block; dst
			// keeps trailing zero bytes after the plaintext.
			using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read)) {
				// 復号した内容を読む
				int read = 0, n;
				while (read < src.Length && (n = csDecrypt.Read(dst, read, src.Length - read)) > 0) {
					read += n;
				}
			}
		}
	}
}
