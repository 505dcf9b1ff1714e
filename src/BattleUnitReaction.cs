/*
 * Plays short tween-driven reaction animations on a battle unit's card object: hit shakes,
 * damage-over-time wobbles, looping idle bobbing, skill recoils and attack recoils with a
 * muzzle-flash sprite. Start chooses the animated object from either the card or raid boss info
 * component and finds the gunfire sprite, so every other method depends on Start having run first.
 * Three fields (_unitTweener, _unitSequence, _unitDamageSequence) hold the tweens that
 * UnitAnimaitionStop can cancel; it kills and nulls them, and DamageReaction and
 * DamagedShakeObject poll their field for null to learn they were cancelled. isDamage marks a
 * running hit shake, and UnitIdleAnimation refuses to start while it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class BattleUnitReaction : MonoBehaviour {
    /// <summary>
    /// The transform every tween in this class moves or rotates; assigned in Start, so coroutines
    /// started earlier would find it null.
    /// </summary>
    private GameObject _goActionCard;
    /// <summary>
    /// Muzzle flash sprite found under the child named "GunFireSpr"; attack reactions tween its
    /// alpha and localScale.
    /// </summary>
    private UISprite _sprGunfire;

    /// <summary>
    /// Current hit-reaction tween; nulled by UnitAnimaitionStop, which DamageReaction reads as a
    /// cancel signal.
    /// </summary>
    private Tweener _unitTweener;
    /// <summary>
    /// Infinitely looping idle sequence; UnitIdleAnimation will not build a new one while this is
    /// non-null.
    /// </summary>
    private Sequence _unitSequence;
    /// <summary>
    /// Hit-shake sequence; a null here while DamagedShakeObject waits means it was cancelled.
    /// </summary>
    private Sequence _unitDamageSequence;

    public BattleUnitCtr _battleUnitCtr { get; set; }
    /// <summary>
    /// Target of the "position" (world-space) tween in UnitAnimaitionStop; the caller must set it,
    /// as nothing in this class does.
    /// </summary>
    public Vector3 originalPosition { get; set; }
    /// <summary>
    /// True while DamagedShakeObject runs; UnitIdleAnimation checks it so the idle loop does not
    /// fight the shake.
    /// </summary>
    public bool isDamage { get; set; }

    void Awake()
    {
        isDamage = false;
    }

    IEnumerator Start()
    {
        
        // Raid bosses carry a different info component, so the animated object comes from
        // RaidBossInfoCtr instead of CardMiniInfoCtr; both lookups happen before the first yield,
        // so they run on the frame Start is called.
        if (_battleUnitCtr.unitType != State.UNIT_TYPE.RAID_BOSS)
        {
            _goActionCard = GetComponent<CardMiniInfoCtr>().goCardMini;
        }
        else
        {
            _goActionCard = GetComponent<RaidBossInfoCtr>().goRaidBoss;
        }
        _sprGunfire = transform.FindChild("GunFireSpr").GetComponent<UISprite>();
        
        yield return null;
        
    }
    
    /// <summary>
    /// Shakes the card with ten jumps of shrinking size and duration; cancels the idle loop and any
    /// earlier shake first, and clears isDamage when done or cancelled.
    /// </summary>
    public IEnumerator DamagedShakeObject()
    {
        isDamage = true;
        if (_unitDamageSequence != null)
        {
            _unitDamageSequence.Kill();
        }
        // UnitAnimaitionStop does all its work before its first yield, so by the next line every
        // stored tween is killed and nulled; the new sequence must be created after this call or
        // it would be nulled along with the rest.
        StartCoroutine( UnitAnimaitionStop());
        _unitDamageSequence = new Sequence();        

        // 기존 캐릭터 위치, 회전을 init 해준다.
        _goActionCard.transform.localPosition = Vector3.zero;
        _goActionCard.transform.localRotation = Quaternion.identity;
        // For nLoopCount 10 down to 1 each step lasts 0.005 * n seconds (0.05, 0.045, ... 0.005;
        // 0.275 s in all) and targets a random point within radius n, multiplied by (-1)^n: +1 for
        // n = 10, -1 for n = 9, and so on. Targets are absolute, so the card ends near the origin
        // at the last step, within radius 1.
        int nLoopCount = 10;
        while (nLoopCount > 0)
        {
            _unitDamageSequence.Append(HOTween.To(_goActionCard.transform, 0.005f * nLoopCount, new TweenParms().
                                        Prop("localPosition", Random.insideUnitSphere * (float)(nLoopCount) * Mathf.Pow(-1.0f, (float)(nLoopCount))).
                                        Ease(EaseType.Linear)));
            --nLoopCount;
        }
        _unitDamageSequence.Play();

        while (_unitDamageSequence != null && !_unitDamageSequence.isComplete) yield return null;

        // A null here means UnitAnimaitionStop ran while waiting, usually from another reaction.
        // This run then clears isDamage and exits.
        if (_unitDamageSequence == null)
        {
            isDamage = false;
            yield break;
        }

        isDamage = false;
    }

    /// <summary>
    /// Flashes the unit red then white three times, 0.15 s per colour, about 0.9 s in total; each
    /// ConvertColor coroutine is started without waiting for it.
    /// </summary>
    public IEnumerator DotDamageReactionColor()
    {
        int nLoop = 0;
        while (nLoop < 3)
        {
            StartCoroutine(_battleUnitCtr.ConvertColor(Color.red));
            yield return new WaitForSeconds(0.15f);
            StartCoroutine(_battleUnitCtr.ConvertColor(Color.white));
            yield return new WaitForSeconds(0.15f);
            ++nLoop;
        }
    }

    /// <summary>
    /// Wobbles the card side to side three times and then snaps it back to where it started; these
    /// tweens are not stored in any field, so UnitAnimaitionStop cannot cancel them.
    /// </summary>
    public IEnumerator DotDamageReaction()
    {        
        TweenParms parms = new TweenParms();
        TweenParms parms1 = new TweenParms();

        var originPos = _goActionCard.transform.localPosition;
        // The card jumps to x = -10 first, then alternates absolute tweens to x = +20 and x = -20,
        // 0.1 s each, so the wobble lasts about 0.6 s; the y and z of localPosition are driven to
        // 0 during it.
        _goActionCard.transform.localPosition = Vector3.left * 10.0f;
        parms.Prop("localPosition", Vector3.right * 20.0f);
        parms1.Prop("localPosition", Vector3.left * 20.0f);
        int nCount = 0;
        while (nCount < 3)
        {
            var tweener = HOTween.To(_goActionCard.transform, 0.1f, parms);
            while (!tweener.isComplete)
                yield return null;

            tweener = HOTween.To(_goActionCard.transform, 0.1f, parms1);
            while (!tweener.isComplete)
                yield return null;

            ++nCount;
        }
        // Restores the position saved before the wobble, whatever the tweens left behind.
        _goActionCard.transform.localPosition = originPos;        
        yield return null;
    }

    /// <summary>
    /// Hit recoil: a quick relative push away, a small rebound with a tilt, then rotation back to
    /// identity and position back to zero. After every step it stops early if _unitTweener has
    /// become null, meaning UnitAnimaitionStop ran from another reaction.
    /// </summary>
    public IEnumerator DamageReaction()
    {
        if (_unitTweener != null)
        {
            _unitTweener.Kill();
        }
        // Runs synchronously up to its first yield, killing the idle loop and any shake before
        // this recoil starts from a reset pose.
        StartCoroutine(UnitAnimaitionStop());

        _unitTweener = null;
        // 기존 캐릭터 위치, 회전을 init 해준다.
        _goActionCard.transform.localPosition = Vector3.zero;
        _goActionCard.transform.localRotation = Quaternion.identity;
        // Player-one units are pushed -20 in x and then move +5 while tilting -15 degrees, a net
        // -15 before the return; the other team gets the mirror image (+20, -5, +15 degrees).
        if (_battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
        {
            _unitTweener = HOTween.To(_goActionCard.transform, 0.02f,
                                new TweenParms().Prop("localPosition", new Vector3(-20.0f, 0.0f, 0.0f), true).Ease(EaseType.Linear));
            while (_unitTweener != null && !_unitTweener.isComplete)
                yield return null;

            if (_unitTweener == null)
                yield break;

            _unitTweener = HOTween.To(_goActionCard.transform, 0.01f,
                new TweenParms().Prop("localPosition", new Vector3(5.0f, 0.0f, 0.0f), true)
                                    .Ease(EaseType.EaseOutQuad).Prop("localEulerAngles", new Vector3(0.0f, 0.0f, -15.0f), true));
        }
        else
        {
            _unitTweener = HOTween.To(_goActionCard.transform, 0.02f,
                new TweenParms().Prop("localPosition", new Vector3(20.0f, 0.0f, 0.0f), true).Ease(EaseType.Linear));
            while (_unitTweener != null && !_unitTweener.isComplete)
                yield return null;

            if (_unitTweener == null)
                yield break;
            _unitTweener = HOTween.To(_goActionCard.transform, 0.01f,
                    new TweenParms().Prop("localPosition", new Vector3(-5.0f, 0.0f, 0.0f), true)
                                        .Ease(EaseType.EaseOutQuad).Prop("localEulerAngles", new Vector3(0.0f, 0.0f, 15.0f), true));
        }
        while (_unitTweener != null && !_unitTweener.isComplete)
            yield return null;
        if (_unitTweener == null)
            yield break;
            // Rotation returns over 0.1 s and then position over 0.3 s linearly, so the full
            // recoil takes about 0.43 s when not cancelled.
            _unitTweener = HOTween.To(_goActionCard.transform, 0.1f, new TweenParms().Prop("localRotation", Quaternion.identity));
            while (_unitTweener != null && !_unitTweener.isComplete) yield return null;
        if (_unitTweener == null)
            yield break;
            _unitTweener = HOTween.To(_goActionCard.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
            while (_unitTweener != null && !_unitTweener.isComplete) yield return null;
        if (_unitTweener == null)
            yield break;
    }

    /// <summary>
    /// Starts the looping idle animation only when no loop exists, the unit is not stunned, is in
    /// the IDLE behaviour state, the battle is in GAMEPLAY and no hit shake is running; otherwise
    /// it does nothing, so repeated calls leave a running loop in place.
    /// </summary>
    public IEnumerator UnitIdleAnimation()
    {
        if (_unitSequence != null || 
            _battleUnitCtr.isStun() ||
            _goActionCard == null  || 
            _battleUnitCtr.unitBehaviorState != State.UNIT_BEHAVIOR_STATE.IDLE ||
            BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY || isDamage)
            yield break;
                
        SequenceParms seqparms = new SequenceParms();
        // A loop count of -1 makes the sequence repeat until killed; only UnitAnimaitionStop ends
        // it.
        seqparms.Loops(-1, LoopType.Restart);
        _unitSequence = new Sequence(seqparms);
        // Low-health check: the groggy loop is chosen when current HP is below a quarter of max
        // HP. With hp 1000, curhp 249 gives 996 < 1000 (groggy), while curhp 250 gives 1000, which
        // is not less, so the normal bob plays.
        if (_battleUnitCtr._cardInfo.curhp * 4.0f < _battleUnitCtr._cardInfo.hp)
        {
            // Groggy loop: rise 6 over 0.6 s, sink 3 over 0.3 s, then sink 3 more while tilting,
            // so the vertical moves sum to zero and each restart begins at the same height.
            _unitSequence.Append(HOTween.To(_goActionCard.transform, 0.6f, new TweenParms()
                                                                        .Prop("localPosition", Vector3.up * 6.0f, true)));
            _unitSequence.Append(HOTween.To(_goActionCard.transform, 0.3f, new TweenParms()
                                                                        .Prop("localPosition", Vector3.down * 3.0f, true)));

            _unitSequence.Append(HOTween.To(_goActionCard.transform, 0.05f, new TweenParms()
                                                                        .Prop("localPosition", Vector3.down * 3.0f, true)
                                                                        .Prop("localEulerAngles", new Vector3(0.0f, 0.0f, 3.0f), true)
                                                                        .OnComplete( GroggyColor)));
            _unitSequence.Append(HOTween.To(_goActionCard.transform, 0.05f, new TweenParms().Prop("localEulerAngles", new Vector3(0.0f, 0.0f, -2.5f), true)
                                                                        .Prop("localEulerAngles", new Vector3(0.0f, 0.0f, -6.0f), true)));
            _unitSequence.Append(HOTween.To(_goActionCard.transform, 0.05f, new TweenParms().Prop("localEulerAngles", new Vector3(0.0f, 0.0f, 3.0f), true)));        
            // GroggyColor has an empty body, so this callback and the OnComplete above currently
            // change nothing.
            _unitSequence.AppendCallback(GroggyColor);
        }
        else
        {
            // Normal idle bob: up 6 then down 6, 1.5 s each linearly, a 3 s cycle with zero net
            // vertical drift.
            _unitSequence.Append(HOTween.To(_goActionCard.transform, 1.5f, new TweenParms().Prop("localPosition", Vector3.up * 6.0f, true).Ease(EaseType.Linear)));
            _unitSequence.Append(HOTween.To(_goActionCard.transform, 1.5f, new TweenParms().Prop("localPosition", Vector3.down * 6.0f, true).Ease(EaseType.Linear)));
        }
        _unitSequence.Play();

        yield return null;
    }

    /// <summary>
    /// Tints the unit light red and back to white twice, 0.1 s per colour, about 0.4 s in total.
    /// </summary>
    IEnumerator GroggyColorCoroutine()
    {
        int nLoop = 0;
        while (nLoop < 2)
        {
            StartCoroutine(_battleUnitCtr.ConvertColor(new Color(1.0f, 0.5f, 0.5f)));
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(_battleUnitCtr.ConvertColor(Color.white));
            yield return new WaitForSeconds(0.1f);
            ++nLoop;
        }
    }

    void GroggyColor()
    {
    }

    /// <summary>
    /// Cancels every stored tween and sequence, nulls the fields so waiting coroutines see the
    /// cancel, snaps rotation to identity and eases the card back to originalPosition over 0.1 s.
    /// All of this happens before the first yield, so callers get the effect as soon as
    /// StartCoroutine returns.
    /// </summary>
    public IEnumerator UnitAnimaitionStop()
    {
        if (_unitTweener != null)
        {
            _unitTweener.Kill();
        }
        if (_unitSequence != null)
        {
            _unitSequence.Kill();
        }
        if (_unitDamageSequence != null)
        {
            _unitDamageSequence.Kill();
        }

        _unitSequence = null;
        
        _unitTweener = null;
        _unitDamageSequence = null;
        _goActionCard.transform.localRotation = Quaternion.identity;
        // This return tween is not stored in a field, so a later call cannot kill it; it runs
        // alongside whatever reaction started next.
        HOTween.To(_goActionCard.transform, 0.1f, new TweenParms().Prop("position", originalPosition)
                                                                          .Prop("localRotation", Quaternion.identity));
        yield return null;
    }

    /// <summary>
    /// Skill-hit reaction with absolute targets: a fast jump sideways, then a tilt together with an
    /// up-and-back move, then the tilt eases out while the card settles at x = -10 for player one
    /// or x = +10 for the other team rather than at zero.
    /// </summary>
    public IEnumerator SkillReactionFor221017()
    {
        if (_battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();
            parms.Prop("localPosition", new Vector3(15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.01f, parms);

            while (!tweener.isComplete)
                yield return null;

            // NewProp replaces the position property on parms with a rotation, so the same
            // parameter object now drives only the tilt while parms1 drives the position.
            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 20.0f));
            parms1.Prop("localPosition", new Vector3(-20.0f, 20.0f, 0.0f));

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            var tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);

            while (!tweener.isComplete || !tweener1.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", Vector3.zero);
            parms1.NewProp("localPosition", new Vector3(-10.0f, 0.0f, 0.0f));

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);

            while (!tweener.isComplete || !tweener1.isComplete)
                yield return null;
        }
        else
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();
            // Setting z to 359.9 first makes the later numeric tween to 340 swing back by about 20
            // degrees instead of turning forward through nearly a full circle from 0; the final
            // target 359.9 keeps the card visually upright.
            _goActionCard.transform.eulerAngles = new Vector3(0.0f, 0.0f, 359.9f);
            parms.Prop("localPosition", new Vector3(-15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.01f, parms);

            while (!tweener.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 340.0f));
            parms1.Prop("localPosition", new Vector3(20.0f, 20.0f, 0.0f));

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            var tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);

            // Only the rotation tween is awaited here; the position tween has the same 0.05 s
            // length, so both finish together.
            while (!tweener.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 359.9f));
            parms1.NewProp("localPosition", new Vector3(10.0f, 0.0f, 0.0f));

            tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);
            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);

            while (!tweener.isComplete)
                yield return null;
        }
    }

    /// <summary>
    /// Faster variant of the skill-hit reaction; raid bosses are skipped. The middle phase waits a
    /// fixed 0.02 s for 0.01 s tweens instead of polling them, and the final phase takes 0.02 s.
    /// </summary>
    public IEnumerator SkillReactionFor221048()
    {
        if(_battleUnitCtr.unitType == State.UNIT_TYPE.RAID_BOSS)
        {
            yield break;
        }
        if (_battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();
            parms.Prop("localPosition", new Vector3(15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.02f, parms);

            while (!tweener.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 10.0f));
            parms1.Prop("localPosition", new Vector3(-20.0f, 20.0f, 0.0f));

            tweener = HOTween.To(_goActionCard.transform, 0.01f, parms);
            var tweener1 = HOTween.To(_goActionCard.transform, 0.01f, parms1);

            yield return new WaitForSeconds(0.02f);

            parms.NewProp("localEulerAngles", Vector3.zero);
            parms1.NewProp("localPosition", new Vector3(-10.0f, 0.0f, 0.0f));

            tweener = HOTween.To(_goActionCard.transform, 0.02f, parms);
            tweener1 = HOTween.To(_goActionCard.transform, 0.02f, parms1);

            while (!tweener.isComplete || !tweener1.isComplete)
                yield return null;
        }
        else
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();
            _goActionCard.transform.eulerAngles = new Vector3(0.0f, 0.0f, 359.9f);
            parms.Prop("localPosition", new Vector3(-15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.02f, parms);

            while (!tweener.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 350.0f));
            parms1.Prop("localPosition", new Vector3(20.0f, 20.0f, 0.0f));

            tweener = HOTween.To(_goActionCard.transform, 0.01f, parms);
            // This position tween is not kept in a variable; only the rotation tween is awaited at
            // the end.
            HOTween.To(_goActionCard.transform, 0.01f, parms1);

            yield return new WaitForSeconds(0.02f);

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 359.9f));
            parms1.NewProp("localPosition", new Vector3(10.0f, 0.0f, 0.0f));

            HOTween.To(_goActionCard.transform, 0.02f, parms1);

            tweener = HOTween.To(_goActionCard.transform, 0.02f, parms);

            while (!tweener.isComplete)
                yield return null;
        }
    }
    /// <summary>
    /// Slower variant of the skill-hit reaction: it waits one frame, then a 0.1 s jump and 0.05 s
    /// tilt phases, with a fixed 0.1 s pause between the last two phases. Unlike the 221048 variant
    /// it also plays on raid bosses.
    /// </summary>
    public IEnumerator SkillReactionFor221027()
    {
        yield return null;
        if (_battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();
            parms.Prop("localPosition", new Vector3(15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.1f, parms);

            while (!tweener.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 20.0f));
            parms1.Prop("localPosition", new Vector3(-20.0f, 20.0f, 0.0f));

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            var tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);

            yield return new WaitForSeconds(0.1f);

            parms.NewProp("localEulerAngles", Vector3.zero);
            parms1.NewProp("localPosition", new Vector3(-10.0f, 0.0f, 0.0f));

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);

            while (!tweener.isComplete || !tweener1.isComplete)
                yield return null;
        }
        else
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();
            _goActionCard.transform.eulerAngles = new Vector3(0.0f, 0.0f, 359.9f);
            parms.Prop("localPosition", new Vector3(-15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.1f, parms);

            while (!tweener.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 340.0f));
            parms1.Prop("localPosition", new Vector3(20.0f, 20.0f, 0.0f));

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            HOTween.To(_goActionCard.transform, 0.05f, parms1);

            yield return new WaitForSeconds(0.1f);
            parms.NewProp("localEulerAngles", new Vector3(0.0f,0.0f,359.9f));
            parms1.NewProp("localPosition", new Vector3(10.0f, 0.0f, 0.0f));

            HOTween.To(_goActionCard.transform, 0.05f, parms1);        

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);

            while (!tweener.isComplete)
                yield return null;
        }
    }

    /// <summary>
    /// Dips the card to y = -15 over 0.03 s and returns it to zero over 0.11 s, about 0.14 s in
    /// total, on either team and on raid bosses; x and z are driven to 0 as well because the
    /// targets are absolute.
    /// </summary>
    public IEnumerator SkillReactionFor221007()
    {
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(0.0f, -15.0f, 0.0f));

        var tweener = HOTween.To(_goActionCard.transform, 0.03f, parms);

        while (!tweener.isComplete)
            yield return null;
        parms.NewProp("localPosition" , Vector3.zero);
        tweener = HOTween.To(_goActionCard.transform, 0.11f, parms);
        while (!tweener.isComplete)
            yield return null;
    }

    /// <summary>
    /// Rifle-style hit: after 0.05 s the card is nudged 10 units by a relative move (left for
    /// player one, right otherwise), and the gunfire sprite fades in while doubling in size. Raid
    /// bosses are skipped.
    /// </summary>
    public IEnumerator NormalAttackReaction_TypeRiple()
    {
        if (_battleUnitCtr.unitType == State.UNIT_TYPE.RAID_BOSS)
        {
            yield break;
        }
        yield return new WaitForSeconds(0.05f);
        if (_battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
        {
            // The recoil is relative and this method never moves the card back; a later reset such
            // as UnitAnimaitionStop has to undo it.
            HOTween.To(_goActionCard.transform, 0.025f, new TweenParms().Prop("localPosition", Vector3.left * 10.0f, true).Ease(EaseType.Linear));            
        }
        else
        {
            HOTween.To(_goActionCard.transform, 0.025f, new TweenParms().Prop("localPosition", Vector3.right * 10.0f, true).Ease(EaseType.Linear));
        }
        var tweener = HOTween.To(_sprGunfire, 0.1f, new TweenParms().Prop("alpha", 1.0f));
        HOTween.To(_sprGunfire.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 2));

        // Only the fade-in is awaited; the fade-out and shrink below are started and the coroutine
        // ends about 0.15 s in while they finish on their own.
        while (!tweener.isComplete)
            yield return null;
        HOTween.To(_sprGunfire, 0.1f, new TweenParms().Prop("alpha", 0.0f));
        HOTween.To(_sprGunfire.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one));

        
    }


    /// <summary>
    /// Same recoil as NormalAttackReaction but the gunfire sprite is only scaled up and back, never
    /// faded, so it shows only if its alpha is already above zero. The final 0.1 s tweens are not
    /// awaited, so the coroutine ends as they start.
    /// </summary>
    public IEnumerator NormalAttackReactionWithOutFireEffect()
    {
        if (_battleUnitCtr.unitType == State.UNIT_TYPE.RAID_BOSS)
        {
            yield break;
        }
        if (_battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();

            TweenParms parms4 = new TweenParms();
            parms.Prop("localPosition", new Vector3(15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.1f, parms);

            while (!tweener.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 20.0f));
            parms1.Prop("localPosition", new Vector3(-20.0f, 20.0f, 0.0f));

            // The sprite's scale tween lasts 0.1 s, twice the 0.05 s card tweens, so it is still
            // growing when the next phase starts its shrink tween on the same transform.
            parms4.Prop("localScale", Vector3.one * 2);

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            var tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);
            HOTween.To(_sprGunfire.transform, 0.1f, parms4);
            while (!tweener.isComplete || !tweener1.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", Vector3.zero);
            parms1.NewProp("localPosition", new Vector3(-10.0f, 0.0f, 0.0f));

            parms4.NewProp("localScale", Vector3.one);

            HOTween.To(_goActionCard.transform, 0.1f, parms);
            HOTween.To(_goActionCard.transform, 0.1f, parms1);
            HOTween.To(_sprGunfire.transform, 0.1f, parms4);
        }
        else
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();

            TweenParms parms4 = new TweenParms();
            parms.Prop("localPosition", new Vector3(-15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.1f, parms);

            while (!tweener.isComplete)
                yield return null;

            // The 359.9 degree starting angle makes the tween to 340 a short backward tilt of
            // about 20 degrees rather than a near-full turn.
            _goActionCard.transform.eulerAngles = new Vector3(0.0f, 0.0f, 359.9f);
            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 340.0f));
            parms1.Prop("localPosition", new Vector3(20.0f, 20.0f, 0.0f));
            parms4.Prop("localScale", Vector3.one * 2);

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            var tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);

            HOTween.To(_sprGunfire.transform, 0.1f, parms4);

            while (!tweener.isComplete || !tweener1.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 359.9f));
            parms1.NewProp("localPosition", new Vector3(10.0f, 0.0f, 0.0f));
            parms4.NewProp("localScale", Vector3.one);
            HOTween.To(_goActionCard.transform, 0.1f, parms);
            HOTween.To(_goActionCard.transform, 0.1f, parms1);
            HOTween.To(_sprGunfire.transform, 0.1f, parms4);
        
        }
    }

    /// <summary>
    /// Full attack-hit reaction: a 0.1 s sideways jump, then tilt and up-and-back move while the
    /// gunfire sprite fades in and doubles in size, then everything eases out over 0.1 s. The last
    /// phase is not awaited, and the card settles at x = -10 (player one) or +10 (other team). Raid
    /// bosses are skipped.
    /// </summary>
    public IEnumerator NormalAttackReaction()
    {
        if (_battleUnitCtr.unitType == State.UNIT_TYPE.RAID_BOSS)
        {
            yield break;
        }
        if (_battleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();
            TweenParms parms2 = new TweenParms();
            TweenParms parms3 = new TweenParms();
            parms.Prop("localPosition", new Vector3(15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.1f, parms);

            while (!tweener.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 20.0f));
            parms1.Prop("localPosition", new Vector3(-20.0f, 20.0f, 0.0f));
            parms2.Prop("alpha", 1.0f);
            parms3.Prop("localScale", Vector3.one * 2);

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            var tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);
            var tweener2 = HOTween.To(_sprGunfire, 0.1f, parms2);
            HOTween.To(_sprGunfire.transform, 0.1f, parms3);

            // Waits on the 0.1 s alpha tween too, so this phase lasts 0.1 s even though the card
            // tweens finish after 0.05 s.
            while (!tweener.isComplete || !tweener1.isComplete || !tweener2.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", Vector3.zero);
            parms1.NewProp("localPosition", new Vector3(-10.0f, 0.0f, 0.0f));
            parms2.NewProp("alpha", 0.0f);
            parms3.NewProp("localScale", Vector3.one);

            HOTween.To(_goActionCard.transform, 0.1f, parms);
            HOTween.To(_goActionCard.transform, 0.1f, parms1);
            HOTween.To(_sprGunfire, 0.1f, parms2);
            HOTween.To(_sprGunfire.transform, 0.1f, parms3);
        }
        else
        {
            TweenParms parms = new TweenParms();
            TweenParms parms1 = new TweenParms();
            TweenParms parms2 = new TweenParms();
            TweenParms parms3 = new TweenParms();
            parms.Prop("localPosition", new Vector3(-15.0f, 0.0f, 0.0f));
            var tweener = HOTween.To(_goActionCard.transform, 0.1f, parms);

            while (!tweener.isComplete)
                yield return null;

            // Starting at 359.9 degrees lets the numeric tween to 340 tilt the card back about 20
            // degrees instead of spinning it forward from 0.
            _goActionCard.transform.eulerAngles = new Vector3(0.0f, 0.0f, 359.9f);
            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 340.0f));
            parms1.Prop("localPosition", new Vector3(20.0f, 20.0f, 0.0f));
            parms2.Prop("alpha", 1.0f);
            parms3.Prop("localScale", Vector3.one * 2);

            tweener = HOTween.To(_goActionCard.transform, 0.05f, parms);
            var tweener1 = HOTween.To(_goActionCard.transform, 0.05f, parms1);
            var tweener2 = HOTween.To(_sprGunfire, 0.1f, parms2);
            HOTween.To(_sprGunfire.transform, 0.1f, parms3);

            while (!tweener.isComplete || !tweener1.isComplete || !tweener2.isComplete)
                yield return null;

            parms.NewProp("localEulerAngles", new Vector3(0.0f, 0.0f, 359.9f));
            parms1.NewProp("localPosition", new Vector3(10.0f, 0.0f, 0.0f));
            parms2.NewProp("alpha", 0.0f);
            parms3.NewProp("localScale", Vector3.one);
            HOTween.To(_goActionCard.transform, 0.1f, parms);
            HOTween.To(_goActionCard.transform, 0.1f, parms1);
            HOTween.To(_sprGunfire, 0.1f, parms2);
            HOTween.To(_sprGunfire.transform, 0.1f, parms3);
        }
    }
}
