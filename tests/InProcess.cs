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
    public readonly bool LoggedBeforeInit;

    public InProcessFixture()
    {
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + new WebStandIn().Port);
        Data = Play.NewData();
        Application.persistentDataPath = Data;
        Google.CloudSave unused = Google.CloudSave.Instance;
        FirstSave = File.ReadAllText(Path.Combine(Data, "Save.json"));
        // Before AnalyticsManager.Init nothing is logged (checked first, while nothing has run it).
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.APP_QUIT, new System.Collections.Generic.Dictionary<string, object>());
        LoggedBeforeInit = File.Exists(Path.Combine(Data, "LogFile.txt"));
    }
}

[CollectionDefinition("in-process")]
public class InProcessCollection : ICollectionFixture<InProcessFixture> { }
