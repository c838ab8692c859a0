/*
 * Acts as the shared hub that other scripts reach through its static reference, holding the block
 * stock, distance, music setting and scene links. Saved values are loaded from a small binary file
 * in Awake, applied to the music toggle and fades in Start, and written back when the application
 * quits.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Groups the three saved values; Save and Load write and read its fields by hand in the same
/// order.
/// </summary>
[Serializable]
class Data
{
    public bool music;
    public int blockCount;
    public int distance;
}

public class GameControl : MonoBehaviour {
    public static GameControl controlRef;

    public InGame inGame;
    public SoundControl controlRefSound;
    public MenuControl controlRefMenu;
    public GUIControl controlRefGUI;
    public CubeLoader controlRefLoader;

    public Transform camera;

    public int blockCount;
    public int distance;

    public int boardX;
    public int boardY;
    public int boardZ;

    public bool music;
    public bool fx;

    void Awake()
    {
        Load();
    }

    void Start()
    {
        controlRef = GetComponent<GameControl>();
        if (!music)
        {
            controlRefSound.fadeOut();
            inGame.Music.isOn = false;
        }
        else
        {
            controlRefSound.fadeIn();
            inGame.Music.isOn = true;
        }
    }

    void OnApplicationQuit()
    {
        // Distance saved on quit is home's x truncated, not the last value set during play.
        distance = (int)inGame.home.x;
        Save();
    }

    public void SetMusic()
    {
        if (music)
        {
            controlRefSound.fadeIn();
        }
        // Paused time forces a fade out, even right after a fade in when music is on.
        if (!music || Time.timeScale ==0)
        {
            controlRefSound.fadeOut();
        }
    }

    void Save()
    {
        // File.Create replaces any earlier file, so each save writes the three values fresh: one
        // bool byte, then two 4-byte ints.
        FileStream file = File.Create(Application.persistentDataPath + "/Info.txt");
        BinaryWriter writer = new BinaryWriter(file);

        Data data = new Data();
        data.music = music;
        data.blockCount = blockCount;
        data.distance = distance;

        writer.Write(data.music);
        writer.Write(data.blockCount);
        writer.Write(data.distance);
        writer.Flush();
        file.Close();
    }

    void Load()
    {
        // With no file yet, the values set in the inspector stay.
        if (File.Exists(Application.persistentDataPath + "/Info.txt"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/Info.txt", FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            Data data = new Data();
            // A file cut short, as a crash while saving leaves it, keeps the inspector values
            // and is closed, so the next save can replace it.
            try
            {
                data.music = reader.ReadBoolean();
                data.blockCount = reader.ReadInt32();
                data.distance = reader.ReadInt32();

                music = data.music;
                blockCount = data.blockCount;
                distance = data.distance;
            }
            catch (EndOfStreamException)
            {
            }
            file.Close();
        }
    }
}
