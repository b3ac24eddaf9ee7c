// The start: builds the levels in code, as the engine would load them, plays the player's hands and
// runs frames on the engine stand-in. Each argument is one tap: laps+, laps-, players+, players-.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

public static class Race {
    public static void Main(string[] args) {
        GameObject app = new GameObject("App");
        AdsManager ads = app.AddComponent<AdsManager>();
        ads.AdbuddizID = "publisher-key";
        ads.BannerAndroidID = "banner-id";
        ads.InterstitialAndroidID = "interstitial-id";
        ads.showInterstitialOnTimer = true;
        ads.interstitialTime = 20;
        app.AddComponent<MApplication>();
        app.AddComponent<GUIText>();
        app.AddComponent<Fps>();
        // Run stops 0.001 s short of its goal to absorb float error, so 0.1 s is five 0.02 s
        // frames; the app object's behaviours are woken by AddComponent and get Start in the first
        // frame.
        Engine.Run(0.1f);

        // Removes every object not marked by DontDestroyOnLoad; no scene file is read, so the
        // widgets and the level are built by hand after each call.
        Application.LoadLevel("Settings");
        SetLapsCount laps = Add<SetLapsCount>("Laps");
        SetPlayersCount players = Add<SetPlayersCount>("Players");
        // One frame (0.02 s less the 0.001 slack), so the two widgets get Start before the taps
        // below.
        Engine.Run(0.02f);
        foreach (string tap in args) {
            if (tap == "laps+") laps.Up();
            if (tap == "laps-") laps.Dvn();
            if (tap == "players+") players.Up();
            if (tap == "players-") players.Dvn();
        }
        Console.WriteLine("Laps: " + Shown("Laps") + ", cars: " + Shown("Players"));

        Application.LoadLevel("Race");
        Level();
        // Each step runs 1 s, which is 50 frames of 0.02 s, and the race gets at most 300 such
        // steps.
        for (int s = 1; s <= 300; s++) {
            Engine.Run(1);
            Console.WriteLine(s + " s: lap " + Shown("Lap") + ", place " + Shown("Place") + ", " + Shown("Speed") + ", " + app.GetComponent<GUIText>().text);
            if (GameMenu.Instance.win_panel.activeSelf || GameMenu.Instance.lose_panel.activeSelf) {
                Console.WriteLine("The race is over: GameMenu shows the " + (GameMenu.Instance.win_panel.activeSelf ? "win" : "lose") + " panel.");
                return;
            }
        }
        Console.WriteLine("The race did not end in 300 s.");
    }

    /// <summary>
    /// Reads the Text of the first active object with that name; if there is none, Find gives null
    /// and this throws NullReferenceException.
    /// </summary>
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// The Text is added before T, so T's Awake and OnEnable, which run inside AddComponent, can
    /// already find it.
    /// </summary>
    public static T Add<T>(string name) where T : Component, new() {
        GameObject o = new GameObject(name);
        o.AddComponent<Text>();
        return o.AddComponent<T>();
    }

    // Twelve checkpoints round a 120 m circle, Start first; after the third the way branches in two,
    // inward and outward, that meet again at the next.
    public static Otmetka[] Ring() {
        Otmetka[] ring = new Otmetka[13];
        for (int i = 0; i < 13; i++) {
            // Indexes 3 and 4 share the angle 90 degrees (3 times 30) and later indexes shift back
            // one, so index 12 sits at 330 degrees; the radius puts 3 on the inner way at 100 m
            // and 4 on the outer way at 140 m.
            double a = (i < 4 ? i : i - 1) * Math.PI / 6;
            float r = i == 3 ? 100 : i == 4 ? 140 : 120;
            GameObject o = new GameObject(i == 0 ? "Start" : "Otmetka" + i);
            o.transform.position = new Vector3((float)Math.Sin(a) * r, 0, (float)Math.Cos(a) * r);
            // This is the tangent of (sin a, cos a), so each checkpoint faces the way of rising
            // angle; Start, at (0, 0, 120), faces +x.
            o.transform.forward = new Vector3((float)Math.Cos(a), 0, -(float)Math.Sin(a));
            Collider c = o.AddComponent<Collider>();
            c.isTrigger = true;
            c.radius = 8;
            ring[i] = o.AddComponent<Otmetka>();
        }
        // Checkpoint 2 offers both 3 and 4, 3 skips to 5, 4 goes on to 5, and 12 wraps to 0 by the
        // modulo, closing the lap.
        for (int i = 0; i < 13; i++) ring[i].posible_way = i == 2 ? new[] { ring[3], ring[4] } : new[] { ring[i == 3 ? 5 : (i + 1) % 13] };
        return ring;
    }

    public static Transform Car() {
        GameObject car = Engine.Prefab("Car");
        car.AddComponent<Rigidbody>().mass = 1000;
        car.AddComponent<Collider>().radius = 1.5f;
        GameObject body = Engine.Prefab("Body");
        body.transform.parent = car.transform;
        body.AddComponent<Renderer>().sharedMaterial = new Material();
        car.AddComponent<CarController>();
        car.AddComponent<CarAIControl>();
        car.AddComponent<CarUserControl>();
        car.AddComponent<LastOtmetka>();
        car.AddComponent<CarHit>().sparks = Engine.Prefab("Sparks").transform;
        return car.transform;
    }

    public static void Level() {
        Otmetka[] ring = Ring();
        GameObject grid = new GameObject("Grid");
        // Start is at (0, 0, 120) facing +x, so the grid sits 70 m behind it on the same heading
        // and 7 m to the outside.
        grid.transform.position = new Vector3(-70, 0, 127);
        grid.transform.forward = new Vector3(1, 0, 0);
        grid.AddComponent<CarsGenerator>().cars_prefs = new[] { Car() };
        new GameObject("Camera").AddComponent<CameraFollowCar>();
        Add<ShowCurLap>("Lap");
        Add<ShowCurPlace>("Place");
        Add<ShowCurSpeed>("Speed");
        GameMenu menu = new GameObject("Menu").AddComponent<GameMenu>();
        menu.win_panel = new GameObject("Win");
        menu.lose_panel = new GameObject("Lose");

        GameObject fountain = Engine.Prefab("Fountain");
        fountain.AddComponent<FontanForce>();
        GameObject hydrant = new GameObject("Hydrant");
        hydrant.transform.position = (ring[0].transform.position + ring[1].transform.position) / 2;
        hydrant.AddComponent<Collider>().radius = 1;
        // Physics breaks the joint when the relative speed times the hitter's mass, divided by the
        // 0.02 s step, exceeds breakForce: for the 1000 kg car that is 50000 times 0.02 over 1000,
        // so any hit faster than 1 m/s.
        hydrant.AddComponent<FixedJoint>().breakForce = 50000;
        hydrant.AddComponent<Gidrant>().fontan = fountain.transform;

        Material arrow = new Material();
        GameObject arrows = new GameObject("Arrows");
        arrows.AddComponent<Renderer>().sharedMaterial = arrow;
        arrows.AddComponent<MaterialMove>().arrow = arrow;
        GameObject own_arrow = new GameObject("Arrow");
        own_arrow.AddComponent<Renderer>().sharedMaterial = arrow;
        own_arrow.AddComponent<MoveYhisMaterial>();

        GameObject traffic = new GameObject("Traffic");
        traffic.transform.position = ring[6].transform.position;
        traffic.AddComponent<Rigidbody>();
        traffic.AddComponent<LodCarMove>().cur_target = ring[7];
        GameObject sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>().volume = 0.8f;
        sound.AddComponent<Set3dSoundVolume>();
        new GameObject("Hands").AddComponent<Hands>();
    }
}

// The player's hands: full throttle, steering toward the checkpoint that the game hands the car next.
class Hands : MonoBehaviour {
    void Update() {
        Transform car = CameraFollowCar.Inst.target.transform;
        Vector3 d = car.GetComponent<CarAIControl>().target.position - car.position;
        // The offset along the car's right divided by the full distance is the sine of the
        // bearing; times 3, a 10 degree bearing gives about 0.52, and CarController's clamp
        // saturates steering from about 19.5 degrees on.
        Input.SetAxis("Horizontal", (car.right.x * d.x + car.right.z * d.z) / d.magnitude * 3);
        Input.SetAxis("Vertical", 1);
    }
}
