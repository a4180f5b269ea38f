using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A target of the game's callbacks: keeps what it was sent.</summary>
public class CallbackProbe : MonoBehaviour
{
    /// <summary>
    /// Each callback is recorded as "Covered " plus its argument, so a fade started with 3 records
    /// "Covered 3".
    /// </summary>
    public List<string> Calls = new List<string>();
    void Covered(object arg) { Calls.Add("Covered " + arg); }
}

/// <summary>The game's widgets, buttons, clips and tweens as the NGUI, tk2d and iTween stand-ins run them.</summary>
public class NguiTests
{
    static GameObject Button(GameObject parent, string name, GameObject target, string function)
    {
        // Transform.Find returns null for a missing child, and .gameObject on that null then
        // throws, so the child named here must exist.
        GameObject btn = parent.transform.Find(name).gameObject;
        UIButtonMessage msg = btn.GetComponent<UIButtonMessage>();
        msg.target = target;
        msg.functionName = function;
        return btn;
    }

    [Fact]
    public void ExitPopupNoButtonClosesIt()
    {
        TestRun.Start();
        LoadExitPop pop = LoadExitPop.instance;
        pop.ShowPop();
        Assert.True(pop.m_bShow);
        // ShowPop moves the popup to x = 0, the same place Shown in the login tests treats as on
        // screen.
        Assert.Equal(0f, pop.transform.localPosition.x);
        Button(pop.gameObject, "btn_No", pop.gameObject, "ClickNoBTN");

        Assert.True(NguiCommands.Click("LoadExitPop/btn_No"));
        Engine.RunFrames(30);

        Assert.False(pop.m_bShow);
        // Closing returns the popup to its waiting x, WaitUIPosX, rather than deactivating it.
        Assert.Equal(pop.WaitUIPosX, pop.transform.localPosition.x);
    }

    [Fact]
    public void FadeCoversTheScreenCallsBackThenUncovers()
    {
        TestRun.Start();
        Obj_FadeInOut fade = Engine.Placeholder("Fade").GetComponent<Obj_FadeInOut>();
        // From black to clear: fading in darkens toward black, and the way back clears to
        // transparent.
        fade.mBlack.from = Color.black;
        fade.mBlack.to = Color.clear;
        CallbackProbe probe = new GameObject("probe").AddComponent<CallbackProbe>();
        Engine.RunFrames(1);

        fade.StartFadeIn(probe.gameObject, "Covered", 3);
        // RunUntil gives up after 60 frames and returns false, which fails the assert if the
        // callback never came.
        Assert.True(Engine.RunUntil(() => probe.Calls.Count > 0, 60));
        Assert.Equal(new[] { "Covered 3" }, probe.Calls);
        // The callback arrives only when the screen is fully black.
        Assert.Equal(1f, fade.mBlack.color.a);

        Engine.RunFrames(70);
        Assert.Equal(0f, fade.mBlack.color.a);
        // After clearing, the black sprite is also switched off, not just left transparent.
        Assert.False(fade.mBlack.enabled);
    }

    [Fact]
    public void FireEffectRemovesItselfWhenItsClipEnds()
    {
        TestRun.Start();
        GameObject fx = Engine.Placeholder("FireEffect");
        FireEffectControl fire = fx.GetComponent<FireEffectControl>();
        Engine.RunFrames(1);

        fire.SetAni(3);
        // SetAni(3) selects clip 3 on the effect's tk2d sprite.
        Assert.Equal(3, fx.GetComponent<tk2dAnimatedSprite>().clipId);
        Engine.RunFrames(10);
        // Unity's bool conversion of a destroyed object gives false, so this checks that the
        // effect still exists 10 frames after its clip started.
        Assert.True(fx);

        Engine.RunFrames(30);
        Assert.False(fx);
    }

    [Fact]
    public void GaugeCountsDownAndShrinksTheBar()
    {
        TestRun.Start();
        gageBar gauge = Engine.Placeholder("HPGauge").GetComponent<gageBar>();
        Engine.RunFrames(1);
        gauge.Init(100, true, 6, 200f, 10f);
        Assert.Equal("100/100", gauge.scr_text.text);

        gauge.SetBarValue(40);
        Engine.RunFrames(30);
        // The bar moves toward the new value over frames: after 30 frames it is still wider than
        // its final 80.
        Assert.True(gauge.scr_gageBar.transform.localScale.x > 80f);

        Engine.RunFrames(40);
        Assert.Equal("40/100", gauge.scr_text.text);
        // After 70 frames in all, the text and the bar have both settled on 40 of 100, and 80 is
        // the bar's width for that value.
        Assert.Equal(80f, gauge.scr_gageBar.transform.localScale.x);
    }

    [Fact]
    public void HitShakesTheHpBarThenPutsItBack()
    {
        TestRun.Start();
        battle_MyHP hp = Engine.Placeholder("MyHP").GetComponent<battle_MyHP>();
        Engine.RunFrames(1);
        hp.transform.position = new Vector3(10f, 20f, 0f);
        hp.SetHPInfo(Vector3.zero, 200f, 10f, 100);
        hp.SetHP(100, false);

        // The hit arrives by message name with -30, taking the HP from 100 to 70.
        hp.SendMessage("Hit", -30);
        Engine.RunFrames(6);
        // Six frames into the shake, the bar is away from its set position.
        Assert.NotEqual(new Vector3(10f, 20f, 0f), hp.transform.position);

        Engine.RunFrames(60);
        Assert.Equal(new Vector3(10f, 20f, 0f), hp.transform.position);
        Assert.Equal("70/100", hp.mHPGageBar.scr_text.text);
    }

    [Fact]
    public void EquippedItemsFillTheirSlotsAndASlotClickTakesOne()
    {
        TestRun.Start();
        InvDatabase db = Engine.Placeholder("ItemDatabase").GetComponent<InvDatabase>();
        // Item level is drawn between minItemLevel and maxItemLevel, so the sword's level must
        // land in 3..4.
        db.items.Add(new InvBaseItem { id16 = 5, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 4 });
        db.items.Add(new InvBaseItem { id16 = 6, name = "Buckler", slot = InvBaseItem.Slot.Shield, minItemLevel = 1, maxItemLevel = 1 });
        GameObject hero = Engine.Placeholder("Hero");
        EquipItems equip = hero.GetComponent<EquipItems>();
        // ID 99 matches no item in the database, which brings the "Can't resolve" log line.
        equip.itemIDs = new[] { 5, 6, 99 };
        UIEquipmentSlot slot = Engine.Placeholder("WeaponSlot").GetComponent<UIEquipmentSlot>();
        // Two frames let EquipItems equip its items and then remove itself from the hero.
        Engine.RunFrames(2);

        // Single fails if the hero ended with no equipment component or more than one.
        InvEquipment eq = hero.GetComponents<InvEquipment>().Single();
        Assert.Equal("Sword", eq.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
        Assert.InRange(eq.GetItem(InvBaseItem.Slot.Weapon).itemLevel, 3, 4);
        Assert.Equal("Buckler", eq.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
        Assert.Empty(hero.GetComponents<EquipItems>());
        Assert.Contains(Engine.Logs, l => l.Contains("Can't resolve the item ID of 99"));

        slot.equipment = eq;
        slot.slot = InvBaseItem.Slot.Weapon;
        NguiCommands.Click("WeaponSlot");
        Assert.Null(eq.GetItem(InvBaseItem.Slot.Weapon));
        // Clicking the slot takes the sword off the equipment and puts it into the static
        // UIItemSlot.held.
        Assert.Equal("Sword", UIItemSlot.held.baseItem.name);
    }
}
