// The local save and the session-file encryption, through the first commit's own code.
using System.IO;
using Google;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the in-process collection share one InProcessFixture and its data directory, and xUnit
/// runs them one at a time, which matters because they change shared state such as
/// CloudSave.Instance.Data and Debug.Output.
/// </summary>
[Collection("in-process")]
public class SaveAndFileTests
{
    readonly InProcessFixture fixture;

    public SaveAndFileTests(InProcessFixture fixture)
    {
        this.fixture = fixture;
    }

    [Fact]
    public void LocalSaveIsCreatedWithTheStartingRecordAndReadBack()
    {
        // The fixture's first save is the starting record: 100 chips, Cluster 1, level "1" stored
        // as a string, and seven Days entries.
        CloudData first = JsonUtility.FromJson<CloudData>(fixture.FirstSave);
        Assert.Equal(100, first.chips);
        Assert.Equal("Cluster 1", first.currentCluster);
        Assert.Equal("1", first.currentLevel);
        Assert.Equal(7, first.Days.Count);

        // LoadData below replaces the shared singleton's record, so the original is kept and put
        // back in finally for the rest of the collection.
        CloudData kept = CloudSave.Instance.Data;
        try
        {
            Play.Save(fixture.Data, new CloudData { chips = 250, currentCluster = "Cluster 2", currentLevel = "3" });
            CloudSave.Instance.LoadData();
            Assert.Equal(250, CloudSave.Instance.Data.chips);
            Assert.Equal("Cluster 2", CloudSave.Instance.Data.currentCluster);
            Assert.Equal("3", CloudSave.Instance.Data.currentLevel);
        }
        finally
        {
            CloudSave.Instance.Data = kept;
            // Saving again writes the kept record back to disk as well, so a later LoadData does
            // not bring back the 250-chip record.
            CloudSave.Instance.SaveData();
        }
    }

    [Fact]
    public void CryptoStringDecryptsBackToTheTextAlone()
    {
        // Key and IV are static, each sixteen UTF-8 bytes here, and they stay set for anything
        // else in the process that uses CryptoString.
        CryptoString.Key = System.Text.Encoding.UTF8.GetBytes("0123456789abcdef");
        CryptoString.IV = System.Text.Encoding.UTF8.GetBytes("fedcba9876543210");
        // The round trip must give back exactly the text, with no extra characters.
        Assert.Equal("level 7", CryptoString.Decrypt(CryptoString.Encrypt("level 7")));
    }

    [Fact]
    public void SessionFileIsEncryptedAndDecryptedBack()
    {
        // Through the tool object in the main scene, as a developer calls it.
        string data = Play.NewData();
        // The session file is looked for under ATMOODocs/ServerDB in the data directory, and its
        // encrypted copy goes beside it as SessionDb.talsarel.me.
        string dir = Path.Combine(data, "ATMOODocs", "ServerDB");
        Directory.CreateDirectory(dir);
        string json = "{\"session\":\"abc\",\"level\":7}";
        File.WriteAllText(Path.Combine(dir, "SessionDb.json"), json);

        Play.Run(data, "wait 10; call EncryptTester.EncryptSessionFile");
        byte[] cipher = File.ReadAllBytes(Path.Combine(dir, "SessionDb.talsarel.me"));
        Assert.DoesNotContain("session", System.Text.Encoding.UTF8.GetString(cipher));

        // Deleting the plain file first means the JSON read back below can only have come from the
        // decryption.
        File.Delete(Path.Combine(dir, "SessionDb.json"));
        Play.Run(data, "wait 10; call EncryptTester.DecryptSessionFile");
        Assert.Equal(json, File.ReadAllText(Path.Combine(dir, "SessionDb.json")));
    }

    [Fact]
    public void MissingSessionFileIsReportedAndNothingIsWritten()
    {
        var log = new StringWriter();
        var output = Debug.Output;
        Debug.Output = log;
        try
        {
            // A directory that does not exist leaves both calls with no file to find, and the path
            // is reset in finally because the collection shares it.
            Application.persistentDataPath = Path.Combine(fixture.Data, "nowhere");
            EncryptTester tester = new GameObject("Encryption").AddComponent<EncryptTester>();
            tester.EncryptSessionFile();
            tester.DecryptSessionFile();
        }
        finally
        {
            Debug.Output = output;
            Application.persistentDataPath = fixture.Data;
        }
        Assert.Contains("No SessionDb.json exists", log.ToString());
        Assert.Contains("No SessionDb.talsarel.me exists", log.ToString());
        // Neither call creates the missing directory when it reports the absent file.
        Assert.False(Directory.Exists(Path.Combine(fixture.Data, "nowhere")));
    }
}
