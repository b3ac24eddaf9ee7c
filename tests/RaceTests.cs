/*
 * Tests a racing game's parts on a simulated engine: the constructor resets the engine and the
 * static race settings, each test builds only the objects it needs, advances time with Engine.Run,
 * and checks positions, velocities, UI text or console output. Grid builds a full start line and
 * captures the spawned cars, and Drive moves a car through checkpoints by placing it on its AI
 * target. Tests share static state such as CarsGenerator fields, PlayerPrefs, MSound.volume and
 * the console writer, so they are run one after another.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene and builds its part of a level as the game's start does.
public class RaceTests {
    /// <summary>
    /// Checkpoints from Race.Ring; tests index them directly to compare with AI targets and reset
    /// positions.
    /// </summary>
    Otmetka[] ring;
    /// <summary>
    /// Cars in the order of LastOtmetka.list_cars; the player is element 0 and the rest are AI.
    /// </summary>
    LastOtmetka[] cars;
    GameMenu menu;

    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one; static fields such
    /// as CarsGenerator.laps keep their values between tests and must be reset here.
    /// </summary>
    public RaceTests() {
        Engine.Clear();
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        CarsGenerator.laps = 1;
    }

    /// <summary>
    /// Sets the car count before the generator exists, places it at x 1000 so grid positions can be
    /// checked against that origin, and runs one 0.02 s step so the generator spawns its cars
    /// before they are read.
    /// </summary>
    LastOtmetka[] Grid(int count) {
        CarsGenerator.count = count;
        ring = Race.Ring();
        new GameObject("Camera").AddComponent<CameraFollowCar>();
        menu = new GameObject("Menu").AddComponent<GameMenu>();
        menu.win_panel = new GameObject("Win");
        menu.lose_panel = new GameObject("Lose");
        CarsGenerator generator = new GameObject("Grid").AddComponent<CarsGenerator>();
        generator.transform.position = new Vector3(1000, 0, 0);
        generator.cars_prefs = new[] { Race.Car() };
        Engine.Run(0.02f);
        return cars = LastOtmetka.list_cars.ToArray();
    }

    // Drives the car through the next checkpoints that the game hands it.
    void Drive(LastOtmetka car, int checkpoints) {
        for (int i = 0; i < checkpoints; i++) {
            // Placing the car on its current target and stepping once makes the game register that
            // checkpoint and hand out the next target, which the following iteration then uses.
            car.transform.position = car.GetComponent<CarAIControl>().target.position;
            Engine.Run(0.02f);
        }
    }

    static string Text(Component c) { return c.GetComponent<Text>().text; }

    [Fact]
    public void Settings_screen_clamps_laps_and_cars_and_hands_them_on() {
        PlayerPrefs.SetInt("laps_count", 0);
        PlayerPrefs.SetInt("players_count", 0);
        SetLapsCount laps = Race.Add<SetLapsCount>("Laps");
        SetPlayersCount players = Race.Add<SetPlayersCount>("Players");
        Engine.Run(0.02f);
        Assert.Equal(("1", "20"), (Text(laps), Text(players)));
        laps.Dvn();
        laps.Up();
        players.Dvn();
        Assert.Equal(("2", 2, "19", 19), (Text(laps), CarsGenerator.laps, Text(players), CarsGenerator.count));
        // At 20 laps and 40 cars Up changes nothing, and at 2 cars Dvn changes nothing, so these
        // asserts fix the upper bounds and the lower car bound.
        PlayerPrefs.SetInt("laps_count", 20);
        PlayerPrefs.SetInt("players_count", 40);
        laps.Up();
        players.Up();
        Assert.Equal((20, 40), (CarsGenerator.laps, CarsGenerator.count));
        PlayerPrefs.SetInt("players_count", 2);
        players.Dvn();
        Assert.Equal(2, CarsGenerator.count);
    }

    /// <summary>
    /// The eighth car's offset from the generator depends on the car count: with 20 cars it stands
    /// at (7, 0, 20), with 31 cars at (10.5, 0, 5).
    /// </summary>
    [Theory]
    [InlineData(20, 7, 20)]
    [InlineData(31, 10.5f, 5)]
    public void Grid_stands_count_cars_in_rows(int count, float right, float forward) {
        Grid(count);
        Assert.Equal(count, cars.Length);
        Assert.Equal(new Vector3(1000 + right, 0, forward), cars[7].transform.position);
    }

    [Fact]
    public void Cars_are_held_until_the_countdown_unlocks_the_player_and_the_AI() {
        Grid(3);
        // Full throttle is held from the start, so any motion before the unlock would show in the
        // zero-velocity check after 2.9 s.
        Input.SetAxis("Vertical", 1);
        Assert.Equal(new[] { false, true, true }, cars.Select(c => c.Is_ai));
        Assert.Same(cars[0].GetComponent<Rigidbody>(), CameraFollowCar.Inst.target);
        Engine.Run(2.9f);
        Assert.All(cars, c => Assert.Equal(0, c.GetComponent<Rigidbody>().velocity.magnitude));
        // By 3.1 s the countdown has ended: the player is on user input, the AI on its own
        // controller, and every car moves.
        Engine.Run(0.2f);
        Assert.True(cars[0].GetComponent<CarUserControl>().enabled && !cars[0].GetComponent<CarAIControl>().enabled);
        Assert.True(cars[1].GetComponent<CarAIControl>().enabled && !cars[1].GetComponent<CarUserControl>().enabled);
        Assert.All(cars, c => Assert.True(c.GetComponent<Rigidbody>().velocity.magnitude > 0));
    }

    [Fact]
    public void Checkpoints_count_laps_and_hand_the_AI_the_next_way() {
        // Grid(2)[1] is the only AI car; one checkpoint gives Summari 1 on lap 1 and the target
        // ring[1].
        LastOtmetka ai = Grid(2)[1];
        Drive(ai, 1);
        Assert.Equal((1, 1), (ai.Summari, ai.Cur_lap));
        Assert.Same(ring[1].transform, ai.GetComponent<CarAIControl>().target);
        // Eight seconds let the AI reach ring[1] by itself, raising Summari to 2.
        Engine.Run(8);
        Assert.Equal(2, ai.Summari);
        Drive(ai, 1);
        Assert.Contains(ai.GetComponent<CarAIControl>().target, new[] { ring[3].transform, ring[4].transform });
        // The branch that the game did not pick counts too.
        ai.transform.position = (ai.GetComponent<CarAIControl>().target == ring[3].transform ? ring[4] : ring[3]).transform.position;
        // Trace to 14: one driven, one reached alone, one driven, the other branch, then ten
        // driven checkpoints, with the lap counter now at 2.
        Engine.Run(0.02f);
        Drive(ai, 10);
        Assert.Equal((14, 2), (ai.Summari, ai.Cur_lap));
    }

    [Fact]
    public void A_wrong_checkpoint_sends_the_car_back_to_its_last_one() {
        LastOtmetka ai = Grid(2)[1];
        // Waits past the countdown, then passes ring[0] and ring[1], so Summari is 2 and ring[1]
        // is the last checkpoint reached.
        Engine.Run(3.1f);
        Drive(ai, 2);
        // Jumping to ring[5] skips checkpoints; the counter stays at 2 and the car is put back
        // within 7 units of ring[1].
        ai.transform.position = ring[5].transform.position;
        Engine.Run(0.02f);
        Assert.Equal(2, ai.Summari);
        Assert.True(Vector3.Distance(ai.transform.position, ring[1].transform.position) < 7);
    }

    [Fact]
    public void After_the_last_lap_the_car_is_held_and_the_player_first_sees_the_win_panel() {
        LastOtmetka player = Grid(2)[0];
        // With the one lap set in the constructor, thirteen checkpoints end the race and take
        // control from the player at once; a second later the car is stopped.
        Engine.Run(3.1f);
        Drive(player, 13);
        Assert.False(player.GetComponent<CarUserControl>().enabled);
        Engine.Run(1);
        Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>().velocity);
        Assert.True(menu.win_panel.activeSelf && !menu.lose_panel.activeSelf);
    }

    [Fact]
    public void A_player_who_finishes_behind_sees_the_lose_panel() {
        Grid(2);
        // Before anyone finishes neither panel is shown; Drive places cars directly, so the race
        // order here comes only from which car finishes first.
        Engine.Run(0.1f);
        Assert.False(menu.win_panel.activeSelf || menu.lose_panel.activeSelf);
        Drive(cars[1], 13);
        Drive(cars[0], 13);
        Assert.True(menu.lose_panel.activeSelf && !menu.win_panel.activeSelf);
    }

    /// <summary>
    /// Moves the player far from the track and lets it accelerate for 6 s under the throttle the
    /// caller set, returning speed in km/h (m/s times 3.6).
    /// </summary>
    float TopSpeed(LastOtmetka player) {
        player.transform.position = new Vector3(0, 0, 1000);
        Engine.Run(6);
        return player.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
    }

    [Fact]
    public void Place_ranks_AI_cars_at_or_past_the_player_above_it_and_sets_its_top_speed() {
        Grid(3);
        Component place = Race.Add<ShowCurPlace>("Place");
        Input.SetAxis("Vertical", 1);
        Engine.Run(3.1f);
        // In first place, after one checkpoint, the player's top speed comes out at 100 km/h.
        Drive(cars[0], 1);
        Assert.Equal(100, TopSpeed(cars[0]), 0);
        // The AI reaches two checkpoints and the player then ties at two, so the AI ranks above,
        // the player is second of three, and its top speed rises to 140 km/h.
        Drive(cars[1], 2);
        Drive(cars[0], 1);
        Assert.Equal(2, ShowCurPlace.MyPlace());
        Assert.Equal(140, TopSpeed(cars[0]), 0);
        Assert.Equal("2/3", Text(place));
    }

    [Fact]
    public void A_slow_car_goes_back_beside_its_last_checkpoint_and_a_held_car_stays() {
        Grid(2);
        Engine.Run(3.1f);
        Drive(cars[0], 1);
        // Car 1 is held by LockControll, so it must stay where it is put even though it is not
        // moving.
        cars[1].LockControll();
        cars[0].transform.position = cars[1].transform.position = new Vector3(0, 0, 500);
        // After 3.2 s nearly still, the player is set within 6 units of ring[0], its last
        // checkpoint, facing along ring[0]'s forward direction and with zero velocity.
        Engine.Run(3.2f);
        Assert.True(Vector3.Distance(cars[0].transform.position, ring[0].transform.position) <= 6);
        Assert.Equal(ring[0].transform.forward.x, cars[0].transform.forward.x, 3);
        Assert.Equal(0, cars[0].GetComponent<Rigidbody>().velocity.magnitude);
        Assert.Equal(new Vector3(0, 0, 500), cars[1].transform.position);
    }

    [Fact]
    public void HUD_shows_lap_in_range_speed_in_kmh_and_one_frame_counter() {
        // Set before Grid because Grid only sets the car count and the lap display reads this
        // value.
        CarsGenerator.laps = 2;
        Grid(2);
        Component lap = Race.Add<ShowCurLap>("Lap"), speed = Race.Add<ShowCurSpeed>("Speed");
        // 25 m/s is 25 times 3.6 = 90 km/h, which the speed text shows.
        cars[0].GetComponent<Rigidbody>().velocity = new Vector3(25, 0, 0);
        Engine.Run(0.02f);
        Assert.Equal(("1/2", "90 km/h"), (Text(lap), Text(speed)));
        // 25 checkpoints put the player on its second lap, shown as 2/2.
        Drive(cars[0], 25);
        Assert.Equal("2/2", Text(lap));

        GameObject fps = new GameObject("Fps");
        fps.AddComponent<GUIText>();
        fps.AddComponent<Fps>();
        // One second of 0.02 s steps is about 50 frames, so the counter reads 49 or 50.
        Engine.Run(1);
        Application.LoadLevel("Race");
        // After the level load a second Fps is added, yet the first one stays the only Fps found.
        new GameObject("Fps").AddComponent<Fps>();
        Engine.Run(0.02f);
        Assert.Same(fps.GetComponent<Fps>(), Object.FindObjectsOfType<Fps>().Single());
        Assert.Matches("^FPS=(49|50)$", fps.GetComponent<GUIText>().text);
    }

    [Fact]
    public void Camera_settles_behind_the_moving_car_looking_ahead() {
        GameObject car = new GameObject("Car");
        Rigidbody body = car.AddComponent<Rigidbody>();
        body.velocity = new Vector3(10, 0, 0);
        CameraFollowCar camera = new GameObject("Camera").AddComponent<CameraFollowCar>();
        camera.target = body;
        // The car moves along +x at 10 m/s; after 10 s the camera sits about 8 units behind and 3
        // above it and looks mostly along +x.
        Engine.Run(10);
        Vector3 offset = camera.transform.position - car.transform.position;
        Assert.Equal((-8, 3, 0), (System.Math.Round(offset.x), offset.y, System.Math.Round(offset.z)));
        Assert.True(camera.transform.forward.x > 0.9f);
    }

    [Fact]
    public void A_hit_leaves_a_spark_at_the_contact_for_a_second() {
        GameObject sparks = Engine.Prefab("Sparks");
        sparks.AddComponent<Renderer>();
        GameObject car = new GameObject("Car");
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.AddComponent<CarHit>().sparks = sparks.transform;
        GameObject wall = new GameObject("Wall");
        wall.AddComponent<Collider>();
        // With the car at the origin and the wall at x 0.8 the two collide on the first step, and
        // the spark is expected at x 0.5.
        wall.transform.position = new Vector3(0.8f, 0, 0);
        Engine.Run(0.02f);
        Assert.Equal(0.5f, Object.FindObjectOfType<Renderer>().transform.position.x);
        Assert.Single(Object.FindObjectsOfType<Renderer>());
        // After 1.02 s more the spark renderer is gone again.
        Engine.Run(1.02f);
        Assert.Empty(Object.FindObjectsOfType<Renderer>());
    }

    [Fact]
    public void A_knocked_over_hydrant_leaves_one_fountain_that_pushes_a_body_up() {
        GameObject fountain = Engine.Prefab("Fountain");
        fountain.AddComponent<FontanForce>();
        GameObject hydrant = new GameObject("Hydrant");
        hydrant.AddComponent<Collider>();
        // A 1000 kg car at 20 m/s starting 3 units away hits the hydrant; after a second there is
        // one fountain and the Gidrant component has been removed.
        hydrant.AddComponent<FixedJoint>().breakForce = 50000;
        hydrant.AddComponent<Gidrant>().fontan = fountain.transform;
        GameObject car = new GameObject("Car");
        car.AddComponent<Collider>();
        car.transform.position = new Vector3(-3, 0, 0);
        Rigidbody body = car.AddComponent<Rigidbody>();
        body.mass = 1000;
        body.velocity = new Vector3(20, 0, 0);
        Engine.Run(1);
        Assert.Single(Object.FindObjectsOfType<FontanForce>());
        Assert.Null(hydrant.GetComponent<Gidrant>());

        GameObject ball = new GameObject("Ball");
        ball.AddComponent<Collider>();
        // A body placed just above the fountain gets an upward velocity within one step.
        ball.transform.position = new Vector3(0, 1.2f, 0);
        body = ball.AddComponent<Rigidbody>();
        Engine.Run(0.02f);
        Assert.True(body.velocity.y > 0);
    }

    [Fact]
    public void Arrows_scroll_and_wrap_and_MoveYhisMaterial_leaves_other_arrows_alone() {
        Material shared = new Material();
        GameObject arrow = new GameObject("Arrow"), other = new GameObject("Other");
        // Both renderers start with the same material, so the unchanged offset on the other one
        // shows that MoveYhisMaterial moved only its own arrow's material.
        arrow.AddComponent<Renderer>().sharedMaterial = other.AddComponent<Renderer>().sharedMaterial = shared;
        arrow.AddComponent<MoveYhisMaterial>();
        MaterialMove move = new GameObject("Arrows").AddComponent<MaterialMove>();
        move.arrow = new Material();
        // Offsets move 0.5 in 0.5 s; after 1.1 s in total the value wraps back into the 0 to 0.1
        // range.
        Engine.Run(0.5f);
        Assert.Equal(0.5f, move.arrow.mainTextureOffset.y, 3);
        Assert.Equal(0.5f, arrow.GetComponent<Renderer>().material.mainTextureOffset.y, 3);
        Assert.Equal(0, other.GetComponent<Renderer>().material.mainTextureOffset.y);
        Engine.Run(0.6f);
        Assert.InRange(move.arrow.mainTextureOffset.y, 0, 0.1f);
    }

    [Fact]
    public void Traffic_heads_for_its_checkpoint_and_moves_on_when_near() {
        ring = Race.Ring();
        GameObject traffic = new GameObject("Traffic");
        // Starting 30 units before ring[0] along x, the car moves at 20 on the x axis after one
        // step and, within 2 s, gets close enough to take ring[1] as its target.
        traffic.transform.position = ring[0].transform.position - new Vector3(30, 0, 0);
        traffic.AddComponent<Rigidbody>();
        LodCarMove lod = traffic.AddComponent<LodCarMove>();
        lod.cur_target = ring[0];
        Engine.Run(0.02f);
        Assert.Equal(20, traffic.GetComponent<Rigidbody>().velocity.x, 3);
        Engine.Run(2);
        Assert.Same(ring[1], lod.cur_target);
        Assert.InRange(lod.speed, 18, 21);
    }

    [Fact]
    public void A_3D_sound_keeps_its_volume_times_the_game_sound_level() {
        MSound.volume = 0.5f;
        GameObject sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>().volume = 0.8f;
        sound.AddComponent<Set3dSoundVolume>();
        // The source volume becomes 0.8 times 0.5 = 0.4 at start and keeps that value after the
        // game level changes to 1.
        Engine.Run(0.02f);
        MSound.volume = 1;
        Assert.Equal(0.4f, sound.GetComponent<AudioSource>().volume, 5);
    }

    [Fact]
    public void Ads_load_once_online_and_show_on_pause_level_and_timer() {
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        // Counts shown interstitials by their log line in the captured console output.
        int Shown() { return Regex.Matches(log.ToString(), "HandleInterstitialOpened").Count; }
        Application.internetReachability = NetworkReachability.NotReachable;
        GameObject app = new GameObject("App");
        AdsManager ads = app.AddComponent<AdsManager>();
        MApplication application = app.AddComponent<MApplication>();
        // While offline nothing is requested or logged.
        Engine.Run(0.5f);
        Assert.Equal("", log.ToString());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Run(0.04f);
        Assert.Single(Regex.Matches(log.ToString(), "HandleAdLoaded"));
        Assert.Contains("HandleInterstitialLoaded", log.ToString());

        // The interstitial asked for after this one is shown fails offline and is asked for again online.
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.Pause(true);
        Assert.True(application.pause);
        Engine.Run(0.1f);
        Engine.Pause(false);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Run(0.04f);
        Assert.False(application.pause);
        Engine.Pause(true);
        Engine.Run(0.04f);
        Engine.Pause(false);
        Application.LoadLevel("Settings");
        Application.LoadLevel("Race");
        // Three shows so far: the first pause, the second pause and the level load.
        Assert.Equal(3, Shown());

        ads.showInterstitialOnTimer = true;
        ads.interstitialTime = 1;
        Engine.Run(1.1f);
        Assert.Equal(4, Shown());
        // Five loads: the first one plus one after each of the four shows, the one that failed
        // offline being loaded again once online.
        Assert.Equal(5, Regex.Matches(log.ToString(), "HandleInterstitialLoaded").Count);
        ads.exitAds = true;
        // With exitAds set, the next timed show ends in the engine quitting.
        Engine.Run(1.1f);
        Assert.True(Engine.quit);
    }
}
