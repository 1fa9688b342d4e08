/*
 * Holds the two fight groups and spawns units into them. Each spawn method builds a root object
 * with the creature prefab as child "Spine" and an empty "EffectGameObject" child 100 units up,
 * placed under the combat manager's transform. AddArmy adds no hp bar and AddMonsterAndBoss adds
 * one only for some enemies. Each method then adds a FightUnit, fills a FightUnitAttribute and
 * calls init, and only after that assigns the group and adds the unit to its list. Init replaces
 * both groups, and OnUpdate and OnDoCheckout forward each frame's work to both groups.
 */
using UnityEngine;
using Capstones.UnityExtension;

public class FightManager: Singleton<FightManager>
{
    /// <summary>
    /// Init replaces both groups; these initializers only keep the fields non-null before that.
    /// </summary>
    public HeroFightGroup mineGroup = new HeroFightGroup();
    public EnemyFightGroup enemyGroup = new EnemyFightGroup();

	/// <summary>
	/// Spawns a PvP enemy from hero data. Attributes come from friendly PvP army data when
	/// Define.is_friend_pvp is set and from PvP army data otherwise. The unit always joins the
	/// enemy group and is turned 180 degrees about Y.
	/// </summary>
	public void AddPvPEnemy(Model.DataModel.HeroData hero,Vector3 pos, int index)
	{
		GameObject rootGameObject = new GameObject();

		GameObject skinedMeshGameObject;
		// Creature types of 100 and above load from the Monster folder and lower ones from Hero;
		// for example, type 105 uses Prefabs/Creature/Monster/<name_key>.
		if(hero.HeroType>=100)
		{
			skinedMeshGameObject=GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Creature/Monster/"+Base_Data.creature[hero.HeroType].name_key.ToLower()));
		}
		else
		{
			skinedMeshGameObject=GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Creature/Hero/"+Base_Data.creature[hero.HeroType].name_key.ToLower()));
		}
		skinedMeshGameObject.name = "Spine";
		skinedMeshGameObject.transform.SetParent(rootGameObject.transform);

		GameObject headEffect = new GameObject();
		headEffect.name = "EffectGameObject";
		headEffect.transform.SetParent(rootGameObject.transform);
		headEffect.transform.localPosition = Common.set_v3(0, 100, 0);


		GameObject hpBarPrefab  = GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Game/enemy_hpbar"));
		hpBarPrefab.transform.SetParent (rootGameObject.transform);

		// The root is parented first and positioned after, so pos is relative to the combat
		// manager's transform.
		rootGameObject.transform.parent = Define.UI_Root_mngr.battle_mngr.combat_mngr.transform;
		rootGameObject.transform.localPosition = pos;
		FightUnit mFightUnit = rootGameObject.AddComponent<FightUnit>();
		FightUnitAttribute fightUnitAttribute = new FightUnitAttribute();
		if(Define.is_friend_pvp)
			fightUnitAttribute.FillWithPvPHero (hero,index,Game_Data.friend_pve_army_data);
		else
			fightUnitAttribute.FillWithPvPHero (hero,index,Game_Data.pvp_army_data);
		mFightUnit.init(fightUnitAttribute);
		if (hpBarPrefab!=null) 
		{
			hpBarPrefab.GetComponent<Hp_bar> ().init_enemy (mFightUnit);
		}

		mFightUnit.fightGroup = enemyGroup;
		enemyGroup.fightUnits.Add(mFightUnit);

		skinedMeshGameObject.transform.localEulerAngles=Common.set_v3(0,180,0);
	}
	/// <summary>
	/// Spawns a hero whose attributes record whether the battle is an arena; the hp bar gets slot
	/// index + 1. Summons and enemies hide the bar. Enemies are mirrored by flipping the Spine
	/// skeleton on X instead of rotating.
	/// </summary>
	public void AddHero(Hero hero, bool isEnemy, Vector3 pos,int index=0, bool is_summon=false)
	{
		GameObject rootGameObject = new GameObject();

		GameObject skinedMeshGameObject;
		if(hero.type>=100)
		{
			skinedMeshGameObject=GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Creature/Monster/"+Base_Data.creature[hero.type].name_key.ToLower()));
		}
		else
		{
			skinedMeshGameObject=GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Creature/Hero/"+Base_Data.creature[hero.type].name_key.ToLower()));
		}
		skinedMeshGameObject.name = "Spine";
		skinedMeshGameObject.transform.SetParent(rootGameObject.transform);

		GameObject headEffect = new GameObject();
		headEffect.name = "EffectGameObject";
		headEffect.transform.SetParent(rootGameObject.transform);
		headEffect.transform.localPosition = Common.set_v3(0, 100, 0);


		GameObject hpBarPrefab  = GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Game/hp_bar"));
		hpBarPrefab.transform.SetParent (rootGameObject.transform);

		rootGameObject.transform.parent = Define.UI_Root_mngr.battle_mngr.combat_mngr.transform;
		rootGameObject.transform.localPosition = pos;
		FightUnit mFightUnit = rootGameObject.AddComponent<FightUnit>();
		FightUnitAttribute fightUnitAttribute = new FightUnitAttribute();
		fightUnitAttribute.FillWithHero (hero,(Define.UI_Root_mngr.battle_mngr.combat_mngr.get_battle_type()==Define.Battle_type.Arena),index);
		mFightUnit.init(fightUnitAttribute);

		hpBarPrefab.GetComponent<Hp_bar>().init(mFightUnit,index + 1);
		if (is_summon)
		{
			hpBarPrefab.SetActive (false);
		}

		if (isEnemy)
		{
			hpBarPrefab.SetActive (false);

			mFightUnit.fightGroup = enemyGroup;
			enemyGroup.fightUnits.Add(mFightUnit);

			skinedMeshGameObject.GetComponent<SkeletonRenderer>().skeleton.FlipX=true;
		}
		else
		{

			mFightUnit.fightGroup = mineGroup;
			mineGroup.fightUnits.Add(mFightUnit);
		}

	}
	/// <summary>
	/// Spawns a monster or boss from its index and level, then scales its stats. hpMax is
	/// multiplied by hp_f and both attack powers by attack_f, truncated to int; for example, 999 *
	/// 0.5 gives 499. Indexes below 100 load from the Hero folder. Only enemies with an index below
	/// 900 get an enemy hp bar; without one, binding the bar is skipped.
	/// </summary>
	public void AddMonsterAndBoss(int monster_index, int monster_level, bool isEnemy, Vector3 pos,float hp_f=1,float attack_f=1,bool set_skill_level=false,int skill_level=1)
	{
		GameObject rootGameObject = new GameObject();
		GameObject skinedMeshGameObject;
		if(monster_index<100)
		{
			skinedMeshGameObject=GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Creature/Hero/"+Base_Data.creature[monster_index].name_key.ToLower()));
		}
		else
		{
			skinedMeshGameObject=GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Creature/Monster/"+Base_Data.creature[monster_index].name_key.ToLower()));
		}
		skinedMeshGameObject.name = "Spine";
		skinedMeshGameObject.transform.SetParent(rootGameObject.transform);

		GameObject headEffect = new GameObject();
		headEffect.name = "EffectGameObject";
		headEffect.transform.SetParent(rootGameObject.transform);
		headEffect.transform.localPosition = Common.set_v3(0, 100, 0);

		GameObject hpBarPrefab=null;
		if (monster_index<900&&isEnemy) 
		{
			hpBarPrefab  = GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Game/enemy_hpbar"));
			hpBarPrefab.transform.SetParent (rootGameObject.transform);
		}

		rootGameObject.transform.parent = Define.UI_Root_mngr.battle_mngr.combat_mngr.transform;
		rootGameObject.transform.localPosition = pos;

		FightUnit mFightUnit = rootGameObject.AddComponent<FightUnit>();
		FightUnitAttribute fightUnitAttribute = new FightUnitAttribute();
		fightUnitAttribute.FillWithMonster(monster_index, monster_level,set_skill_level,skill_level);
		fightUnitAttribute.hpMax=(int)(fightUnitAttribute.hpMax*hp_f);
		fightUnitAttribute.attackPower=(int)(fightUnitAttribute.attackPower*attack_f);
		fightUnitAttribute.magicAttackPower=(int)(fightUnitAttribute.magicAttackPower*attack_f);
		mFightUnit.init(fightUnitAttribute);

		if (hpBarPrefab!=null) 
		{
			hpBarPrefab.GetComponent<Hp_bar> ().init_enemy (mFightUnit);
		}

		if (isEnemy)
		{

			mFightUnit.fightGroup = enemyGroup;
			enemyGroup.fightUnits.Add(mFightUnit);

			skinedMeshGameObject.transform.localEulerAngles=Common.set_v3(0,180,0);
		}
		else
		{

			mFightUnit.fightGroup = mineGroup;
			mineGroup.fightUnits.Add(mFightUnit);
		}


	}

	// The wave spawner's form: team is the FightGroup.GroupType the unit joins.
	public void AddMonsterAndBoss(int monster_index, int monster_level, bool isFriendly, Vector3 createPosition, float hpFactor, float damageFactor, int team)
	{
		// The side comes from team alone: the unit joins the enemy group exactly when team equals
		// the Enemy value. The skill level is not set, so the defaults apply.
		AddMonsterAndBoss(monster_index, monster_level, team == (int)FightGroup.GroupType.Enemy, createPosition, hpFactor, damageFactor);
	}

	/// <summary>
	/// Spawns a unit from a Hero-folder prefab by name with prepared attributes and no hp bar, and
	/// returns it. Enemies are turned 180 degrees about Y.
	/// </summary>
	public FightUnit AddArmy(string name, bool isEnemy, Vector3 pos,FightUnitAttribute fightUnitAttribute)
	{
		GameObject rootGameObject = new GameObject();

		GameObject skinedMeshGameObject=GameObject.Instantiate(Util.LoadPrefabFromResources("Prefabs/Creature/Hero/"+name));
		skinedMeshGameObject.name = "Spine";
		skinedMeshGameObject.transform.SetParent(rootGameObject.transform);

		GameObject headEffect = new GameObject();
		headEffect.name = "EffectGameObject";
		headEffect.transform.SetParent(rootGameObject.transform);
		headEffect.transform.localPosition = Common.set_v3(0, 100, 0);

		rootGameObject.transform.parent = Define.UI_Root_mngr.battle_mngr.combat_mngr.transform;
		rootGameObject.transform.localPosition = pos;

		FightUnit mFightUnit = rootGameObject.AddComponent<FightUnit>();

		mFightUnit.init(fightUnitAttribute);
		if (isEnemy)
		{

			mFightUnit.fightGroup = enemyGroup;
			enemyGroup.fightUnits.Add(mFightUnit);

			skinedMeshGameObject.transform.localEulerAngles=Common.set_v3(0,180,0);
		}
		else
		{

			mFightUnit.fightGroup = mineGroup;
			mineGroup.fightUnits.Add(mFightUnit);
		}
		return mFightUnit;
	}
	/// <summary>
	/// Queues the unit for deletion in its own group; any group other than Enemy counts as mine.
	/// </summary>
	public void RemoveArmy(FightUnit fightUnit)
	{
		if(fightUnit.fightGroup.group==FightGroup.GroupType.Enemy)
		{
			enemyGroup.PushDeleteFightUnit(fightUnit);
		}
		else
		{
			mineGroup.PushDeleteFightUnit(fightUnit);
		}
	}
    /// <summary>
    /// Creates fresh groups each time, so units added earlier are dropped, and calls init on both.
    /// </summary>
    public override void Init()
    {
        mineGroup = new HeroFightGroup();
        enemyGroup = new EnemyFightGroup();
        mineGroup.init();
        enemyGroup.init();
    }
    /// <summary>
    /// Sets up passive skills only for units already in the group, so it has an effect only after
    /// spawning.
    /// </summary>
    public void InitMinePassiveSkill()
    {
        foreach (var unit in mineGroup.fightUnits)
        {
            unit.InitPassiveSkill();
        }
    }

    public void InitEnemyPassiveSkill()
    {
        foreach (var unit in enemyGroup.fightUnits)
        {
            unit.InitPassiveSkill();
        }
    }

    /// <summary>
    /// Positions of both groups update before either group's units act.
    /// </summary>
    public void OnUpdate()
    {
        mineGroup.updatePos();
        enemyGroup.updatePos();
        mineGroup.OnUpdate();
        enemyGroup.OnUpdate();
    }

    /// <summary>
    /// Dead-unit checks run for both groups, mine first.
    /// </summary>
    public void OnDoCheckout()
    {
        mineGroup.CheckDeadUnit();
        enemyGroup.CheckDeadUnit();
    }
}
