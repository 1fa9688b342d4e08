/*
 * Drives the battle code without its scenes. The constructor loads the data tables, waiting frames
 * until they are in, sets up the buff, resource and fight singletons on one object, and gives
 * FightManager an inactive UI root that holds a battle manager and a combat manager. Frame then
 * runs one fighting frame: every update comes before either checkout, and checkout is where dead
 * units leave their group's list. One test fights a whole battle this way. The other calls
 * checkout once by hand and then revives a unit.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests : GameFixture
{
    private readonly FightManager fight;

    public BattleTests()
    {
        // The tables and the three battle singletons, as Init_Data sets them up.
        GameObject root = Host.CreateSceneObject("XXX");
        Base_Data.base_data.init();
        // The tables fill in over later frames. The skill table is the one waited on here, because
        // the fights below use skills.
        StepUntil(() => Base_Data.skill.Count > 0);
        Single<BuffManager>(root);
        Single<ResourcesManager>(root);
        fight = Single<FightManager>(root);

        // FightManager places units under the battle's combat root. The UI root and battle
        // manager stay inactive: their scene set-up is not part of a fight.
        GameObject ui = new GameObject("UI_Root");
        ui.SetActive(false);
        Define.UI_Root_mngr = ui.AddComponent<UI_Root_manager>();
        Define.UI_Root_mngr.battle_mngr = ui.AddComponent<Battle_manager>();
        Define.UI_Root_mngr.battle_mngr.combat_mngr = new GameObject("combat").AddComponent<Battle_Combat_manager>();
    }

    private static T Single<T>(GameObject root) where T : Singleton<T>
    {
        T t = root.AddComponent<T>();
        // The new component is registered as the instance before Init runs. What comes back is
        // whatever GetInstance then gives, and that is the object the rest of the battle code
        // reaches.
        t.SetInstance(t);
        t.Init();
        return Singleton<T>.GetInstance();
    }

    // One frame of Battle_Combat_manager.lateupdate_module while fighting.
    private void Frame()
    {
        Step(1);
        // Checkout runs only after both updates. So a unit that dies during this frame's updates
        // still leaves its group's list in the same frame.
        fight.OnUpdate();
        BuffManager.GetInstance().OnUpdate();
        fight.OnDoCheckout();
        BuffManager.GetInstance().OnDoCheckout();
    }

    [Fact]
    public void Heroes_fight_a_monster_pack_until_it_is_dead()
    {
        fight.Init();
        int[] heroTypes = { 1, 2 };
        for (int i = 0; i < heroTypes.Length; i++)
        {
            Hero hero = new Hero(heroTypes[i], 5);
            hero.skill_level = new List<int> { 1, 1, 1 };
            // Hero i takes the home group's slot i. The skill levels are set first, so the hero's
            // three skills are at level 1.
            fight.AddHero(hero, false, fight.mineGroup.pos[i], i);
        }
        for (int i = 0; i < 2; i++)
        {
            // Two units of monster 501 take the first two enemy wave slots.
            fight.AddMonsterAndBoss(501, 1, true, fight.enemyGroup.wave_pos[i]);
        }
        fight.InitMinePassiveSkill();
        fight.InitEnemyPassiveSkill();
        // This copy keeps the enemy units for the checks at the end. Checkout takes the dead out
        // of fightUnits, which is empty by then.
        List<FightUnit> wolves = new List<FightUnit>(fight.enemyGroup.fightUnits);
        // The passive Thick_Skin puts its defence buff on every unit.
        foreach (FightUnit wolf in wolves)
        {
            Assert.NotNull(wolf.CheckSameBuffExist(103));
            // The third argument is a precision of 3 decimal places, so the value is checked as
            // 0.1 to three decimals.
            Assert.Equal(0.1f, wolf.defenceRateBuff, 3);
        }

        // The loop stops as soon as either side is wiped out. The cap of 2000 frames ends a fight
        // that never finishes, and the asserts below then fail.
        for (int i = 0; i < 2000 && fight.enemyGroup.IsLive() && fight.mineGroup.IsLive(); i++) Frame();

        Assert.False(fight.enemyGroup.IsLive());
        Assert.True(fight.enemyGroup.CheckIsAllDead());
        Assert.True(fight.mineGroup.IsLive());
        Assert.Empty(fight.enemyGroup.fightUnits);
        // Each wolf died once, in whichever order the fight's random spread gave.
        Assert.Equal(2, fight.enemyGroup.deadFightUnits.Count);
        Assert.All(wolves, wolf => Assert.Contains(wolf, fight.enemyGroup.deadFightUnits));
        foreach (FightUnit wolf in wolves)
        {
            // Death takes away the passive's buff, and with it the defence rate it added.
            Assert.Equal(0, wolf.currentHp);
            Assert.Equal(StateType.Dead, wolf.GetStateType());
            Assert.Null(wolf.CheckSameBuffExist(103));
            Assert.Equal(0f, wolf.defenceRateBuff, 3);
        }
    }

    [Fact]
    public void Checkout_moves_the_dead_once_keeps_a_refused_death_and_revives_the_last_dead()
    {
        fight.Init();
        for (int i = 0; i < 3; i++)
        {
            fight.AddMonsterAndBoss(501, 1, true, fight.enemyGroup.wave_pos[i]);
        }
        FightUnit killed = fight.enemyGroup.fightUnits[0];
        FightUnit reborn = fight.enemyGroup.fightUnits[1];
        FightUnit slain = fight.enemyGroup.fightUnits[2];
        int deaths = 0;
        // This counts how often the unit's OnBeKilled event fires. DoDead and checkout together
        // must still fire it only once.
        killed.OnBeKilled += objs => deaths++;
        // The handler returns false and puts the unit back to 1 HP. This refuses the death that
        // checkout would otherwise carry out.
        reborn.OnBeforeBeKilled = objs => { reborn.currentHp = 1; return false; };

        // Killed while its group's list is walked, as DestroyAllTargetsBuff does.
        foreach (FightUnit unit in fight.enemyGroup.fightUnits)
        {
            if (unit == killed) unit.fightGroup.DoDead(unit);
        }
        // This is a pending HP change that checkout applies. The asserts show it kills slain,
        // while reborn's handler refuses the death.
        reborn.FrameIncrementHp -= 500;
        slain.FrameIncrementHp -= 500;
        Assert.Equal(3, fight.enemyGroup.fightUnits.Count);
        fight.OnDoCheckout();

        // Checkout keeps only the unit that refused to die. It moves the dead in list order, so
        // killed comes before slain.
        Assert.Equal(new[] { reborn }, fight.enemyGroup.fightUnits);
        Assert.Equal(new[] { killed, slain }, fight.enemyGroup.deadFightUnits);
        Assert.Equal(1, deaths);
        Assert.Equal(1, reborn.currentHp);

        // ReviveFightUnit takes the last unit in deadFightUnits. It appends that unit to
        // fightUnits and restores it to MaxHP.
        Assert.Same(slain, fight.enemyGroup.ReviveFightUnit());
        Assert.Equal(new[] { reborn, slain }, fight.enemyGroup.fightUnits);
        Assert.Equal(new[] { killed }, fight.enemyGroup.deadFightUnits);
        Assert.Equal(slain.MaxHP, slain.currentHp);
    }
}
