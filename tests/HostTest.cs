using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the host the way its commands do, with a save folder of its own and
/// the printed lines captured.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly string SaveFolder = Directory.CreateTempSubdirectory("slide-sum-").FullName;
    readonly StringWriter _output = new StringWriter();
    readonly TextWriter _console = Console.Out;

    protected HostTest()
    {
        Console.SetOut(_output);
    }

    protected string Output => _output.ToString();
    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static AudioManager Audio => Find<AudioManager>();

    /// <summary>Writes a save with Progress.Save, as the game would have left it.</summary>
    protected void SaveProgress(Action<Progress> edit)
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = SaveFolder;
        var progress = ScriptableObject.CreateInstance<Progress>();
        edit(progress);
        progress.Save();
    }

    /// <summary>A fresh Progress loaded from the save folder.</summary>
    protected static Progress Saved()
    {
        var progress = ScriptableObject.CreateInstance<Progress>();
        progress.Load();
        return progress;
    }

    protected void Boot(params string[] commands)
    {
        GameHost.Boot(SaveFolder);
        Run(commands);
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            GameHost.Execute(command);
        }
    }

    /// <summary>
    /// Boots with the stages before it cleared, explanation 1 and the drag tutorial seen, and opens
    /// the stage from stage select.
    /// </summary>
    protected void OpenStage(int number, Action<Progress> edit = null)
    {
        SaveProgress(p =>
        {
            for (int i = 0; i < number - 1; i++)
            {
                p.Cleared[i] = true;
            }
            p.ExplanationsViewed[0] = true;
            p.TutDragViewed = true;
            p.LastStage = number - 1;
            edit?.Invoke(p);
        });
        Boot("tap 540 960", "tap 540 960", "wait 3");
        Assert.Equal(4 + number, Scene);
    }

    /// <summary>The placeholder puzzle's solution: A up into the target's row, B right into its column.</summary>
    protected static void Solve() => Run("drag 180 600 180 960", "wait 2", "drag 60 1320 540 1320", "wait 8");

    public void Dispose()
    {
        Console.SetOut(_console);
        Directory.Delete(SaveFolder, true);
    }
}
