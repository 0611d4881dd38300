/*
 * Loads the general settings file written by GeneralDataWriter.
 */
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

        int ivLength = binaryReader.ReadInt32();
        byte[] iv_bytes = binaryReader.ReadBytes(ivLength);

        int dataLength = binaryReader.ReadInt32();
        byte[] encryptedData = binaryReader.ReadBytes(dataLength);

        fileStream.Close();

        // The IV is kept as UTF‑8 text and turned back into the string form that `DecryptAES`
        // takes.
        string iv = Encoding.UTF8.GetString(iv_bytes);

        byte[] packedData;
        DecryptAES(encryptedData, iv, out packedData);
        Debug.Log("load gen file successs.");
        return packer.Unpack<GeneralData>(packedData);
    }
}
