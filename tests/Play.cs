using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the console host does, with its save folder in a new temporary folder,
/// optionally holding a saved Info.txt.
/// </summary>
static class Play
{
    public static void Start()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Host.Boot();
    }

    public static void Start(bool music, int blocks, int distance)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        using (BinaryWriter writer = new BinaryWriter(File.Create(folder + "/Info.txt")))
        {
            writer.Write(music);
            writer.Write(blocks);
            writer.Write(distance);
        }
        Application.persistentDataPath = folder;
        Host.Boot();
    }

    public static InGame Game { get { return GameControl.controlRef.inGame; } }

    public static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    public static GameObject At(string tag, Vector3 cell)
    {
        return Tagged(tag).FirstOrDefault(o => o.transform.position == cell);
    }
}
