/*
 * xUnit facts for the world around the player: the monster's wander, attack and tracking states,
 * damage and death, the heartbeat, pausing, the end screen, title buttons, footsteps, scenery and
 * the audio rolloff extension. Most start from Play.Level, a few from Program.Start alone, and the
 * rolloff test uses only a fresh AudioSource. Results are read from scene objects, private fields,
 * Animator triggers, and console output captured by Play.Printed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The world's jobs: the monster, damage and death, heartbeat, pause, end screen, menu buttons,
/// footsteps, scenery and audio rolloff.
/// </summary>
public class WorldJobs
{
    [Fact]
    public void Monster_patrols_its_waypoints_and_turns_back()
    {
        Play.Level();
        var monster = Play.Find<Monster>();
        // 20 is only a starting upper bound for the running minimum.
        float lowest = 20;
        // Samples z every half second for 18 s, long enough to reach the far waypoint and head
        // back.
        for (int i = 0; i < 36; i++)
        {
            Play.Do("wait 0.5");
            lowest = System.Math.Min(lowest, monster.transform.position.z);
        }
        Assert.Equal(-19.5, lowest, 0.1);
        // Finishing more than a unit above the lowest point shows the monster turned back rather
        // than stopping there.
        Assert.True(monster.transform.position.z > lowest + 1);
        Assert.IsType<WanderState>(monster.CurrentState);
    }

    [Fact]
    public void Monster_smelling_the_player_alerts_chases_and_attacks_until_lavender()
    {
        Play.Level();
        var monster = Play.Find<Monster>();
        var animator = monster.GetComponent<Animator>();
        Play.At(20, 18.5f);
        // The monster is still wandering after 0.3 s but attacking by 0.6 s, so smelling the
        // player takes a short time before it reacts.
        Play.Do("wait 0.3");
        Assert.IsType<WanderState>(monster.CurrentState);
        Play.Do("wait 0.3");
        Assert.IsType<AttackState>(monster.CurrentState);
        Assert.True(animator.GetTrigger("Alert"));
        Assert.True(Play.Source("monster_attack").isPlaying);
        Assert.Equal(Play.Player.transform.position, monster.richAI.destination);
        // The Attack trigger only fires after the chase has gone on for a few seconds.
        Assert.False(animator.GetTrigger("Attack"));
        Play.Do("wait 3");
        Assert.True(animator.GetTrigger("Attack"));

        Play.At(0, -7.5f);
        // Lavender sends the attacking monster back to wandering.
        Play.Do("wait 0.05");
        Assert.IsType<WanderState>(monster.CurrentState);
    }

    [Fact]
    public void Monster_crossing_a_scent_orb_tracks_the_trail_until_it_is_wiped()
    {
        Play.Level();
        var monster = Play.Find<Monster>();
        Play.At(20, 0);
        Play.Do("wait 1");
        Play.At(-10, 0);
        Play.Do("wait 8.5");
        Assert.IsType<TrackingState>(monster.CurrentState);
        // The monster heads for the player's second spot at x = -10, so it follows the trail
        // rather than the first position.
        Assert.Equal(-10, monster.richAI.destination.x, 0.01);
        Assert.True(monster.GetComponent<Animator>().GetTrigger("Sniff"));

        Play.At(0, -7.5f);
        Play.Do("wait 0.05");
        Assert.IsType<WanderState>(monster.CurrentState);

        // Each orb is walked to in turn, so the trail's corner is reached, not cut across.
        Play.Level();
        monster = Play.Find<Monster>();
        // At 5 units per second, 5 s along +x followed by 4 s along -z puts the trail's corner at
        // (25, 0, 0).
        Play.Do("move 1 0", "wait 5", "move 0 -1", "wait 4");
        float nearest = float.MaxValue;
        for (int i = 0; i < 30; i++)
        {
            Play.Do("wait 0.1");
            nearest = Mathf.Min(nearest, (monster.transform.position - new Vector3(25, 0, 0)).magnitude);
        }
        Assert.True(nearest < 1);
    }

    [Fact]
    public void Hitbox_hurts_once_per_entry_and_death_shows_its_screen_and_stops_the_game()
    {
        Play.Level();
        var hitbox = Play.Find<Hitbox>().transform;
        // hp is private, so it is read by reflection.
        int Hp() => Play.Field<int>(Play.Player, "hp");
        // Stepping out to the origin first makes each call a new entry into the hitbox.
        void Enter()
        {
            Play.At(0, 0);
            Play.At(hitbox.position.x, hitbox.position.z);
        }

        Enter();
        Play.Do("wait 0.02");
        // One entry costs one point; two more entries bring 2 down to 0.
        Assert.Equal(2, Hp());
        Enter();
        Enter();
        Assert.Equal(0, Hp());
        var deathScreen = Play.Field<GameObject>(Play.Player, "deathScreen");
        // The death screen appears between 0.9 s and 1.1 s after death, and the cursor unlocks
        // only when it shows.
        Play.Do("wait 0.9");
        Assert.False(deathScreen.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play.Do("wait 0.2");
        Assert.True(deathScreen.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        var at = Play.Player.transform.position;
        Play.Do("move 0 1", "wait 0.5");
        // A dead player ignores movement input.
        Assert.Equal(at, Play.Player.transform.position);
        Play.Do("move 0 0");
        Enter();
        // Entering again after death leaves hp at 0, not below.
        Assert.Equal(0, Hp());
    }

    [Fact]
    public void Heartbeat_plays_while_a_monster_is_near_on_the_same_floor()
    {
        Play.Level();
        var heartbeat = Play.Source("heartbeat");
        var monster = Play.Find<Monster>().transform;
        // 8 units away on the same floor is close enough for the heartbeat.
        Play.At(monster.position.x - 8, monster.position.z);
        Assert.True(heartbeat.isPlaying);
        // Raising the player by 3 stops it even at the same horizontal distance.
        Play.At(monster.position.x - 8, monster.position.z, 3);
        Assert.False(heartbeat.isPlaying);
        // Returning to the floor first means the 11-unit case differs from the 8-unit case only in
        // distance.
        Play.At(monster.position.x - 8, monster.position.z);
        Play.At(monster.position.x - 11, monster.position.z);
        Assert.False(heartbeat.isPlaying);
    }

    [Fact]
    public void Escape_pauses_the_game_and_resumes_it()
    {
        Play.Level();
        var monster = Play.Find<Monster>().transform;
        Play.Do("press Escape");
        Assert.True(Play.Player.paused.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        var at = monster.position;
        Play.Do("move 0 1", "wait 1");
        // With timeScale at 0, neither the monster nor the player moves.
        Assert.Equal(at, monster.position);
        Assert.Equal(0, Play.Player.transform.position.z);

        Play.Do("press Escape");
        Assert.False(Play.Player.paused.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play.Do("wait 0.5");
        // The forward stick is still held, so half a second at 5 units per second carries the
        // player past z = 2.
        Assert.True(Play.Player.transform.position.z > 2);
    }

    [Fact]
    public void L_key_ends_the_level_and_the_end_screen_menu_returns_to_the_title()
    {
        Play.Level();
        var incinerator = Play.Find<Incinerator>();
        Play.Do("key L");
        // The L key sets the burned count to 100 and loads the end screen.
        Assert.Equal(100, incinerator.trashBurned);
        Assert.Equal("EndScreen", SceneManager.GetActiveScene().name);
        var menu = Play.Find<EndScreen>().menu;
        // The end menu stays hidden for at least 1.4 s and is clickable after 1.6 s.
        Play.Do("wait 1.4");
        Assert.False(menu.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Play.Do("wait 0.2", "click MainMenu", "wait 0.02");
        Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Menu_button_darkens_on_hover_restores_on_leave_and_click_and_clicks_aloud()
    {
        Program.Start();
        var text = Play.Named("PlayText").GetComponent<TextMeshProUGUI>();
        Color dark = new Color32(31, 31, 31, 255), light = new Color32(241, 241, 241, 255);
        Play.Do("hover Play");
        Assert.Equal(dark, text.color);
        Play.Do("leave Play");
        Assert.Equal(light, text.color);
        Play.Do("hover Play");
        // Play.Printed captures what the click writes to the console. The click also restores the
        // text colour even though the pointer is still hovering.
        Assert.Contains("sound: ui_click", Play.Printed("click Play"));
        Assert.Equal(light, text.color);
    }

    [Fact]
    public void Walking_plays_footsteps()
    {
        Play.Level();
        Assert.DoesNotContain("footstep", Play.Printed("wait 1"));
        // Walking plays either footstep_1 or footstep_2.
        Assert.Matches("sound: footstep_[12]", Play.Printed("move 0 1", "wait 1"));
    }

    [Fact]
    public void Scenery_drifts_turns_and_follows_the_player_height()
    {
        Program.Start();
        Transform flyover = Play.Named("FlyoverCamera").transform, clouds = Play.Named("Clouds").transform, sun = Play.Named("Sun").transform;
        float z = flyover.position.z, x = clouds.position.x;
        Play.Do("wait 1");
        Assert.Equal(z + 2, flyover.position.z, 0.01);
        Assert.Equal(x + 0.5, clouds.position.x, 0.01);
        // On the title scene, the flyover camera moves 2 units per second, the clouds 0.5, and the
        // sun turns 2 degrees per second.
        Assert.Equal(2, sun.eulerAngles.y, 0.1);

        Play.Level();
        var fog = Play.Named("Fog").transform;
        fog.position = new Vector3(3, 0, 4);
        Play.At(0, 0, 5);
        // The fog keeps its own x and z but takes the player's height.
        Assert.Equal(new Vector3(3, Play.Player.transform.position.y, 4), fog.position);
        Assert.True(fog.position.y > 4);
    }

    [Fact]
    public void Realistic_rolloff_is_full_at_min_a_third_at_a_quarter_and_silent_at_max()
    {
        var source = new GameObject("Speaker").AddComponent<AudioSource>();
        source.minDistance = 1;
        source.maxDistance = 21;
        source.RealisticRolloff();
        var curve = source.GetCustomCurve(AudioSourceCurveType.CustomRolloff);
        Assert.Equal(AudioRolloffMode.Custom, source.rolloffMode);
        Assert.Equal(1, curve.Evaluate(1), 0.001);
        // A quarter of the way from min 1 to max 21 is distance 6, where the curve must give 0.35.
        Assert.Equal(0.35, curve.Evaluate(6), 0.001);
        Assert.Equal(0, curve.Evaluate(21), 0.001);
        Assert.InRange(curve.Evaluate(12), 0.01, 0.34);
    }
}
