/*
 * Saves general settings as packed, AES-encrypted bytes framed for GeneralDataReader.
 */
using System.IO;
using System.Text;

using UnityEngine;

public class GeneralDataWriter : SaveDataBase {

    //********
    //書き込み
    //********
    public static void Write(GeneralData generalData) {
        //generalDataをByte型配列に変換する
        byte[] packedData = packer.Pack(generalData);

        //暗号化
        string iv;
        byte[] encryptedData;
        EncryptAES(packedData, out iv, out encryptedData);

        // The IV string is stored as UTF‑8 bytes with a length prefix, which the reader decodes
        // the same way.
        byte[] iv_bytes = Encoding.UTF8.GetBytes(iv);

        string path = generalDataPath;
        using FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
        BinaryWriter binaryWriter = new BinaryWriter(fileStream);

        binaryWriter.Write(iv_bytes.Length);
        binaryWriter.Write(iv_bytes);

        binaryWriter.Write(encryptedData.Length);
        binaryWriter.Write(encryptedData);
        fileStream.Close();

        Debug.Log("GeneralData Saved : " + path);
    }
}
