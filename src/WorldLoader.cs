/*
 * Picks worlds from a shuffled copy of the repository list and loads their scenes through Loader
 * in a MEC coroutine, unloading the previous scene first. ShuffleWorlds must run before
 * GetWorldSettings or Load, because both index the list it builds.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;
using Zenject;

public class WorldLoader : MonoBehaviour
{
    [Inject] Board board;
    [Inject] Loader loader;
    [Inject] RepoWorlds worlds;

    string worldCurrent;
    bool isLoading;

    List<WorldSettings> worldsCur;

    public void ShuffleWorlds()
    {
        if (worldsCur == null)
        {
            worldsCur = new List<WorldSettings>(worlds.Count);
        }
        else
        {
            worldsCur.Clear();
        }
            
        for (int i = 0; i < worlds.Count; i++)
        {
            worldsCur.Add(worlds.Get(i));
        }

        worldsCur.Shuffle();
    }

    public WorldSettings GetWorldSettings(int worldId)
    {
        // A negative id unloads the current world and clears the background instead of selecting a
        // world.
        if (worldId < 0)
        {
            UnloadCurrent();
            worldCurrent = null;
            return null;
        }

        if (worldId >= worldsCur.Count)
        {
            Debug.LogWarningFormat("World repeated");

            // Ids past the end wrap around: with 5 worlds, id 7 gives index 2.
            worldId = worldId % worldsCur.Count;
        }

        return worldsCur[worldId];
    }

    public void Load(int worldId)
    {
        WorldSettings new_world = GetWorldSettings(worldId);
        if (new_world == null)
        {
            return;
        }

        Timing.RunCoroutine(WorldChange_Async(new_world.SceneId));
    }

    IEnumerator<float> WorldChange_Async(string worldNew)
    {
        isLoading = true;

        if (worldNew != worldCurrent)
        {
            UnloadCurrent();

            // Waits frame by frame until the loader has finished any pending work before starting
            // the new load.
            while (loader.IsLoading)
            {
                yield return 0;
            }

            loader.LoadWorld(worldNew);
            worldCurrent = worldNew;
        }
        else
        {
            // For the same scene nothing is reloaded; the background value is assigned to itself
            // instead.
            board.Background.Value = board.Background.Value;
        }

        isLoading = false;
    }


    void UnloadCurrent()
    {
        if (!string.IsNullOrEmpty(worldCurrent))
        {
            loader.Unload(worldCurrent);
        }
        // The background is cleared even when no world was loaded, which makes
        // ParallaxController.Update skip its layers.
        board.Background.Value = null;
    }
}
