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
        string base64key;
        byte[] encryptedData;
        EncryptAES(packedData, out base64key, out encryptedData);

        byte[] encryptedKey = Encoding.UTF8.GetBytes(base64key);

        string path = generalDataPath;
        using FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
        BinaryWriter binaryWriter = new BinaryWriter(fileStream);

        binaryWriter.Write(encryptedKey.Length);
        binaryWriter.Write(encryptedKey);

        binaryWriter.Write(encryptedData.Length);
        binaryWriter.Write(encryptedData);
        fileStream.Close();

        Debug.Log("GeneralData Saved : " + path);
    }
}
