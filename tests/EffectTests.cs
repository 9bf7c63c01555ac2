/*
 * Checks the sound, feedback, pooled-effect, colour-theme, game-state and wall components. Each
 * test drives a component by frames, property changes or sent messages, then reads visible state
 * or log lines. Clip and Clips build named clips and weighted clip sets, so a test can tell which
 * clip was chosen and at what volume.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class EffectTests : World
{
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Each weight gets the clip "clip" plus its index and a volume of index + 0.5. Weights (0, 3)
    /// therefore make clip1, at volume 1.5, the only clip with weight.
    /// </summary>
    static AudioClipVolume Clips(params int[] weights)
    {
        var asset = Asset<AudioClipVolume>();
        asset.clips = weights.Select((w, i) => new AudioCfgWeight { clip = Clip("clip" + i), weight = w, volume = i + 0.5f }).ToArray();
        return asset;
    }

    /// <summary>
    /// With weights 0 and 3, only clip1 can play, so the source gets clip1 at 1.5. SkillAudio
    /// starts on the normal snapshot, then logs a one-shot and moves to the skill snapshot once
    /// wudiValue turns true. On state enter, the source on the animator's GameObject must take the
    /// engine clip and loop.
    /// </summary>
    [Fact]
    public void Audio_plays_a_weighted_clip_skill_snapshots_and_state_sounds()
    {
        var source = Make<AudioSource>();
        Clips(0, 3).Play(source);
        Assert.Equal(("clip1", 1.5f), (source.clip.name, source.volume));

        var skill = Make<SkillAudio>(s =>
        {
            s.wudiValue = Asset<BoolValue>();
            s.clip = Clip("skill");
            s.asource = source;
            s.skillSnapshot = new AudioMixerSnapshot();
            s.nomalSnapshot = new AudioMixerSnapshot();
        });
        Frames(1);
        Assert.Same(skill.nomalSnapshot, AudioMixerSnapshot.active);
        Assert.Contains("one shot skill", Log(() => skill.wudiValue.prop.Value = true));
        Assert.Same(skill.skillSnapshot, AudioMixerSnapshot.active);

        var state = Asset<SoundStateBehaviour>();
        state.clip = Clip("engine");
        state.loop = true;
        state.OnStateEnter(source.gameObject.AddComponent<Animator>(), new AnimatorStateInfo(), 0);
        Assert.Equal(("engine", true), (source.clip.name, source.loop));
    }

    /// <summary>
    /// With a total weight of 0, the first entry is returned rather than none.
    /// </summary>
    [Fact]
    public void An_all_zero_weight_total_picks_the_first_clip()
    {
        var clips = Clips(0, 0);
        Assert.Same(clips.clips[0], clips.GetRandomItem());
    }

    /// <summary>
    /// Money shows its object and logs its clip. ShowSkill(5) brings x to 0 within 32 frames, and
    /// 300 frames later the player is back at (4, 1) with both objects hidden. The enemy flash goes
    /// from 1 to 0 in three frames. The warning fades and flashes partway through, then ends with
    /// no flash and plain white.
    /// </summary>
    [Fact]
    public void Feedback_effects_show_then_end()
    {
        var player = Make<PlayerEffect>(p =>
        {
            p.money = new GameObject("money");
            p.skill = new GameObject("skill");
            p.asource = new GameObject("source").AddComponent<AudioSource>();
            p.moneyClip = Clip("money");
            p.goldClip = Clip("gold");
            p.skillClip = Clip("skill");
        });
        player.transform.position = new Vector3(4, 1);
        Assert.Contains("one shot money", Log(() => player.ShowGetMoney(100)));
        Assert.True(player.money.activeSelf);
        player.ShowSkill(5);
        Frames(32);
        Assert.Equal(0, player.transform.position.x);
        Frames(300);
        Assert.Equal(new Vector3(4, 1), player.transform.position);
        Assert.False(player.money.activeSelf || player.skill.activeSelf);

        var enemy = new GameObject("enemy");
        var sprite = enemy.AddComponent<SpriteRenderer>();
        var flash = enemy.AddComponent<EnemyFlash>();
        var block = new MaterialPropertyBlock();
        flash.HitFlash();
        sprite.GetPropertyBlock(block);
        Assert.Equal(1, block.GetFloat(Shader.PropertyToID("_FlashAmount")));
        Frames(3);
        sprite.GetPropertyBlock(block);
        Assert.Equal(0, block.GetFloat(Shader.PropertyToID("_FlashAmount")));

        var warning = Make<Warning>(w => w.material = new Material());
        warning.FlashAndFade(0.5f);
        Frames(15);
        Assert.True(warning.material.color.a < 1);
        Assert.True(warning.material.GetFloat("_FlashAmount") > 0);
        Frames(25);
        Assert.Equal((0f, Color.white), (warning.material.GetFloat("_FlashAmount"), warning.material.color));

        var close = Make<AnimEndClose>();
        close.OnEnd();
        Assert.False(close.gameObject.activeSelf);
    }

    /// <summary>
    /// With a start health of 100, smoke appears between 62 and 61 and fire between 32 and 31.
    /// Smoke stays on once fire shows.
    /// </summary>
    [Fact]
    public void Damage_shows_smoke_then_fire_at_the_thresholds()
    {
        var damage = Make<PlayerDamage>(d =>
        {
            d.cfg = Asset<PlayerCfg>();
            d.cfg.initHealth = 100;
            d.healthValue = Int(100);
            d.smoke = new GameObject("smoke");
            d.fire = new GameObject("fire");
        });
        damage.Init(new CompositeDisposable());
        var seen = new List<(bool, bool)>();
        foreach (var health in new[] { 62, 61, 32, 31 })
        {
            damage.healthValue.prop.Value = health;
            seen.Add((damage.smoke.activeSelf, damage.fire.activeSelf));
        }
        Assert.Equal(new[] { (false, false), (true, false), (true, false), (true, true) }, seen);
    }

    /// <summary>
    /// Time scale stays 0 for three frames and is 1 after five. Scaled time cannot advance at scale
    /// 0, so the restore must run on real time. The camera must end at its starting position.
    /// </summary>
    [Fact]
    public void The_hit_stop_restores_time_on_real_time_and_the_camera_comes_back()
    {
        var camera = Make<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        var shake = Make<CameraShake>();
        shake.HitPauseAndCameraShake(0.1f, 0.5f);
        Assert.Equal(0, Time.timeScale);
        Frames(3);
        Assert.Equal(0, Time.timeScale);
        Frames(2);
        Assert.Equal(1, Time.timeScale);
        Frames(3);
        Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
    }

    /// <summary>
    /// The fly must deactivate within 62 frames and go back to its pool, so the next Rent returns
    /// the same instance. The newest AnimEffect found is the splash; it must lie between x 15 and
    /// 25, at the fly's final spot. OnEnd deactivates the splash and returns it to the water pool,
    /// and the timer effect deactivates within 100 frames.
    /// </summary>
    [Fact]
    public void Pooled_effects_return_themselves_and_the_fly_lands_in_water()
    {
        var water = new ObjectPooler<AnimEffect>(new GameObject("water").AddComponent<AnimEffect>());
        var flies = new ObjectPooler<FlyEffect>(new GameObject("fly").AddComponent<FlyEffect>());
        var fly = flies.Rent();
        fly.Init(flies, new Vector3(30, 0), Quaternion.identity, water);
        Frames(62);
        Assert.False(fly.gameObject.activeSelf);
        Assert.Same(fly, flies.Rent());
        var splash = Resources.FindObjectsOfTypeAll<AnimEffect>().Last();
        Assert.InRange(splash.transform.position.x, 15, 25);
        Assert.Equal(splash.transform.position, fly.transform.position);

        splash.gameObject.SendMessage("OnEnd");
        Assert.False(splash.gameObject.activeSelf);
        Assert.Same(splash, water.Rent());

        var timers = new ObjectPooler<TimerEffect>(new GameObject("timer").AddComponent<TimerEffect>());
        var timer = timers.Rent();
        timer.Init(timers, Vector3.zero, Quaternion.identity);
        Frames(100);
        Assert.False(timer.gameObject.activeSelf);
    }

    /// <summary>
    /// Theme 3 against two top colours and one bottom colour must still give blue for both. Sprites
    /// under index 1 take blue, and index -1 gives cyan.
    /// </summary>
    [Fact]
    public void Colour_themes_follow_the_colour_value()
    {
        var red = new Color(1, 0, 0, 1);
        var blue = new Color(0, 0, 1, 1);
        var theme = Int(3);
        var gradient = Make<SetGradientMaterialColor>(g =>
        {
            g.material = new Material();
            g.topColors = new[] { red, blue };
            g.bottomColors = new[] { blue };
            g.colorTypeValue = theme;
        });
        var sprites = Make<SetSpritesColor>(s =>
        {
            new GameObject("child").AddComponent<SpriteRenderer>().transform.SetParent(s.transform);
            s.colors = new[] { red, blue };
            s.colorTypeValue = Int(1);
        });
        Frames(70);
        Assert.Equal((blue, blue), (gradient.material.GetColor("_TopColor"), gradient.material.GetColor("_BottomColor")));
        Assert.Equal(blue, sprites.GetComponentsInChildren<SpriteRenderer>()[0].color);

        sprites.colorTypeValue.prop.Value = -1;
        Frames(70);
        Assert.Equal(Color.cyan, sprites.GetComponentsInChildren<SpriteRenderer>()[0].color);
    }

    /// <summary>
    /// Before InLevel, the circle keeps its rotation, the finger is hidden and the stay stream is
    /// silent. Three frames in level give three stays and a rotation. Tutorial shows the finger
    /// without waiting a frame. The broker receives only the two changes, in order, not the
    /// starting state.
    /// </summary>
    [Fact]
    public void Objects_follow_the_game_state_and_positions()
    {
        var status = Asset<GameStatus>();
        status.Init();
        var states = new List<GameState>();
        MessageBroker.Default.Receive<GameState>().Subscribe(states.Add);
        long stays = 0;
        status.stayStream.Subscribe(_ => stays++);

        var circle = Make<CircleRotate>(c => c.gameStatus = status);
        var finger = Make<TutorialFinger>(t =>
        {
            t.gameStatus = status;
            t.finger = new GameObject("finger");
        });
        Frames(2);
        Assert.Equal(Quaternion.identity, circle.transform.rotation);
        Assert.False(finger.finger.activeSelf);
        Assert.Equal(0, stays);

        status.gameState.Value = GameState.InLevel;
        Frames(3);
        Assert.NotEqual(Quaternion.identity, circle.transform.rotation);
        Assert.Equal(3, stays);
        status.gameState.Value = GameState.Tutorial;
        Assert.True(finger.finger.activeSelf);
        Assert.Equal(new[] { GameState.InLevel, GameState.Tutorial }, states);

        // After two frames, the follower and the group's first entry must both report the source's
        // new position (2, 3).
        var source = new GameObject("source");
        var position = Asset<PositionValue>();
        position.Init(source);
        var follower = Make<FollowPosition>(f => f.posStream = position);
        var group = Asset<PositionGroupValue>();
        group.Add(source);
        source.transform.position = new Vector3(2, 3);
        Frames(2);
        Assert.Equal(new Vector3(2, 3), follower.transform.position);
        Assert.Equal(new Vector3(2, 3), group.props[0].Value);
    }

    /// <summary>
    /// The mask 1 &lt;&lt; 8 selects layer 8 alone, so the stone on layer 3 is ignored and the
    /// player gives the one signal.
    /// </summary>
    [Fact]
    public void The_wall_signals_hits_from_masked_layers_only()
    {
        var wall = Make<Wall>(w => w.mask = 1 << 8);
        var hits = new List<Collision2D>();
        wall.HitWallSignal().Subscribe(hits.Add);
        var player = new GameObject("player") { layer = 8 };
        var stone = new GameObject("stone") { layer = 3 };
        wall.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(stone));
        wall.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(player));
        Assert.Same(player, Assert.Single(hits).gameObject);
    }
}
