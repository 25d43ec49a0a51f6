// The one test that switches the store stand-in to paid: a paid pack adds its coins.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The fixture's folder and the game's static state are shared with the other tests in this
/// collection, which run one after another.
/// </summary>
[Collection("in-process")]
public class PaidPurchaseTests
{
    readonly InProcessFixture fixture;

    public PaidPurchaseTests(InProcessFixture fixture)
    {
        this.fixture = fixture;
    }

    [Fact]
    public void PaidCoinPackAddsItsCoins()
    {
        // Payments are accepted only inside this try, and the finally resets them to false so that
        // later in-process tests see unpaid purchases.
        UnityPurchasing.PaymentsAccepted = true;
        try
        {
            Scenes.Build("Main");
            // Three hundred frames of 1/30 s make ten seconds, the same as "wait 10" in the
            // process runs.
            for (int i = 0; i < 300; i++) Engine.Frame(1f / 30f);
            int before = Data.Instance.m_Chips;
            Object.FindObjectOfType<PanelManager>().showShop();
            Engine.Frame(1f / 30f);
            Object.FindObjectOfType<StoreItem>().OnStoreItemClicked();
            for (int i = 0; i < 60; i++) Engine.Frame(1f / 30f);
            // The first shop item pays 250 coins, both in memory and in the fixture's Save.json.
            Assert.Equal(before + 250, Data.Instance.m_Chips);
            Assert.Equal(before + 250, Play.Saved(fixture.Data).chips);
        }
        finally
        {
            UnityPurchasing.PaymentsAccepted = false;
            // Every scene root is destroyed so that the next test in the collection builds its
            // scene from nothing.
            foreach (GameObject root in Engine.Roots()) Object.DestroyImmediate(root);
        }
    }
}
