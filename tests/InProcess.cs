// Tests that run the game's code inside the test process share its static state (the data
// folder, CloudSave, Data, GameManager.instance), so they run one after another on one folder that
// the fixture sets up first, online through the loopback web stand-in.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class InProcessFixture
{
    public readonly string Data;
    public readonly string FirstSave;

    public InProcessFixture()
    {
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + new WebStandIn().Port);
        Data = Play.NewData();
        Application.persistentDataPath = Data;
        Google.CloudSave unused = Google.CloudSave.Instance;
        FirstSave = File.ReadAllText(Path.Combine(Data, "Save.json"));
    }
}

[CollectionDefinition("in-process")]
public class InProcessCollection : ICollectionFixture<InProcessFixture> { }
