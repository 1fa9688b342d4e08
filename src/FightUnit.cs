/*
 * Drives one battle unit: it turns the unit's attribute data and the buff modifiers on top of it
 * into effective combat stats, and keeps an action state that decides which Spine animation plays
 * and at what speed. init copies the attributes, builds the active-skill actions, wires Spine
 * event and complete callbacks and the unit's own kill handlers, then starts the state machine in
 * its search-target state. Each frame OnUpdate clears the movement delta, counts down the attack
 * cooldown and runs the state machine, which calls back into the search, face, move, range and
 * attack helpers. Buff objects, death, revive and the hp display all act through the shared
 * currentHp, buffList and counter fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using DG.Tweening;
using game.main;
using com.game.data;

public class FightUnit : MonoBehaviour
{
    /// <summary>
    /// Every callback type takes a loose params object[] payload, so each caller and handler must
    /// agree on argument order and types themselves.
    /// </summary>
    public delegate void FightHandler(params object[] objs);

    public delegate bool FightCheckHandler(params object[] objs);

    public delegate int FightCaculateHandler(params object[] objs);

    public delegate void UpdateFightHp(params object[] objs);

    public delegate void UpdateIndex(int index);

    public delegate void SpineFrameEvent();
    
    public enum ActionState
    {
        ACTION_STATE_NONE = -1,

        ACTION_STATE_IDLE = 0,

        ACTION_STATE_MOVE = 1,

        ACTION_STATE_HURT = 2,

        ACTION_STATE_ATTACK = 3,

        ACTION_STATE_DEAD = 4,

        ACTION_STATE_XUANYUN = 5,

        ACTION_STATE_RETREAT = 6
    }

    /// <summary>
    /// Compared by reference with FightManager's mineGroup in DoDead and Revive to decide the
    /// player-side bookkeeping and the side the battle message is shown for.
    /// </summary>
    public FightGroup fightGroup;

    public FightUnitAttribute fightUnitAttribute;

    /// <summary>
    /// Units linked to this one: DoDead sets each living child's hp to 0, and a dying child removes
    /// itself from its fartherFightUnit's list.
    /// </summary>
    public List<FightUnit> chidlFightUnits;
    public FightUnit fartherFightUnit;

    public FightUnit targetUnit;

    /// <summary>
    /// Set in init and reset_attribute to the last active skill whose data has
    /// SkillType.NormalType; getRandomAttack falls back to it while skills are blocked.
    /// </summary>
    public IAttack normalAttack;

    /// <summary>
    /// Remaining attack cooldown in seconds. ResetFightTime sets it to NormalAttackInterval,
    /// CheckFightTime counts it down to exactly 0, and canAttack needs it at 0.
    /// </summary>
    public float fightTime;

    /// <summary>
    /// Starts as NONE, which has no time-scale entry; changeState, Retreat and Revive are the only
    /// places that change it.
    /// </summary>
    public ActionState actionState = ActionState.ACTION_STATE_NONE;

    public IAttack CurrentAttackAction { get; set; }

    public List<AttackStruct> activeSkillsActionsList { get; set; }

    /// <summary>
    /// When the same AttackStruct appears twice, the list keeps both entries but the dictionary
    /// keeps the first action, so both indexes resolve to that one instance.
    /// </summary>
    public Dictionary<AttackStruct, IAttack> AttackActionDictionary { get; set; }

    public int _PhysicalAttackPower;

    public int _MagicAttackPower;

    /// <summary>
    /// A nested AttackType hides the global enum inside this class, so the global type must be
    /// written as global::AttackType.
    /// </summary>
    public static class AttackType
    {
        public const global::AttackType Physical = global::AttackType.AttackType_PhysicalAttack;
    }

    public global::AttackType FightUnitAttackType { get; set; }

    /// <summary>
    /// Rate buffs scale the base value and the multiplier is clamped at zero: base 200 with
    /// attackPowerRateBuff 0.25 gives 250, while a buff of -1.5 gives Max(0, -0.5) = 0.
    /// </summary>
    public int PhysicalAttackPower
    {
        get { return Mathf.RoundToInt(_PhysicalAttackPower*Mathf.Max(0, 1 + attackPowerRateBuff)); }
    }

    public int MagicAttackPower
    {
        get { return Mathf.RoundToInt(_MagicAttackPower * Mathf.Max(0, 1+magicAttackPowerRateBuff)); }
    }


    public int tempMaxHp;

    /// <summary>
    /// Seconds between normal attacks: attackSpeed 2 with attackSpeedRateBuff 0.5 gives 1 / (2 *
    /// 1.5) ≈ 0.33.
    /// </summary>
    public float NormalAttackInterval
    {
        get { return 1.0f/(fightUnitAttribute.attackSpeed*Mathf.Max(0, 1+attackSpeedRateBuff)); }
    }

    public float MoveSpeed
    {
        get { return fightUnitAttribute.moveSpeed * Mathf.Max(0, 1 + moveSpeedRateBuff); }
    }

    public int PhysicalDefence
    {
        get { return Mathf.RoundToInt(fightUnitAttribute.defence * Mathf.Max(0, 1 + defenceRateBuff)); }
    }

    public int MagicDefence
    {
        get { return Mathf.RoundToInt(fightUnitAttribute.magicDefence * Mathf.Max(0, 1 + magicDefenceRateBuff)); }
    }

    public float PhysicalDamageRate
    {
        get { return Mathf.Max(0, 1 + damageRateBuff); }
    }

    public float MagicDamageRate
    {
        get { return Mathf.Max(0, 1 + magicDamageRateBuff); }
    }

    /// <summary>
    /// Here the buff reduces the factor: hurtRateBuff 0.3 gives 0.7, and any value of 1 or more
    /// gives 0.
    /// </summary>
    public float HurtRate
    {
        get { return Mathf.Max(0, 1-hurtRateBuff); }
    }

    /// <summary>
    /// A positive tempMaxHp replaces the computed value entirely; otherwise hpMax 1000 with
    /// maxHpRateBuff 0.2 gives 1200.
    /// </summary>
    public int MaxHP
    {
        get { return tempMaxHp > 0 ? tempMaxHp : Mathf.RoundToInt(fightUnitAttribute.hpMax * Mathf.Max(0, 1 + maxHpRateBuff)); }
    }

    /// <summary>
    /// Critical, Hit and Dodge add their buff to the attribute instead of multiplying: critical 0.1
    /// plus criticalRateBuff 0.05 gives 0.15, and the sum never drops below 0.
    /// </summary>
    public float Critical
    {
        get { return Mathf.Max(0, fightUnitAttribute.critical + criticalRateBuff); }
    }

    public float Hit
    {
        get { return Mathf.Max(0, fightUnitAttribute.hit + hitRateBuff); }
    }

    public float Dodge
    {
        get { return Mathf.Max(0, fightUnitAttribute.dodge + dodgeRateBuff); }
    }
    
    /// <summary>
    /// Backing fields are serialized so that buff totals show in the inspector; the public
    /// properties below are the way to change them.
    /// </summary>
    [SerializeField]
    private float _criticalRateBuff;
    [SerializeField]
    private float _dodgeRateBuff;
    [SerializeField]
    private float _hitRateBuff;
    [SerializeField]
    private float _moveSpeedRateBuff;
    [SerializeField]
    private float _defenceRateBuff;
    [SerializeField]
    private float _magicDefenceRateBuff;
    [SerializeField]
    private float _attackSpeedRateBuff;
    [SerializeField]
    private float _blockRateBuff;

    [SerializeField]
    private float _damageRateBuff;
    [SerializeField]
    private float _magicDamageRateBuff;
    [SerializeField]
    private float _maxHpRateBuff;
    [SerializeField]
    private float _magicAttackRateBuff;
    [SerializeField]
    private float _attackPowerRateBuff;
    [SerializeField]
    private float _magicAttackPowerRateBuff;

    [SerializeField]
    private float _hurtRateBuff;




    public float attackPowerRateBuff
    {
        get { return _attackPowerRateBuff; }
        set
        {
            _attackPowerRateBuff = value;            
        }
    }
    public float magicAttackPowerRateBuff
    {
        get { return _magicAttackPowerRateBuff; }
        set
        {
            _magicAttackPowerRateBuff = value;
        }
    }

    /// <summary>
    /// Changing the max-hp buff changes MaxHP, so the setter pushes the hp value to the display
    /// again; currentHp itself is not re-clamped here.
    /// </summary>
    public float maxHpRateBuff
    {
        get { return _maxHpRateBuff; }
        set
        {
            _maxHpRateBuff = value;
            ResetHp();
        }
    }

    public float damageRateBuff
    {
        get { return _damageRateBuff; }
        set
        {
            _damageRateBuff = value;
        }
    }

    public float magicDamageRateBuff
    {
        get { return _magicDamageRateBuff; }
        set
        {
            _magicDamageRateBuff = value;
        }
    }

    public float criticalRateBuff
    {
        get { return _criticalRateBuff; }
        set
        {
            _criticalRateBuff = value;
        }
    }


    public float dodgeRateBuff
    {
        get { return _dodgeRateBuff; }
        set
        {
            _dodgeRateBuff = value;
        }
    }

    public float hitRateBuff
    {
        get { return _hitRateBuff; }
        set
        {
            _hitRateBuff = value;
        }
    }

    /// <summary>
    /// Besides the stored value, the move entry of AnimationTimeScaleDictionary is recomputed and
    /// the playing animation takes the time scale of the current actionState.
    /// </summary>
    public float moveSpeedRateBuff
    {
        get { return _moveSpeedRateBuff; }
        set
        {
            _moveSpeedRateBuff = value;
            ResetMoveAnimationTimeScale();
            ResetAnimtionTimeScale();
        }
    }


    public float defenceRateBuff
    {
        get { return _defenceRateBuff; }
        set
        {
            _defenceRateBuff = value;
        }
    }

    public float magicDefenceRateBuff
    {
        get { return _magicDefenceRateBuff; }
        set
        {
            _magicDefenceRateBuff = value;
        }
    }

    /// <summary>
    /// Only the attack entry of the time-scale table is recomputed; it is applied right away only
    /// while the unit can fight and is attacking.
    /// </summary>
    public float attackSpeedRateBuff
    {
        get { return _attackSpeedRateBuff; }
        set
        {
            _attackSpeedRateBuff = value;
            ResetAttackAnimationTimeScale();
        }
    }

    public float hurtRateBuff
    {
        get { return _hurtRateBuff; }
        set
        {
            _hurtRateBuff = value;
        }
    }

    public float blockRateBuff
    {
        get { return _blockRateBuff; }
        set
        {
            _blockRateBuff = value;
        }
    }

    /// <summary>
    /// Hp change collected during a frame; DealHp applies the total once and zeroes it.
    /// </summary>
    public int FrameIncrementHp { get; set; }


    [SerializeField]
    private int _currentHp;

    /// <summary>
    /// The setter caps at MaxHP but keeps negative values, so IsDead can see overkill: with MaxHP
    /// 1000, 1200 is stored as 1000 and -50 stays -50.
    /// </summary>
    public int currentHp
    {
        get { return _currentHp; }
        set
        {
            _currentHp = value;
            int curMaxHp = MaxHP;
            if (_currentHp > curMaxHp)
            {
                _currentHp = curMaxHp;
            }
            ResetHp();
            
        }
    }

    /// <summary>
    /// Despite its name this only notifies the hp listener, floored at 0 for display; nothing is
    /// reset.
    /// </summary>
    private void ResetHp()
    {
        if(OnUpdateFightHp != null)
            OnUpdateFightHp(_currentHp < 0 ? 0 : _currentHp);
    }
    public bool IsAttacking()
    {
        return actionState == ActionState.ACTION_STATE_ATTACK;
    }



    /// <summary>
    /// Only IDLE is in the list built by initDatas, so a hurt animation is shown only over an idle
    /// unit.
    /// </summary>
    public bool CanShowHurtAnimation()
    {
        return canHurtListAnimationNames.Contains(actionState);
    }

    /// <summary>
    /// Reads the entry for the current actionState; initAnimationSpeed fills entries for every
    /// state except NONE.
    /// </summary>
    void ResetAnimtionTimeScale()
    {
        skeletonAnimation.timeScale = AnimationTimeScaleDictionary[actionState];
    }

    /// <summary>
    /// move, hurt, idle, attack, dead and Xuanyun share one pattern: the animation on track 0 is
    /// replaced only when changeState accepts the new state, so calling the same action twice does
    /// not restart its animation.
    /// </summary>
    public virtual void move()
    {
        if (changeState(ActionState.ACTION_STATE_MOVE))
        {
            ResetAnimtionTimeScale();
            skeletonAnimation.state.SetAnimation(0, Define.WALK, true);
        }
    }


    public virtual void hurt()
    {
        if (changeState(ActionState.ACTION_STATE_HURT))
        {
            ResetAnimtionTimeScale();
            skeletonAnimation.state.SetAnimation(0, Define.HURT, false);
        }
    }

    public virtual void idle()
    {
        if (changeState(ActionState.ACTION_STATE_IDLE))
        {
            ResetAnimtionTimeScale();
            skeletonAnimation.state.SetAnimation(0, Define.IDLE, true);
        }
    }

    /// <summary>
    /// Starting an attack also restarts the cooldown, so fightTime measures from the start of the
    /// swing.
    /// </summary>
    public virtual void attack(string actionName, bool isLoop = false)
    {
        if (changeState(ActionState.ACTION_STATE_ATTACK))
        {
            ResetFightTime();
            ResetAnimtionTimeScale();
            skeletonAnimation.state.SetAnimation(0, actionName, isLoop);
        }
    }

    public virtual void dead()
    {
        if (changeState(ActionState.ACTION_STATE_DEAD))
        {
            ResetAnimtionTimeScale();
            skeletonAnimation.state.SetAnimation(0, Define.DEAD, false);
        }
    }

    public virtual void Xuanyun()
    {
        if (changeState(ActionState.ACTION_STATE_XUANYUN))
        {
            ResetAnimtionTimeScale();
            skeletonAnimation.state.SetAnimation(0, Define.XUANYUN, true);
        }
    }


    public void ResetAttackAnimationTimeScale()
    {
        // With attackSpeedRateBuff 0.5 and speed_factor 2 the attack animation plays at (1 + 0.5)
        // / 2 = 0.75.
        AnimationTimeScaleDictionary[ActionState.ACTION_STATE_ATTACK] = Mathf.Max(0, (1 + attackSpeedRateBuff) / fightUnitAttribute.speed_factor);
        if (BeAbleFight && actionState == ActionState.ACTION_STATE_ATTACK)
        {
            ResetAnimtionTimeScale();
        }
    }

    public void ResetMoveAnimationTimeScale()
    {
        AnimationTimeScaleDictionary[ActionState.ACTION_STATE_MOVE] = Mathf.Max(0, (1 + moveSpeedRateBuff) / fightUnitAttribute.speed_factor);
        if (BeAbleMove && actionState == ActionState.ACTION_STATE_MOVE)
        {
            ResetAnimtionTimeScale();
        }
    }

    /// <summary>
    /// DEAD and RETREAT are terminal here: once entered, no state change succeeds until Revive
    /// writes actionState directly.
    /// </summary>
    public bool changeState(ActionState state)
    {
        if (actionState == ActionState.ACTION_STATE_DEAD || actionState == ActionState.ACTION_STATE_RETREAT || actionState == state)
        {
            return false;
        }
        actionState = state;
        return true;
    }

    /**
     *spine 动画帧事件 
     */
    public void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        // Frame events are matched by name and forwarded to whichever handler is currently
        // assigned; the sound event goes to the current attack action instead.
        if (e.Data.name.Equals(Define.EVENT_ATTACK))
        {
            if (AttackFrameHandler != null)
            {
                AttackFrameHandler();
            }
        }
        else if (e.Data.name.Equals(Define.EVENT_SKILL_ATTACK))
        {
            if (SkillFrameHandler != null)
            {
                SkillFrameHandler();
            }
        }
        else if (e.Data.name.Equals(Define.EVENT_EFFECT_SHOW))
        {
            if (EffectFrameHandler != null)
            {
                EffectFrameHandler();
            }
        }
        else if (e.Data.name.Equals(Define.EVENT_SOUND_EFFECT))
        {
            CurrentAttackAction.PlaySE();
        }
    }


    /**
  * 动画帧动画播放完成
  */
    public void Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // The name is read from the track that just completed; an empty track gives an empty name,
        // which is not in the no-idle list and so returns the unit to idle.
        TrackEntry track = state.GetCurrent(trackIndex);
        string animationName = (track != null && track.animation != null) ? track.animation.name : string.Empty;
        // The end of the death animation attaches SpineAlphaChange; Revive later removes it and
        // restores full alpha.
        if (animationName.Equals(Define.DEAD))
        {
            gameObject.AddComponent<SpineAlphaChange>();
        }
        else
        {
            // IDLE, WALK and Xuanyun loop and are listed in initDatas, so their completions are
            // ignored; one-shot animations such as hurt or an attack send the unit back to idle.
            if (!canNotChangeIdleListAnimationNames.Contains(animationName))
            {
                idle();
            }
        }
    }

    private List<ActionState> canHurtListAnimationNames;

    public List<string> canNotChangeIdleListAnimationNames;

    public SpineFrameEvent AttackFrameHandler;

    public SpineFrameEvent SkillFrameHandler;

    public SpineFrameEvent EffectFrameHandler;

    public Dictionary<ActionState, float> AnimationTimeScaleDictionary = new Dictionary<ActionState, float>();

    /// <summary>
    /// Order matters: fightUnitAttribute must be set before currentHp because the setter reads
    /// MaxHP, and the skill dictionary must be full before getRandomAttack picks from it.
    /// </summary>
    public void init(FightUnitAttribute fightUnitAttribute)
    {
        this.fightUnitAttribute = fightUnitAttribute;
        currentHp = fightUnitAttribute.hpMax;
        FightUnitAttackType = fightUnitAttribute.attackType;
        _PhysicalAttackPower = fightUnitAttribute.attackPower;
        _MagicAttackPower = fightUnitAttribute.magicAttackPower;
        // Each unit takes the next value from the shared static offset cycle, which widens or
        // narrows its attack range in CheckAttackRange.
        randomX = get_offset();
        AttackActionDictionary = new Dictionary<AttackStruct, IAttack>();
        activeSkillsActionsList = new List<AttackStruct>();
        foreach (AttackStruct attackStruct in fightUnitAttribute.activeSkillsActionsList)
        {
            // Skill data is looked up by id and then by level, and the action object is created by
            // reflection from the type name stored in that data.
            AttackActionData attackActionData = ResourcesManager.GetInstance().attackActionDatas[attackStruct.id][attackStruct.level];
            IAttack attackAction = System.Activator.CreateInstance(System.Type.GetType(attackActionData.typeName)) as IAttack;
            attackAction.init(this, attackActionData, attackStruct.soundEffect, attackStruct.show_text_key);
            activeSkillsActionsList.Add(attackStruct);
            if (!AttackActionDictionary.ContainsKey(attackStruct))
            {
                AttackActionDictionary.Add(attackStruct, attackAction);
            }
            if (attackAction.attackActionData.skillType == SkillType.NormalType)
            {
                normalAttack = attackAction;
            }
        }
        CurrentAttackAction = getRandomAttack();
        // initAnimations must run before initDatas, which reads skeletonAnimation.transform and
        // overwrites the move and attack time scales that initAnimationSpeed set.
        initAnimations();
        initDatas();
        AddEventListen();
        initStateMachine();
    }

    /**初始化被动技能*/
    public void InitPassiveSkill()
    {
        // Each passive skill is built, started and handed to BuffManager as a no-clear buff;
        // CurrentAttackAction is overwritten along the way and ends up holding the last passive.
        foreach (AttackStruct attackStruct in fightUnitAttribute.passiveSkillsActionsList)
        {
            AttackActionData attackActionData = ResourcesManager.GetInstance().attackActionDatas[attackStruct.id][attackStruct.level];
            CurrentAttackAction = System.Activator.CreateInstance(System.Type.GetType(attackActionData.typeName)) as IAttack;
            CurrentAttackAction.init(this, attackActionData,"blank");
            CurrentAttackAction.StartAttack();

            BuffManager.GetInstance().AddNoClearAllBuffs(CurrentAttackAction);
        }

        foreach(int item in fightUnitAttribute.god_and_totem_buff.Keys)
        {
            // Buff ids are the dictionary keys offset by 3000, e.g. key 5 becomes 3005, and the
            // level-1 entry of that buff is added with this unit as both source and target.
            int buff_id = 3000 + item;
            if(ResourcesManager.GetInstance().buffDatas.ContainsKey(buff_id))
            {
                BuffData buffData = ResourcesManager.GetInstance().buffDatas[buff_id][1];
                BuffManager.GetInstance().AddNewBuff(this, this, buffData);
            }
        }
    }

    public List<FightCaculateHandler> OnBeHurtList = new List<FightCaculateHandler>();

    public List<FightCaculateHandler> OnHudunList = new List<FightCaculateHandler>();

    public List<FightCheckHandler> OnBuffAttachList = new List<FightCheckHandler>();

    /// <summary>
    /// index is a position in activeSkillsActionsList; the outgoing action is ended before the new
    /// one starts.
    /// </summary>
    public void DoAttackAction(int index)
    {
        CurrentAttackAction.EndAttack();
        CurrentAttackAction = AttackActionDictionary[activeSkillsActionsList[index]];
        CurrentAttackAction.StartAttack();
    }

    //按概率选取技能方式
    private void RequestAttackAction()
    {
        // Ends the current action and picks the next one, but does not start it; StartAttackAction
        // starts it.
        CurrentAttackAction.EndAttack();
        CurrentAttackAction = getRandomAttack();
    }

    /// <summary>
    /// activeSkillsManic holds cumulative weights out of 100: with weights 30, 50, 20 and a roll of
    /// 45, the running sum passes 45 at 80, so index 1 is chosen. When the weights never exceed the
    /// roll, index 0 is used.
    /// </summary>
    private IAttack getRandomAttack()
    {
        int index = 0;
        int randomNum = UnityEngine.Random.Range(0, 100);
        int randomManic = 0;
        for (int i = 0; i < fightUnitAttribute.activeSkillsActionsList.Count; i++)
        {
            randomManic += fightUnitAttribute.activeSkillsManic[i];
            if (randomManic > randomNum)
            {
                index = i;
                break;
            }
        }
        IAttack result = AttackActionDictionary[activeSkillsActionsList[index]];
        // While a skill-blocking counter is raised, the normal attack replaces whatever was
        // rolled.
        if (!BeAbleUseSkill)
        {
            return normalAttack;
        }
        return result;
    }

    /// <summary>
    /// TrySearchTarget runs first so that FaceToTarget turns toward the newest target.
    /// </summary>
    public void StartAttackAction()
    {
        TrySearchTarget();
        FaceToTarget();
        RequestAttackAction();
        CurrentAttackAction.StartAttack();
    }

    public void ShowHurtEffct()
    {
           
    }

    /// <summary>
    /// Child objects are found by the names in Define; the effect and spine game objects are
    /// expected under this transform.
    /// </summary>
    private void initDatas()
    {
        myTransform = transform;
        spineTransform = skeletonAnimation.transform;
        ResetMoveAnimationTimeScale();
        ResetAttackAnimationTimeScale();
        ResetFightTime();
        attackEffectGameObject = myTransform.FindChild(Define.AttackEffectBone).gameObject;
        hurtEffectGameObject = myTransform.FindChild(Define.HurtEffectBone).gameObject;
        headEffectGameObject = myTransform.FindChild(Define.HeadEffectGameObject).gameObject;
        spineGameObject = myTransform.FindChild(Define.SpineGameObject).gameObject;
        canHurtListAnimationNames = new List<ActionState>();
        canHurtListAnimationNames.Add(ActionState.ACTION_STATE_IDLE);
        canNotChangeIdleListAnimationNames = new List<string>();
        canNotChangeIdleListAnimationNames.Add(Define.IDLE);
        canNotChangeIdleListAnimationNames.Add(Define.WALK);
        canNotChangeIdleListAnimationNames.Add(Define.XUANYUN);
    }

    public virtual void initStateMachine()
    {
        // The hero state list is built from the attribute's extendStates, and the machine starts
        // by searching for a target.
        stateMachine = new StateMachine<FightUnit>(this,
            StateMachineUtil.GenerateHeroStateList(fightUnitAttribute.extendStates));
        stateMachine.SetCurrentState(StateType.SearchTargetState);
    }
    
    void initAnimations()
    {
        skeletonAnimation = transform.GetComponentInChildren<SkeletonAnimation>();
        skeletonAnimation.state.Event += Event;
        skeletonAnimation.state.Complete += Complete;
        initAnimationSpeed();
    }

    void initAnimationSpeed()
    {
        float baseSpeed = 1.0f/fightUnitAttribute.speed_factor;
        AnimationTimeScaleDictionary[ActionState.ACTION_STATE_IDLE] = baseSpeed;
        AnimationTimeScaleDictionary[ActionState.ACTION_STATE_DEAD] = baseSpeed;
        AnimationTimeScaleDictionary[ActionState.ACTION_STATE_ATTACK] = baseSpeed;
        AnimationTimeScaleDictionary[ActionState.ACTION_STATE_HURT] = baseSpeed;
        AnimationTimeScaleDictionary[ActionState.ACTION_STATE_MOVE] = baseSpeed;
        AnimationTimeScaleDictionary[ActionState.ACTION_STATE_XUANYUN] = baseSpeed;
        AnimationTimeScaleDictionary[ActionState.ACTION_STATE_RETREAT] = baseSpeed;
    }

    /// <summary>
    /// Subscribes this unit's own reactions to its kill and death callbacks; reset_attribute does
    /// not repeat this, so the handlers are added once per init.
    /// </summary>
    void AddEventListen()
    {
        OnKillTarget += OnFightTargetDead;
        OnBeKilled += BeKilled;
        OnBeforeBeKilled += BeforeBeKilled;
    }

    public bool BeforeBeKilled(params object[] objs)
    {
        return true;
    }


    /// <summary>
    /// Reached through OnBeKilled from DoDead: it plays the death animation, clears the buffs and
    /// lets BuffManager reset this unit's no-clear buffs.
    /// </summary>
    public void BeKilled(params object[] objs)
    {
        dead();
        dealDead();
    }

    public void dealDead()
    {
        ClearAllBuffs();
        BuffManager.GetInstance().ResetNoClearAllBuffs(this);
    }

    public void OnFightTargetDead(params object[] objs)
    {
        Debug.Log(this.name + " kill " + targetUnit.name);
    }

    /// <summary>
    /// A unit that cannot move is sent straight to Attacking instead of MoveToTarget; st mirrors
    /// the requested state for inspection.
    /// </summary>
    public void changeMachineState(StateType stateType)
    {
        if (stateType == StateType.MoveToTarget && MoveSpeed == 0)
        {
            stateType = StateType.Attacking;
        }
        stateMachine.ChangeState(stateType);
        st = stateType;
    }

    public StateType GetStateType()
    {
        return stateMachine.GetCurrentStateType();
    }

    public void RevertToPreviousState()
    {
        stateMachine.RevertToPreviousState();
    }

    /// <summary>
    /// Adding through the currentHp setter caps healing at MaxHP and notifies the hp display once
    /// per frame.
    /// </summary>
    public void DealHp()
    {
        currentHp += FrameIncrementHp;
        FrameIncrementHp = 0;
    }

    public bool IsDead()
    {
        return currentHp <= 0;
    }

    /// <summary>
    /// OnBeKilled runs before hp is forced to 0, so its handlers still see the last hp value.
    /// Children are only set to 0 hp here, not run through DoDead.
    /// </summary>
    public void DoDead()
    {
        if (OnBeKilled != null)
        {
            OnBeKilled();
        }
        currentHp = 0;
        changeMachineState(StateType.Dead);
        if (chidlFightUnits != null)
        {
            foreach (FightUnit childFightUnit in chidlFightUnits)
            {
                if (!childFightUnit.IsDead())
                {
                    childFightUnit.currentHp = 0;
                }
            }
        }
        if (fartherFightUnit != null)
        {
            fartherFightUnit.chidlFightUnits.Remove(this);
        }
        // Player-side units with the BASE_ARMY type lower core_creature on death; Revive raises it
        // by the same rule.
        if(this.fightGroup == FightManager.GetInstance().mineGroup && fightUnitAttribute.armyType == ArmyType.BASE_ARMY)
        {
            fightGroup.core_creature--;
        }        
        string msgStr = fightUnitAttribute.role_name;
        // Random.Range with int bounds excludes the upper bound, so the message key ends in 1, 2
        // or 3.
        Define.UI_Root_mngr.show_battle_info(msgStr, "show_text_death_" + UnityEngine.Random.Range(1, 4), fightGroup == FightManager.GetInstance().mineGroup);
    }

    public Transform myTransform;

    public SkeletonAnimation skeletonAnimation;

    public GameObject attackEffectGameObject;

    public GameObject hurtEffectGameObject;

    public GameObject headEffectGameObject;

    public GameObject spineGameObject;

    /// <summary>
    /// Position change for this frame: OnUpdate clears it, MoveTowardsTarget sets it and updatePos
    /// applies it.
    /// </summary>
    public Vector3 dv = Vector3.zero;


    /**
     * 朝向目标战斗单元
     */
    public void FaceToTarget()
    {
        // Only the spine child is turned, by 180 degrees on y when the target is at the same x or
        // to the left; the unit's own transform keeps its rotation.
        if (targetUnit.myTransform.localPosition.x > myTransform.localPosition.x)
        {
            spineTransform.localEulerAngles = Vector3.zero;
        }
        else
        {
            spineTransform.localEulerAngles = new Vector3(0, 180, 0);
        }
    }

    public void MoveTowardsTarget()
    {

        // Only x is chased; y and z stay put, and MoveTowards stops at the target's x instead of
        // overshooting it.
        float targetX = targetUnit.transform.localPosition.x; 
        dv = Vector3.MoveTowards(transform.localPosition, new Vector3(targetX, transform.localPosition.y, transform.localPosition.z),
                    MoveSpeed*Time.deltaTime) - transform.localPosition;
    }

    public bool CheckAttackTarget()
    {
        return CheckTargetAlive() && CheckAttackRange();
    }

    public bool CheckTargetAlive()
    {
        // A target under a cannot-be-attacked counter is treated like a dead one.
        return targetUnit != null && !(targetUnit.IsDead() || targetUnit.isCannotBeAttacked);
    }

    public bool CheckAttackRange()
    {
        // Reach is this unit's range plus half the target's width plus its offset: range 100,
        // width 40 and offset -12 give 108.
        return Util.Distance(targetUnit.transform.localPosition, myTransform.localPosition) 
            <= fightUnitAttribute.range + targetUnit.fightUnitAttribute.width/2 + randomX;
    }

    public bool TrySearchTarget()
    {
        // A controlled unit picks its targets from its own group instead of the opposing one.
        if (isBeControled)
        {
            targetUnit = FightRuleUtil.GetFightTarget(this, fightGroup);
        }
        else
        {
            targetUnit = FightRuleUtil.GetFightTarget(this, fightGroup.targetGroup);
        }
        return targetUnit != null;
    }

    public bool canAttack()
    {
        // fightTime is exactly 0 only after CheckFightTime has run it down, so a cooldown cannot
        // end early.
        return fightTime == 0 && !IsAttacking();
    }

    public void updatePos()
    {
        myTransform.localPosition += dv;
    }
    
    /// <summary>
    /// Counts down by frame time and snaps any overshoot to 0.
    /// </summary>
    private void CheckFightTime()
    {
        if (fightTime > 0)
        {
            fightTime -= Time.deltaTime;
            if (fightTime <= 0)
            {
                fightTime = 0;
            }
        }
    }

    public void ResetDvPos()
    {
        dv = Vector3.zero;
    }

    public void ResetFightTime()
    {
        fightTime =  NormalAttackInterval;
    }

    /// <summary>
    /// actionState is written directly to NONE because changeState refuses to leave DEAD; the
    /// removed SpineAlphaChange and killed tweens undo the death fade before alpha returns to 1.
    /// </summary>
    public void Revive()
    {
        gameObject.SetActive(true);
        SpineAlphaChange dying = GetComponent<SpineAlphaChange>();
        if(dying != null)
        {
            Destroy(dying);
        }        
        DOTween.Kill(gameObject);
        skeletonAnimation.skeleton.a = 1;
        BuffManager.GetInstance().showBuffDetail();
        currentHp = fightUnitAttribute.hpMax;
        actionState = ActionState.ACTION_STATE_NONE;
        changeMachineState(StateType.SearchTargetState);
        ResetFightTime();
        // Passive skills and god or totem buffs are rebuilt because dealDead cleared all buffs on
        // death.
        InitPassiveSkill();
        BuffManager.GetInstance().AddOtherNoClearBuffs(this);
        if(fightGroup == FightManager.GetInstance().mineGroup && fightUnitAttribute.armyType == ArmyType.BASE_ARMY)
        {
            fightGroup.core_creature++;
        }
        string msgStr = fightUnitAttribute.role_name;
        Define.UI_Root_mngr.show_battle_info(msgStr, "show_text_review_" + UnityEngine.Random.Range(1, 4), fightGroup == FightManager.GetInstance().mineGroup);
    }

    /// <summary>
    /// dv is cleared first so that a unit which does not move this frame keeps no leftover step.
    /// </summary>
    public void OnUpdate()
    {
        ResetDvPos();
        CheckFightTime();
        stateMachine.OnUpdate();
    }

    /// <summary>
    /// The state counters let overlapping effects stack: each effect raises its counter and lowers
    /// it when done, and the flag stays on while any remains.
    /// </summary>
    public int InvincibleStateCount
    {
        get { return _InvincibleStateCount; }
        set { _InvincibleStateCount = value; }
    }



    public bool isInvincible
    {
        get { return _InvincibleStateCount > 0; }
    }

    public int CannotBeAttackedStateCount
    {
        get { return _CannotBeAttackedStateCount; }
        set { _CannotBeAttackedStateCount = value; }
    }

    public bool isCannotBeAttacked
    {
        get { return _CannotBeAttackedStateCount > 0; }
    }

    public int NoDebuffStateCount
    {
        get { return _NoDebuffStateCount; }
        set { _NoDebuffStateCount = value; }
    }

    public bool isNoDebuff
    {
        get { return _NoDebuffStateCount > 0; }
    }

    [SerializeField]
    private int _InvincibleStateCount;

    [SerializeField]
    private int _CannotBeAttackedStateCount;

    [SerializeField]
    private int _NoDebuffStateCount;

    /// <summary>
    /// Unsigned counters checked against 0 by BeAbleMove, BeAbleFight and BeAbleUseSkill.
    /// </summary>
    public uint UnAbleMoveCount;

    public uint UnAbleFightCount;

    public uint UnAbleUseSkillCount;

    [SerializeField]
    private int _NoBeCriticalStateCount;

    [SerializeField]
    private int _CanNotBeCureStateCount;

    public bool BeAbleMove
    {
        get { return UnAbleMoveCount == 0; }
    }

    public bool BeAbleFight
    {
        get { return UnAbleFightCount == 0; }
    }

    public bool BeAbleUseSkill
    {
        get { return UnAbleUseSkillCount == 0; }
    }

    public int NoBeCriticalStateCount
    {
        get { return _NoBeCriticalStateCount; }
        set { _NoBeCriticalStateCount = value; }
    }

    /// <summary>
    /// True when the counter is 0 or less, while IsCanBeCured below needs exactly 0, so a negative
    /// cure counter blocks healing.
    /// </summary>
    public bool IsCanBeCritical
    {
        get { return _NoBeCriticalStateCount <= 0; }
    }

    public int CanNotBeCureStateCount
    {
        get { return _CanNotBeCureStateCount; }
        set { _CanNotBeCureStateCount = value; }
    }

    public bool IsCanBeCured
    {
        get { return _CanNotBeCureStateCount == 0; }
    }
    
    public List<Buff> buffList = new List<Buff>();

    public int BuffCount = 0;

    /// <summary>
    /// BuffCount is kept equal to buffList.Count after each add and remove.
    /// </summary>
    public void AddBuff(Buff newBuff)
    {
        buffList.Add(newBuff);
        BuffCount = buffList.Count;
    }

    /// <summary>
    /// Searches from the end, so the most recently added buff with that id is returned; the level
    /// is not compared.
    /// </summary>
    public Buff CheckSameBuffExist(int id)
    {
        Buff tempBuff = null;
        for (int i = buffList.Count - 1; i >= 0; i--)
        {
            if (id == buffList[i].buffData.id)
            {
                tempBuff = buffList[i];
                return tempBuff;
            }
        }
        return tempBuff;
    }


    public Buff CheckBuffExist(int id, int level)
    {
        Buff tempBuff = null;
        for (int i = buffList.Count - 1; i >= 0; i--)
        {
            if (id == buffList[i].buffData.id && level == buffList[i].buffData.level)
            {
                tempBuff = buffList[i];
                return tempBuff;
            }
        }
        return tempBuff;
    }

    public void RemoveBuff(Buff buff)
    {
        buffList.Remove(buff);
        BuffCount = buffList.Count;
    }


    /// <summary>
    /// Iterating from the last index keeps the remaining indices valid when an entry is removed
    /// during the loop.
    /// </summary>
    public void ClearAllBuffs()
    {
        for (int i = buffList.Count - 1; i >= 0; i--)
        {
            buffList[i].ClearBuff();
        }
    }


    public void ClearDebuffs()
    {
        for (int i = buffList.Count - 1; i >= 0; i--)
        {
            // Only debuffs marked as clearable are removed; other dispersal types stay.
            if (buffList[i].buffData.buffType == BuffType.BuffType_DeBuff && buffList[i].buffData.disperse == DisperseType.DisperseType_Clear)
            {
                buffList[i].ClearBuff();
            }
        }
    }

    public void ClearBuffs()
    {
        for (int i = buffList.Count - 1; i >= 0; i--)
        {
            if (buffList[i].buffData.buffType == BuffType.BuffType_Buff && buffList[i].buffData.disperse == DisperseType.DisperseType_Clear)
            {
                buffList[i].ClearBuff();
            }
        }
    }

    /// <summary>
    /// Clears only the newest buff that matches both id and level.
    /// </summary>
    public void ClearBuff(int id, int level)
    {
        Buff buff = CheckBuffExist(id, level);
        if(buff != null)
        {
            buff.ClearBuff();
        }

    }


    public void destroy_unit()
    {
        // Unity's overloaded equality makes an already destroyed object compare equal to null, so
        // a second call returns here.
        if(gameObject == null)
        {
            return;
        }
        ClearAllBuffs();
        DOTween.Kill(gameObject);
        Destroy(gameObject);
    }

    /// <summary>
    /// Sets the state without changeState, so retreat overrides any state, even DEAD, and
    /// afterwards blocks every change until Revive.
    /// </summary>
    public virtual void Retreat()
    {
        actionState = ActionState.ACTION_STATE_RETREAT;
        ResetAnimtionTimeScale();
        skeletonAnimation.state.SetAnimation(0, Define.WALK, true);
    }

    /// <summary>
    /// Repeats the data part of init without touching animations, event subscriptions or the state
    /// machine; normalAttack keeps its old value if the new list has no normal skill.
    /// </summary>
    public void reset_attribute(FightUnitAttribute fightUnitAttribute)
    {
        this.fightUnitAttribute = fightUnitAttribute;
        currentHp = fightUnitAttribute.hpMax;
        FightUnitAttackType = fightUnitAttribute.attackType;
        _PhysicalAttackPower = fightUnitAttribute.attackPower;
        _MagicAttackPower = fightUnitAttribute.magicAttackPower;
        randomX = get_offset();
        AttackActionDictionary = new Dictionary<AttackStruct, IAttack>();
        activeSkillsActionsList = new List<AttackStruct>();
        foreach (AttackStruct attackStruct in fightUnitAttribute.activeSkillsActionsList)
        {
            AttackActionData attackActionData = ResourcesManager.GetInstance().attackActionDatas[attackStruct.id][attackStruct.level];
            IAttack attackAction = System.Activator.CreateInstance(System.Type.GetType(attackActionData.typeName)) as IAttack;
            attackAction.init(this, attackActionData, attackStruct.soundEffect, attackStruct.show_text_key);
            activeSkillsActionsList.Add(attackStruct);
            if (!AttackActionDictionary.ContainsKey(attackStruct))
            {
                AttackActionDictionary.Add(attackStruct, attackAction);
            }
            if (attackAction.attackActionData.skillType == SkillType.NormalType)
            {
                normalAttack = attackAction;
            }
        }
        // Every state goes back to the base speed, including move and attack, so time scales
        // derived from buffs are replaced until the next Reset...TimeScale call.
        initAnimationSpeed();
    }

    public void reset_hpbar_index(int new_index)
    {
        if(OnUpdateIndex != null)
        {
            OnUpdateIndex(new_index);
        }
    }

    /// <summary>
    /// An alpha below 1 means a flash or fade is already running, so it is left alone; otherwise
    /// alpha drops to 0.1 and returns to 1 after 0.05 seconds.
    /// </summary>
    public void flash()
    {
        if(skeletonAnimation.skeleton.a < 1f)
        {
            return;
        }
        skeletonAnimation.skeleton.a = 0.1f;
        StartCoroutine(reset_flash());
    }
    
    IEnumerator reset_flash()
    {
        yield return new WaitForSeconds(0.05f);
        skeletonAnimation.skeleton.a = 1f;
    }





    private static int offset_index = -3;

    private int randomX = 0;

    /// <summary>
    /// Cycles a shared static index from -3 to 3, giving offsets -36, -24, …, 36 in steps of 12
    /// before wrapping back to -36.
    /// </summary>
    private static int get_offset()
    {
        int offset = offset_index * 12;
        offset_index++;
        if(offset_index > 3)
        {
            offset_index = -3;
        }
        return offset;
    }

    private StateMachine<FightUnit> stateMachine;

    public StateType st;

    public bool isBeControled = false;

    /// <summary>
    /// Single delegates that other code assigns or chains with +=; in this class only OnBeKilled
    /// and OnKillTarget are invoked or subscribed.
    /// </summary>
    public FightHandler OnBeforeNoramlAttackCaculate;

    public FightHandler OnNoramlAttackHit;

    public FightHandler OnNormalAttackCritil;

    public FightHandler OnSkillHit;

    public FightHandler OnDodge;

    //是否会被暴击
    public FightHandler OnBeCritil;

    public FightHandler OnBeThorns;

    public FightHandler OnAttackDamageHurt;

    public FightHandler OnBeHurt;

    public FightHandler OnBeCure;

    public FightHandler OnBeKilled;

    public FightHandler OnKillTarget;

    public FightCheckHandler OnBeforeBeKilled;

    public FightCheckHandler OnWantUseSkill;

    public Transform spineTransform;

    /// <summary>
    /// Receives the hp value floored at 0 each time currentHp or maxHpRateBuff is set.
    /// </summary>
    public UpdateFightHp OnUpdateFightHp;

    public UpdateIndex OnUpdateIndex;
}
