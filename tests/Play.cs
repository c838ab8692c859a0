using System;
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

    /// <summary>
    /// Moves one of the spare blocks to a cell.
    /// </summary>
    public static Transform Put(Vector3 cell)
    {
        Transform block = Tagged("delete").First(o => o.transform.position.x > Game.home.x + 1).transform;
        block.position = cell;
        return block;
    }

    public static string Tap(Vector3 cell)
    {
        return Host.Do(FormattableString.Invariant($"tap {cell.x} {cell.y} {cell.z}"));
    }
}
