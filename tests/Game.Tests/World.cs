using System;
using System.IO;
using System.Linq;
using UnityEngine;
using ZALDATO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A fresh host world per test: engine and stand-ins reset, the kit's statics cleared, PlayerPrefs
// in a temporary file, and everything printed captured.
public abstract class World : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected World()
    {
        Console.SetOut(output);
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        ZALDATOData.lstBanner = ZALDATOData.lstInter = ZALDATOData.lstIcon = ZALDATOData.lstMoreGame = null;
        ZALDATOData.lstMoreGameID.Clear();
        ZALDATOData.appConfig = ZALDATOData.deviceID = ZALDATOKeyID.textDisplay = "";
        ZALDATOData.isConfigLoaded = false;
        ZALDATOData.indexBanner = 1;
        ZALDATOData.indexInter = 0;
        ZALDATOData.timeInterstitialDelay = 10;
        Script.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    protected string Out => output.ToString();
    protected static void Play(params string[] lines) => Script.Run(lines);
    protected static GameObject Find(string name) => Engine.Find(name);
    protected static T Find<T>(string name) => Engine.Find(name).GetComponent<T>();

    // GamePlay after the splash has loaded the tables and the kit; the first shape is set.
    protected static void ToGamePlay(int firstShape = 2)
    {
        Play("scene Loading", "wait 0.1", "scene GamePlay", "wait 0.02");
        Managers.Spawner.numberBlock = firstShape;
    }

    protected static Transform Shape => Managers.Game.currentShape.transform;

    protected static int[] Cells(Transform shape) => shape.Cast<Transform>().Where(b => b.GetComponent<SpriteRenderer>() != null)
        .Select(b => Mathf.RoundToInt(b.position.x) * 100 + Mathf.RoundToInt(b.position.y)).OrderBy(c => c).ToArray();

    // Settled blocks put straight into the grid, as landed shapes leave them.
    protected static void Fill(int y, params int[] columns)
    {
        foreach (int x in columns)
        {
            var block = new GameObject("block", typeof(SpriteRenderer));
            block.transform.position = new Vector3(x, y, 0);
            Managers.Grid.gameGridcol[x].row[y] = block.transform;
        }
    }

    protected static bool Settled(int x, int y) => Managers.Grid.gameGridcol[x].row[y] != null;
}
