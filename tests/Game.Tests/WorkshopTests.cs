/*
 * Opens the workshop after granting currency, picks items by their shown name and confirms builds
 * through popups. It then checks the save's currency and upgrade levels. Item finds a live
 * WorkshopItem by its name label; First throws if none matches, so a renamed item fails loudly.
 * The last test unlocks wheel levels straight in the save, then checks the chosen look and the
 * energy left after damage in a run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The workshop sells upgrade levels; the levels bought toughen the run and the look is picked.
public class WorkshopTests : PlayTest
{
    static void OpenWorkshop(int currency)
    {
        BootToMainMenu();
        // Currency is added after boot and before the workshop opens.
        Save.AddCurrency(currency);
        Go("Workshop", UIController.State.InWorkshop);
    }

    static WorkshopItem Item(string name)
    {
        return Object.FindObjectsOfType<WorkshopItem>().First(i => i.oName.text == name);
    }

    [Fact]
    public void BuildingSpendsTheCostUnlocksTheLevelAndDoublesTheNextCost()
    {
        OpenWorkshop(1000);
        Boot.Click("Wheel (I)");
        Boot.Click("Build");
        Boot.Click("Yes");

        // Wheel (I) costs 100: 1000 − 100 = 900, and the next level's price reads 200, twice that.
        Assert.Equal(900, Save.Currency);
        Assert.Equal(1, Save.GetHighestUpgradeLevel("WHEEL"));
        Assert.Equal("200", Item("Wheel (II)").oPrice.text);
        Texture wheel = Object.FindObjectOfType<ScreenWorkshop>().oWheelRender.mainTexture;
        Go("Back", UIController.State.InMainMenu);
        // Unity's overloaded == reports a destroyed object as null, so this holds once leaving the
        // screen has destroyed the render texture.
        Assert.True(wheel == null);
        // WorkshopItem.OnBuildItem calls TutorialManager.BuyUpgrade, which logs an error for any purchase after the tutorial.
        Assert.Equal(1, EngineHost.ErrorCount);
    }

    [Fact]
    public void TooLittleCurrencyOnlySaysHowMuchIsMissing()
    {
        OpenWorkshop(200);
        Boot.Click("Lightning (I)");
        Boot.Click("Build");
        // With 200 held, the message reports 50 missing, so Lightning (I) costs 250 and nothing is
        // spent.
        Assert.Contains(string.Format(Localization.Get("STR_NOT_ENOUGH_CURRENCY"), "50"), Boot.Look());
        Boot.Click("No");
        Assert.Equal(200, Save.Currency);
        Assert.Equal(0, Save.GetHighestUpgradeLevel("LIGHTNING"));

        Boot.Click("Ram (I)");
        Boot.Click("Build");
        Boot.Click("Yes");
        // Ram (I) costs exactly 200, so a build with exactly enough currency goes through and
        // leaves 0.
        Assert.Equal(0, Save.Currency);
        Assert.Equal(1, Save.GetHighestUpgradeLevel("RAM"));
    }

    [Fact]
    public void LevelButtonsPickTheLookAndBoughtLevelsToughenTheWheel()
    {
        BootToMainMenu();
        Save.UnlockUpgrade(Upgrades.Load().List.First(u => u.Part == "WHEEL"), 2);
        Go("Workshop", UIController.State.InWorkshop);
        Boot.Click("Wheel (III)");
        // Level1 stores look 1 in the save and swaps the intact big wheel's material to match.
        Boot.Click("Level1");
        Assert.Equal(1, Save.GetUpgradeVisual(UIDoomWheel.Part.WHEEL));
        Assert.Equal("WheelWood1", Wheel.oVisuals.oBigWheel.oIntact.GetComponent<Renderer>().sharedMaterial.name);
        Go("Back", UIController.State.InMainMenu);

        StartRun();
        Wheel.AddDamage(110);
        // 110 damage leaves Energy at 0.9 within three decimals, a figure that depends on the
        // wheel levels unlocked above.
        Assert.Equal(0.9f, Wheel.Energy, 3);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
