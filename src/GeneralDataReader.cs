using System.IO;
using System.Text;

using UnityEngine;

    public class GeneralDataReader : SaveDataBase {

    //********
    //読み込み
    //********
    public static GeneralData Read() {


        string path = generalDataPath;
        Debug.Log("load file path : " + path);
        using FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        BinaryReader binaryReader = new BinaryReader(fileStream);

        int keyLength = binaryReader.ReadInt32();
        byte[] encryptedKey = binaryReader.ReadBytes(keyLength);

        int dataLength = binaryReader.ReadInt32();
        byte[] encryptedData = binaryReader.ReadBytes(dataLength);

        fileStream.Close();

        string base64key = Encoding.UTF8.GetString(encryptedKey);

        byte[] packedData;
        DecryptAES(encryptedData, base64key, out packedData);
        Debug.Log("load gen file successs.");
        return packer.Unpack<GeneralData>(packedData);
    }
}
