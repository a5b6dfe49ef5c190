/*
 * Holds save data as a ScriptableObject: a cleared flag per stage, explanation-viewed flags, two
 * tutorial flags and the last stage. Save writes all fields with a BinaryWriter to progress.pgs in
 * Application.persistentDataPath, and Load reads them back in the same order. A file of exactly
 * the expected size is read straight through. A file of any other size is read field by field,
 * stopping at the end of the file and leaving unread fields unchanged. With no file, Load changes
 * nothing.
 */
using System.IO;
using UnityEngine;
using QUAVIRA;

[System.Serializable]
[CreateAssetMenu(fileName = "Progress", menuName = "Progress", order = 1)]
public class Progress : ScriptableObject
{
    public bool[] Cleared = new bool[80];
    /// <summary>
    /// The starting sizes, 80 and 5 with the current SceneConstants, define the default file
    /// layout.
    /// </summary>
    public bool[] ExplanationsViewed = new bool[SceneConstants.ExplanationsStagesIndex.Length];
    public bool TutDragViewed = false;
    public bool ClearedCreditViewed = false;
    public int LastStage = 0;

    public bool AllCleared
    {
        get {
            return ClearedCount == Cleared.Length;
        }
    }

    public int ClearedCount
    {
        get {
            int count = 0;

            for (int i = 0; i < Cleared.Length; i++) {
                if (Cleared[i]) {
                    count++;
                }
            }

            return count;
        }
    }

    public int FurthestStage
    {
        get {
            // Returns the index of the last entry in the leading run of cleared stages, so it
            // returns 0 both when nothing is cleared and when only entry 0 is.
            int furthestClearedStage = 0;

            for (int i = 0; i < Cleared.Length; i++) {
                if (!Cleared[i]) {
                    break;
                }

                furthestClearedStage = i;
            }

            return furthestClearedStage;
        }
    }



    public void Save()
    {
        // FileMode.Create replaces any existing file, so each save rewrites the whole layout.
        FileStream fs = File.Open(Application.persistentDataPath + "/progress.pgs", FileMode.Create);
        using (BinaryWriter bw = new BinaryWriter(fs)) {
            for (int i = 0; i < Cleared.Length; i++) {
                bw.Write(Cleared[i]);
            }
            for (int i = 0; i < ExplanationsViewed.Length; i++) {
                bw.Write(ExplanationsViewed[i]);
            }
            bw.Write(TutDragViewed);
            bw.Write(ClearedCreditViewed);
            bw.Write(LastStage);
        }
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/progress.pgs")) {
            // One byte per bool plus four for the Int32: with the default sizes, 80 + 5 + 2 + 4 =
            // 91 bytes.
            int expectedLength = Cleared.Length + ExplanationsViewed.Length + 2 + 4;
            FileInfo info = new FileInfo(Application.persistentDataPath + "/progress.pgs");
            if (info.Length != expectedLength) {
                FileStream fs = File.Open(Application.persistentDataPath + "/progress.pgs", FileMode.Open);
                using (BinaryReader br = new BinaryReader(fs)) {
                    // Example: a 50-byte file fills Cleared[0..49] and then returns at the skip
                    // step; a 100-byte file reads all 91 expected bytes and ignores the rest.
                    int readLength = 0;
                    // Reads the Cleared entries that the file holds.
                    for (int i = 0; i < info.Length && i < Cleared.Length; i++) {
                        Cleared[i] = br.ReadBoolean();
                        readLength++;
                    }
                    if (readLength < Cleared.Length) {
                        // Skips the rest of the Cleared block, and returns at the end of the file.
                        int skipCount = Cleared.Length - readLength;
                        for (int i = 0; i < skipCount; i++) {
                            // readLength + 1 <= info.Length checks that another byte remains
                            // before each read.
                            if (readLength + 1 <= info.Length) {
                                br.ReadBoolean();
                                readLength++;
                            } else {
                                return;
                            }
                        }
                    }
                    for (int i = 0; i < ExplanationsViewed.Length; i++) {
                        if (readLength + 1 <= info.Length) {
                            ExplanationsViewed[i] = br.ReadBoolean();
                            readLength++;
                        } else {
                            return;
                        }
                    }
                    if (readLength + 1 <= info.Length) {
                        TutDragViewed = br.ReadBoolean();
                        readLength++;
                    } else {
                        return;
                    }
                    if (readLength + 1 <= info.Length) {
                        ClearedCreditViewed = br.ReadBoolean();
                        readLength++;
                    } else {
                        return;
                    }
                    // The Int32 needs four bytes left, so a file that ends partway through it
                    // leaves LastStage unchanged.
                    if (readLength + 4 <= info.Length) {
                        LastStage = br.ReadInt32();
                        readLength += 4;
                    } else {
                        return;
                    }
                }
            } else {
                // This path reads without bounds checks and relies on the length test above.
                FileStream fs = File.Open(Application.persistentDataPath + "/progress.pgs", FileMode.Open);
                using (BinaryReader br = new BinaryReader(fs)) {
                    for (int i = 0; i < Cleared.Length; i++) {
                        Cleared[i] = br.ReadBoolean();
                    }
                    for (int i = 0; i < ExplanationsViewed.Length; i++) {
                        ExplanationsViewed[i] = br.ReadBoolean();
                    }
                    TutDragViewed = br.ReadBoolean();
                    ClearedCreditViewed = br.ReadBoolean();
                    LastStage = br.ReadInt32();
                }
            }
        }
    }
}
