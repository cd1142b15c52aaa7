/*
 * xUnit facts that play the example as a player would. Each one mostly starts from Play.Level,
 * drives the game with typed commands through Play.Do and Play.At, then checks scene objects found
 * by type, by name, or through private fields read with Play.Field. Held inputs carry over from
 * one command to the next, so later steps inside a test build on the state left by earlier ones.
 * The assembly attribute in Play.cs turns off parallel runs, because every test shares one scene,
 * Time.timeScale and Cursor.lockState.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The player's jobs: start, moving, camera, interaction, trash, incinerator, light, lavender,
/// scent.
/// </summary>
public class PlayerJobs
{
    /// <summary>
    /// Gives null when no object has that name, so a test can check that a notification has gone
    /// away.
    /// </summary>
    private static string Text(string label) => Play.Named(label)?.GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// Reads _GlowColor from the renderer's property block rather than from its material, so the
    /// result is the per-renderer value the game sets on the panel.
    /// </summary>
    private static Color Glow(string panel)
    {
        var block = new MaterialPropertyBlock();
        Play.Named(panel).GetComponent<MeshRenderer>().GetPropertyBlock(block);
        return block.GetColor("_GlowColor");
    }

    [Fact]
    public void Play_loads_the_level_and_gameplay_locks_the_cursor()
    {
        // The cursor is unlocked first, so the locked assertion can only pass if clicking Play
        // locked it.
        Cursor.lockState = CursorLockMode.None;
        Program.Start();
        Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
        Play.Do("click Play", "wait 0.05");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void Moving_runs_walks_sprints_crouches_and_aims_relative_to_the_camera()
    {
        Play.Level();
        // Applies the setup, then returns how far the player moved in one second of game time,
        // which is its speed in units per second. Inputs stay held between calls, so each call
        // changes the previous state rather than starting fresh.
        Vector3 Moved(params string[] setup)
        {
            Play.Do(setup);
            var start = Play.Player.transform.position;
            Play.Do("wait 1");
            return Play.Player.transform.position - start;
        }

        Assert.Equal(5, Moved("move 0 1").z, 0.05);
        // The forward stick from the line above is still held, so holding Run halves the speed
        // from 5 to 2.5.
        Assert.Equal(2.5, Moved("hold Run").z, 0.05);
        // Sprinting at half stick still gives 7, more than a full-stick walk.
        Assert.Equal(7, Moved("release Run", "hold Sprint", "move 0 0.5").z, 0.05);
        Assert.Equal(2, Moved("release Sprint", "move 0 1", "press Crouch").z, 0.05);
        // Crouch is a toggle: the first press brings the speed to 2, and a second press restores
        // the walk speed of 5.
        Assert.Equal(5, Moved("press Crouch").z, 0.05);
        Assert.Equal(2.5, Moved("hold Aim").z, 0.05);
        // The forward stick is still held, and the movement now lands on +x, so after this 0.3 s
        // turn forward follows the camera's yaw.
        Assert.Equal(5, Moved("release Aim", "look 1 0", "wait 0.3", "look 0 0").x, 0.05);
        Assert.Equal(0, Play.Player.transform.position.y);
        Assert.True(Play.Find<CharacterController>().isGrounded);
    }

    [Fact]
    public void Camera_turns_by_stick_and_mouse_holds_its_pitch_and_shortens_its_arm()
    {
        Play.Level();
        var arm = Play.Find<CameraArm>();
        var camera = Play.Find<Camera>();
        Play.Do("look 1 0", "wait 0.3", "mouse 1 0", "look 0 0", "wait 0.1", "mouse 0 0");
        // The stick turn and the one-frame mouse delta together must add up to 102 degrees of yaw.
        Assert.Equal(102, arm.Yaw, 0.5);
        Play.Do("look 0 -1", "wait 1");
        // One full second of stick down clamps the pitch at 70 degrees.
        Assert.Equal(70, arm.transform.eulerAngles.x, 0.5);
        Play.Do("look 0 1", "wait 1", "look 0 0");
        // Stick up clamps at -30 degrees, which eulerAngles reports as 330 because it wraps angles
        // into 0 to 360.
        Assert.Equal(330, arm.transform.eulerAngles.x, 0.5);

        // The arm length is measured as the camera's negated local z.
        float standing = -camera.transform.localPosition.z;
        Play.Do("press Crouch", "wait 0.5");
        Assert.Equal(standing / 2, -camera.transform.localPosition.z, 0.01);
        Play.Do("hold Aim", "wait 0.03");
        // 0.03 s into aiming, the field of view lies between its start and 50, so it eases toward
        // 50 rather than snapping there.
        Assert.InRange(camera.fieldOfView, 51, 59);
        Play.Do("wait 0.5");
        // Crouching halves the arm and aiming halves it again: 1/2 times 1/2 gives a quarter of
        // the standing length.
        Assert.Equal(standing / 4, -camera.transform.localPosition.z, 0.01);
        Assert.Equal(50, camera.fieldOfView, 0.01);
        Play.Do("release Aim");
    }

    [Fact]
    public void Interaction_shows_only_the_label_of_what_is_in_range_and_in_view()
    {
        Play.Level();
        Assert.Null(Play.Find<InteractionText>());
        // Standing at (0, 3) puts the first trash piece in range and in view.
        Play.At(0, 3);
        var label = Assert.Single(Object.FindObjectsByType<InteractionText>(FindObjectsSortMode.None));
        Assert.Equal("Pick up trash", label.Text);
        Assert.Equal(ColorManager.Instance.ValidItem, label.LabelColor);
        // Turning away hides the label even though the trash is still in range.
        Play.Do("look 1 0", "wait 0.3", "look 0 0");
        Assert.Null(Play.Find<InteractionText>());
        Play.At(5, 0);
        Assert.Equal("Burn trash", Play.Find<InteractionText>().Text);
        // Nothing is carried yet, so the burn label shows the invalid colour.
        Assert.Equal(ColorManager.Instance.InvalidItem, Play.Find<InteractionText>().LabelColor);
    }

    [Fact]
    public void Trash_is_carried_up_to_three_and_its_panel_stops_glowing()
    {
        Play.Level();
        Assert.Equal(ColorManager.Instance.CollectionColor, Glow("Panel1"));
        // Each tuple is a trash position and the notification expected after picking it up,
        // counting down what remains.
        foreach (var (x, z, left) in new[] { (0f, 3f, "5 left"), (4f, 6f, "4 left"), (-4f, 6f, "3 left") })
        {
            Play.At(x, z);
            Play.Do("press Interact", "wait 0.02");
            Assert.Equal(left, Text("Notification"));
        }
        Assert.Equal(3, Play.Player.trashCount);
        Assert.All(Play.Player.GetComponent<Backpack>().bins, bin => Assert.True(bin.activeSelf));
        Assert.Null(Play.Named("Trash1"));
        // Once Trash1 is taken, its panel goes back to the default colour.
        Assert.Equal(ColorManager.Instance.DefaultColor, Glow("Panel1"));

        Play.At(0, 10);
        // With three already carried, the fourth piece's label shows the invalid colour, and
        // pressing Interact leaves both the count and Trash4 as they are.
        Assert.Equal(ColorManager.Instance.InvalidItem, Play.Find<InteractionText>().LabelColor);
        Play.Do("press Interact", "wait 0.02");
        Assert.Equal(3, Play.Player.trashCount);
        Assert.NotNull(Play.Named("Trash4"));
        Play.Do("wait 2");
        // The notification clears by itself within two seconds.
        Assert.Null(Text("Notification"));
    }

    [Fact]
    public void Incinerator_burns_what_is_carried_opens_its_door_and_completes_once()
    {
        Play.Level();
        var incinerator = Play.Find<Incinerator>();
        // The door's Animator is a private field, read by reflection.
        var door = Play.Field<Animator>(incinerator, "animator");
        int completions = 0;
        string message = null;
        // Both the count and the Message text are captured inside the listener, because the scene
        // switches to EndScreen right after completion.
        incinerator.OnLevelComplete.AddListener(() => { completions++; message = Text("Message"); });
        // This turn faces +x, where the incinerator stands at (5, 0).
        Play.Do("look 1 0", "wait 0.3", "look 0 0");
        Play.At(5, 0);
        Assert.True(door.GetBool("Open"));
        // Setting trashCount and the bins directly skips having to walk to each piece.
        Play.Player.trashCount = 3;
        Play.Player.GetComponent<Backpack>().UpdateBins(3);
        Play.Do("press Interact", "wait 0.02");
        Assert.Equal(3, incinerator.trashBurned);
        Assert.Equal(0, Play.Player.trashCount);
        Assert.DoesNotContain(Play.Player.GetComponent<Backpack>().bins, bin => bin.activeSelf);
        Play.At(0, 0);
        Assert.False(door.GetBool("Open"));

        // A second load of three brings the total to six, which completes the level.
        Play.At(5, 0);
        Play.Player.trashCount = 3;
        Play.Do("press Interact", "wait 0.02");
        Assert.Equal(6, incinerator.trashBurned);
        Assert.Equal("Return Home", message);
        Assert.Equal("EndScreen", SceneManager.GetActiveScene().name);
        // Burning after completion must not fire OnLevelComplete again.
        incinerator.BurnTrash(1);
        Assert.Equal(1, completions);
    }

    [Fact]
    public void Light_switch_toggles_its_light()
    {
        Play.Level();
        var lamp = Play.Named("Lamp").GetComponent<Light>();
        // Turning toward -x faces the switch at (-4, 0). Each Interact press after that flips the
        // lamp.
        Play.Do("look -1 0", "wait 0.3", "look 0 0");
        Play.At(-4, 0);
        Play.Do("press Interact", "wait 0.02");
        Assert.False(lamp.enabled);
        Play.Do("press Interact", "wait 0.02");
        Assert.True(lamp.enabled);
    }

    [Fact]
    public void Lavender_clears_the_scent_and_trail_shields_a_while_then_waits_to_regrow()
    {
        Play.Level();
        var scent = Play.Find<ScentCircle>();
        var bush = Play.Find<LavenderBush>();
        // A 12 s regrowth makes the timeline checkable: the shield has ended by about 10.1 s and
        // the bush is still bare at about 10.2 s, then it has regrown by about 12.2 s after two
        // more seconds away.
        bush.resetTime = 12;
        // Two seconds of sprinting lays a trail of scent orbs.
        Play.Do("hold Sprint", "move 0 1", "wait 2", "release Sprint", "move 0 0");
        Assert.NotEmpty(Object.FindObjectsByType<ScentOrb>(FindObjectsSortMode.None));
        Play.At(0, -7.5f);
        // Touching the bush at (0, -7.5) removes every orb and drops the scent target radius to 2.
        Assert.Empty(Object.FindObjectsByType<ScentOrb>(FindObjectsSortMode.None));
        Assert.Equal(2, scent.TargetRadius, 0.01);
        Play.Do("wait 0.05");
        Assert.True(Play.Player.IsLavendered);
        Assert.True(Play.Field<ParticleSystem>(Play.Player, "lavenderParticles").emission.enabled);
        Assert.True(Play.Source("lavender_shield").isPlaying);
        // The player's shield, its particles and its sound all switch on, and the bush stops
        // emitting.
        Assert.False(bush.particleSystem.emission.enabled);

        Play.At(0, 0);
        Play.Do("wait 10");
        Assert.False(Play.Player.IsLavendered);
        Assert.False(Play.Source("lavender_shield").isPlaying);
        Play.At(0, -7.5f);
        Play.Do("wait 0.05");
        Assert.False(Play.Player.IsLavendered);
        Play.At(0, 0);
        Play.Do("wait 2");
        Play.At(0, -7.5f);
        Assert.True(Play.Player.IsLavendered);
    }

    [Fact]
    public void Scent_grows_with_movement_faster_sprinting_smaller_crouched_and_leaves_a_trail()
    {
        Play.Level();
        var scent = Play.Find<ScentCircle>();
        float Growth(params string[] setup)
        {
            Play.Do(setup);
            float before = scent.TargetRadius;
            // Measures how much the target radius grows in one second; inputs stay held between
            // calls.
            Play.Do("wait 1");
            return scent.TargetRadius - before;
        }

        float idle = Growth(), walking = Growth("move 0 1"), sprinting = Growth("hold Sprint");
        // Sprinting must grow the scent more than four times as fast as walking.
        Assert.True(idle < walking && walking * 4 < sprinting, $"{idle} {walking} {sprinting}");
        float standing = scent.TargetRadius;
        Play.Do("release Sprint", "press Crouch");
        // Crouching halves the radius at once, with no wait.
        Assert.Equal(standing / 2, scent.TargetRadius, 0.01);

        var orbs = Object.FindObjectsByType<ScentOrb>(FindObjectsSortMode.None);
        Assert.True(orbs.Length > 1);
        // Each orb's next is the following orb in the found array, and the last one's is null, so
        // the assertion expects find order to match the chain order.
        Assert.Equal(orbs.Skip(1).Append(null), orbs.Select(o => o.next));
    }

    [Fact]
    public void Scent_is_smelled_within_its_radius_on_the_same_floor_only()
    {
        Play.Level();
        var at = Play.Player.transform.position;
        // Taken together, the three probes give a horizontal radius of 2, with a vertical
        // tolerance somewhere between 0.9 and 1.1.
        Assert.True(Play.Player.CanSmellPlayer(at + new Vector3(1.9f, 0.9f, 0)));
        Assert.False(Play.Player.CanSmellPlayer(at + new Vector3(2.1f, 0, 0)));
        Assert.False(Play.Player.CanSmellPlayer(at + new Vector3(0, 1.1f, 0)));
    }
}
