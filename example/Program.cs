using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does Unity's part for the game's scripts. It makes in code the objects that the scene would hold,
/// then plays a frame of 0.1 s for each line typed, standing in for the animation clips and hit boxes.
/// </summary>
public static class Program {
    private const float FrameTime = 0.1f;
    private const int ClipFrames = 5;       // An animation clip lasts 0.5 s
    private const float HitReach = 5.0f;    // How far an attack or shove reaches

    private class Clip {
        public HomeezStates state;
        public int frames;
    }

    /// <summary>
    /// Build the scene: four players (player 1 in the game), the managers, an enemy prefab and its spawner.
    /// </summary>
    public static (Homeez[] players, Spawner spawner) BuildScene() {
        Homeez[] players = new Homeez[4];
        for (int n = 1; n <= 4; n++) {
            GameObject player = new GameObject("Player" + n);
            // Players stand 2 apart on x: 0, 2, 4 and 6.
            player.transform.position = new Vector3(2.0f * (n - 1), 0.0f, 0.0f);
            player.AddComponent<Rigidbody>();
            Animator animator = player.AddComponent<Animator>();
            Homeez homeez = player.AddComponent<Homeez>();
            homeez.playerNumber = n;
            homeez.config = new HomeezSettings();
            homeez.speedMultiplier = 5.0f;
            homeez.animator = animator;
            player.AddComponent<AudioSource>();
            player.AddComponent<HomeezSound>();
            player.AddComponent<HomeezNormalState>().enabled = false;
            player.AddComponent<HomeezAttackingState>().enabled = false;
            player.AddComponent<HomeezBlockingState>().enabled = false;
            player.AddComponent<HomeezShovingState>().enabled = false;
            player.AddComponent<HomeezStunnedState>().enabled = false;
            player.AddComponent<HomeezStumblingState>().enabled = false;
            player.AddComponent<HomeezDeadState>().enabled = false;

            homeez.home = new GameObject("Home" + n);
            homeez.home.transform.SetParent(player.transform);
            // Only player 1 starts joined, with its home active and its camera on.
            homeez.home.SetActive(n == 1);
            homeez.homeTform = homeez.home.transform;

            GameObject view = new GameObject("Camera" + n);
            view.transform.SetParent(player.transform);
            view.AddComponent<Camera>().enabled = n == 1;
            players[n - 1] = homeez;
        }

        GameObject managers = new GameObject("Managers");
        managers.AddComponent<PlayerManager>().allHomeez = players;
        managers.AddComponent<HomeezGameManager>();

        GameObject enemy = new GameObject("Enemy");
        enemy.SetActive(false);
        enemy.AddComponent<Rigidbody>();
        Animator enemyAnimator = enemy.AddComponent<Animator>();
        AI ai = enemy.AddComponent<AI>();
        ai.speedMultiplier = 5.0f;
        ai.animator = enemyAnimator;
        // An enemy's home is its own transform, where a player's is a child object.
        ai.homeTform = enemy.transform;
        enemy.AddComponent<AINormalState>();
        enemy.AddComponent<AIAdvancingState>().enabled = false;
        enemy.AddComponent<AIAttackingState>().enabled = false;
        enemy.AddComponent<AIBlockingState>().enabled = false;
        enemy.AddComponent<AIShovingState>().enabled = false;
        enemy.AddComponent<AIStumblingState>().enabled = false;
        enemy.AddComponent<AIStunnedState>().enabled = false;
        enemy.AddComponent<AIDeadState>().enabled = false;
        enemy.AddComponent<AIFleeingState>().enabled = false;

        GameObject spawnPoint = new GameObject("Spawner");
        spawnPoint.transform.position = new Vector3(0.0f, 0.0f, 8.0f);
        Spawner spawner = spawnPoint.AddComponent<Spawner>();
        spawner.enemyClass = ai;
        spawner.baddySettings = new EnemySettings();
        spawner.baddySettings.baseSuccess = 0.5f;
        spawner.settings = new SpawnerSettings();
        return (players, spawner);
    }

    /// <summary>
    /// One line a frame: the buttons held (Attack1, Start2, ...) and axes set (Horizontal1=1), split by spaces.
    /// </summary>
    public static void Main() {
        // Printed times and positions then use a dot as the decimal mark on any machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        BuildScene();
        Dictionary<Homeez, Clip> clips = new Dictionary<Homeez, Clip>();
        Dictionary<Homeez, string> shown = new Dictionary<Homeez, string>();

        string line;
        while ((line = System.Console.ReadLine()) != null) {
            // An empty line holds nothing, which releases every button and zeroes every axis.
            Input.SetFrame(line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries));
            Engine.Step(FrameTime);

            // This is looked up each frame, as enemies appear while the game runs.
            AI[] enemies = Object.FindObjectsOfType<AI>();
            List<Homeez> fighters = PlayerManager.pm.currentHomeez.Concat(enemies).ToList();
            // Every fighter animates before any is shown, so a hit taken from a fighter listed
            // later still prints this frame.
            foreach (Homeez fighter in fighters) {
                Animate(fighter, enemies, clips);
            }
            foreach (Homeez fighter in fighters) {
                Show(fighter, shown);
            }
        }
    }

    /// <summary>
    /// An attack or shove lands on its target as it starts; the end of a clip calls the script's End...State.
    /// </summary>
    private static void Animate(Homeez fighter, AI[] enemies, Dictionary<Homeez, Clip> clips) {
        Clip clip;
        // A new state starts a fresh clip. The hit is tried only on that first frame, so one
        // attack strikes once.
        if (!clips.TryGetValue(fighter, out clip) || clip.state != fighter.CurrentState) {
            clips[fighter] = new Clip { state = fighter.CurrentState };
            if (fighter.CurrentState == HomeezStates.ATTACKING || fighter.CurrentState == HomeezStates.SHOVING) {
                // An enemy strikes the player it targets and a player strikes the nearest enemy.
                // No one is hit when there is no target or it stands more than 5 away.
                Homeez target = (fighter is AI) ? ((AI)fighter).getTargetPlayer()
                    : enemies.OrderBy(e => Vector3.Distance(e.transform.position, fighter.transform.position)).FirstOrDefault();
                if (target != null && Vector3.Distance(target.transform.position, fighter.transform.position) <= HitReach) {
                    target.ReceiveAction(fighter);
                }
            }
            return;
        }

        clip.frames++;
        // This tests equal, not at least, so the end call fires once, 5 frames (0.5 s) after the
        // state was first seen, even if the state lingers.
        if (clip.frames == ClipFrames) {
            switch (clip.state) {
                case HomeezStates.ATTACKING:
                    fighter.EndAttackState();
                    break;
                case HomeezStates.SHOVING:
                    fighter.EndShoveState();
                    break;
                case HomeezStates.STUNNED:
                    fighter.EndStunnedState();
                    break;
                case HomeezStates.STUMBLING:
                    fighter.EndStumblingState();
                    break;
            }
        }
    }

    /// <summary>
    /// Print the time, name, state and position, and for a player its facing and camera, when they change.
    /// Each enemy gets a number in its name, as its clones share one.
    /// </summary>
    private static void Show(Homeez fighter, Dictionary<Homeez, string> shown) {
        // Numbers follow first sighting and are never reused: the third enemy seen is Enemy3 even
        // after others die.
        if (fighter is AI && !shown.ContainsKey(fighter)) {
            fighter.gameObject.name = "Enemy" + (shown.Keys.Count(k => k is AI) + 1);
        }
        string line = fighter.gameObject.name + " " + fighter.CurrentState + " at " + fighter.transform.position;
        if (!(fighter is AI)) {
            line += " facing " + fighter.homeTform.rotation.eulerAngles.y.ToString("F0")
                + " camera " + fighter.GetComponentInChildren<Camera>().rect;
        }

        string last;
        // Only a changed line prints, so an idle fighter stays quiet.
        if (!shown.TryGetValue(fighter, out last) || last != line) {
            shown[fighter] = line;
            System.Console.WriteLine(Time.time.ToString("F1") + " " + line);
        }
    }
}
