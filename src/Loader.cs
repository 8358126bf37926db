using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads and unloads world scenes additively and tells whether any of that is still running.
/// </summary>
public class Loader
{
    List<AsyncOperation> pending = new List<AsyncOperation>();

    public bool IsLoading
    {
        get
        {
            for (int i = pending.Count - 1; i >= 0; i--)
            {
                if (pending[i].isDone)
                    pending.RemoveAt(i);
            }
            return pending.Count > 0;
        }
    }

    public void LoadWorld(string scene)
    {
        Add(SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive));
    }

    public void Unload(string scene)
    {
        Add(SceneManager.UnloadSceneAsync(scene));
    }

    void Add(AsyncOperation op)
    {
        if (op != null)
            pending.Add(op);
    }
}
