/*
 * Plays the game headless through xUnit: each test instance clears the engine, nulls the static
 * PlayerManager.pm and builds a fresh scene of players and a spawner. Time then advances in fixed
 * frames, with input names set by Input.SetFrame before each Engine.Step. Step, StepUntil and
 * Enemy wrap that loop, and the facts assert player and enemy states, camera rects, spawn counts
 * and targets. The engine and PlayerManager.pm are static and shared across tests, so parallel
 * runs are turned off for the assembly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene on a cleared engine and plays it with frames and gamepad input.
/// </summary>
public class GameTests {
    /// <summary>
    /// Seconds per Step, so eight steps make one second; with spawnDelay 1, seven steps after a
    /// spawn stay inside the delay and the eighth reaches it.
    /// </summary>
    private const float Frame = 0.125f;
    private readonly Homeez[] players;
    private readonly Spawner spawner;

    public GameTests() {
        // xUnit builds a new instance for every test, so this reset runs before each one and keeps
        // an earlier test's objects and manager out of the next.
        Engine.Clear();
        PlayerManager.pm = null;
        (this.players, this.spawner) = Program.BuildScene();
    }

    /// <summary>
    /// Sets the held inputs, each a button name or an axis as Name=value, then advances one Frame;
    /// with no arguments it steps with none held.
    /// </summary>
    private static void Step(params string[] held) {
        Input.SetFrame(held);
        Engine.Step(Frame);
    }

    /// <summary>
    /// Checks done before each step, for at most 100 steps (12.5 s), then asserts it; an unmet
    /// condition fails rather than looping forever, and an already true one passes no frame.
    /// </summary>
    private static void StepUntil(System.Func<bool> done) {
        for (int i = 0; i < 100 && !done(); i++) {
            Step();
        }
        Assert.True(done());
    }

    /// <summary>
    /// Let one enemy spawn and start, rolling with the settings given.
    /// </summary>
    private AI Enemy(float baseSuccess, float passiveActionThresh) {
        // maxSpawn 1 means only one AI appears, which Single below requires; the baddy settings
        // are written before the steps that spawn it.
        this.spawner.settings.maxSpawn = 1;
        this.spawner.baddySettings.baseSuccess = baseSuccess;
        this.spawner.baddySettings.passiveActionThresh = passiveActionThresh;
        Step();
        Step();
        // Single throws when there are zero or several AI objects, failing the test.
        return Object.FindObjectsOfType<AI>().Single();
    }

    private static Rect View(Homeez player) {
        // Viewport rects are normalized with the origin at bottom left, so (0, 0, 1, 1) is the
        // whole screen.
        return player.GetComponentInChildren<Camera>().rect;
    }

    [Fact]
    public void PlayerMovesAndItsHomeFacesTheWay() {
        Homeez player = this.players[0];
        Step("Horizontal1=1");
        Assert.True(player.transform.position.x > 0f);
        // Yaw 90 faces +x, the way the player just moved.
        Assert.Equal(90f, player.homeTform.rotation.eulerAngles.y, 3);
        Step("Horizontal1=-1", "Vertical1=1");
        Assert.True(player.transform.position.z < 0f);
        // Vertical1=1 moves toward -z here; with Horizontal1=-1 the way is (-1, 0, -1), which yaw
        // 225 faces.
        Assert.Equal(225f, player.homeTform.rotation.eulerAngles.y, 3);
        Vector3 stopped = player.transform.position;
        Step();
        // With nothing held the player stays put and the home keeps its last facing.
        Assert.Equal(stopped, player.transform.position);
        Assert.Equal(225f, player.homeTform.rotation.eulerAngles.y, 3);

        // The same time moving covers the same ground at half the frame rate.
        Step("Horizontal1=1");
        Step("Horizontal1=1");
        float twoFrames = player.transform.position.x - stopped.x;
        Input.SetFrame("Horizontal1=1");
        Engine.Step(2 * Frame);
        // twoFrames is the distance of two 0.125 s steps; one 0.25 s step must add the same again,
        // making twice twoFrames in all, which holds only if movement scales with the step time.
        Assert.Equal(2 * twoFrames, player.transform.position.x - stopped.x, 3);
    }

    [Theory]
    [InlineData("Attack1,", HomeezStates.ATTACKING)]
    [InlineData("Shove1,", HomeezStates.SHOVING)]
    [InlineData("Block1,Block1", HomeezStates.BLOCKING)]
    [InlineData("Block1,Block1,Block1 Attack1,Block1", HomeezStates.ATTACKING)]
    [InlineData("Block1,Block1,Block1 Shove1,Block1", HomeezStates.SHOVING)]
    [InlineData("Block1,Block1,,", HomeezStates.NORMAL)]
    public void ButtonsDriveThePlayersState(string frames, HomeezStates expected) {
        Step();
        // Commas split frames and spaces split buttons held together: "Block1,Block1,Block1
        // Attack1,Block1" is four frames with Attack1 pressed on the third, and "Block1,Block1,,"
        // ends with two empty frames.
        foreach (string frame in frames.Split(',')) {
            Step(frame.Split(' ', System.StringSplitOptions.RemoveEmptyEntries));
        }
        Assert.Equal(expected, this.players[0].CurrentState);
        // The animator's currentState integer must equal the enum's numeric value.
        Assert.Equal((int)expected, this.players[0].animator.GetInteger("currentState"));
    }

    [Fact]
    public void FinishedActionsReturnToNormalOrBlocking() {
        Homeez player = this.players[0];
        Step();
        Step("Attack1");
        Step("Block1");
        // The attack is ended directly while Block1 is still held, so the next step lands in
        // BLOCKING rather than NORMAL.
        player.EndAttackState();
        Step("Block1");
        Assert.Equal(HomeezStates.BLOCKING, player.CurrentState);
        Step("Block1", "Shove1");
        Step();
        player.EndShoveState();
        Step();
        Assert.Equal(HomeezStates.NORMAL, player.CurrentState);

        Step("Attack1");
        Step();
        // Stun and stumble are triggered during an action and ended by hand; each must show on the
        // next step and give way to NORMAL after its end call.
        player.StunHomeez();
        Step();
        Assert.Equal(HomeezStates.STUNNED, player.CurrentState);
        player.EndStunnedState();
        Step();
        Assert.Equal(HomeezStates.NORMAL, player.CurrentState);

        Step("Shove1");
        Step();
        player.StumbleHomeez();
        Step();
        Assert.Equal(HomeezStates.STUMBLING, player.CurrentState);
        player.EndStumblingState();
        Step();
        Assert.Equal(HomeezStates.NORMAL, player.CurrentState);
    }

    [Theory]
    [InlineData("", "Attack2", HomeezStates.STUNNED, HomeezStates.ATTACKING)]
    [InlineData("Block1", "Attack2", HomeezStates.BLOCKING, HomeezStates.STUNNED)]
    [InlineData("", "Shove2", HomeezStates.STUMBLING, HomeezStates.SHOVING)]
    [InlineData("Attack1", "Shove2", HomeezStates.ATTACKING, HomeezStates.STUMBLING)]
    public void ClashStunsOrTripsTheRightOne(string receiverHeld, string actorButton, HomeezStates receiverAfter, HomeezStates actorAfter) {
        // Player two joins with Start2, then acts. An unblocked attack stuns the receiver, a
        // blocked one stuns the attacker, an unanswered shove trips the receiver, and a shove
        // against an attack trips the shover.
        Homeez receiver = this.players[0];
        Homeez actor = this.players[1];
        Step();
        Step("Start2");
        Step(receiverHeld, actorButton);
        Step(receiverHeld);
        receiver.ReceiveAction(actor);
        Step(receiverHeld);
        Assert.Equal(receiverAfter, receiver.CurrentState);
        Assert.Equal(actorAfter, actor.CurrentState);
    }

    [Fact]
    public void StartJoinsAndLeavesAndTheCamerasSplit() {
        Homeez[] p = this.players;
        Step();
        Step("Start2");
        Assert.True(p[1].home.activeSelf);
        Assert.Contains(p[1], PlayerManager.pm.currentHomeez);
        // Two players split left and right; with three, player one keeps the left half and the
        // others stack on the right; with four, each has a quarter.
        Assert.Equal(new Rect(0f, 0f, 0.5f, 1f), View(p[0]));
        Assert.Equal(new Rect(0.5f, 0f, 0.5f, 1f), View(p[1]));
        Step("Start3");
        Assert.Equal(new Rect(0f, 0f, 0.5f, 1f), View(p[0]));
        Assert.Equal(new Rect(0.5f, 0f, 0.5f, 0.5f), View(p[1]));
        Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), View(p[2]));
        Step("Start4");
        Assert.Equal(new Rect(0f, 0f, 0.5f, 0.5f), View(p[0]));
        Assert.Equal(new Rect(0.5f, 0f, 0.5f, 0.5f), View(p[1]));
        Assert.Equal(new Rect(0f, 0.5f, 0.5f, 0.5f), View(p[2]));
        Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), View(p[3]));

        // Start again removes a joined player: its home goes inactive, its camera off, and the
        // three left are laid out again, so player three takes the slot player two had.
        Step("Start2");
        Assert.False(p[1].home.activeSelf);
        Assert.False(p[1].GetComponentInChildren<Camera>().enabled);
        Assert.DoesNotContain(p[1], PlayerManager.pm.currentHomeez);
        Assert.Equal(new Rect(0.5f, 0f, 0.5f, 0.5f), View(p[2]));
        // Two leaving in one frame leaves player one alone, and its camera fills the screen.
        Step("Start3", "Start4");
        Assert.Equal(new[] { p[0] }, PlayerManager.pm.currentHomeez);
        Assert.Equal(new Rect(0f, 0f, 1f, 1f), View(p[0]));
    }

    [Fact]
    public void YButtonPlaysTheBubblesForAJoinedPlayer() {
        Step();
        // Player two has not joined, so its YButton plays nothing.
        Step("YButton1", "YButton2");
        Assert.True(this.players[0].GetComponent<AudioSource>().isPlaying);
        Assert.False(this.players[1].GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SpawnerReleasesEnemiesWithinItsLimits() {
        SpawnerSettings settings = this.spawner.settings;
        // minSpawn and maxSpawn of 2 set the first batch to exactly two.
        settings.minSpawn = 2;
        settings.maxSpawn = 2;
        settings.spawnDelay = 1f;
        Step();
        Assert.Equal(2, this.spawner.totalBaddiesSpawned);
        for (int i = 0; i < 7; i++) {
            Step();
        }
        Assert.Equal(2, this.spawner.totalBaddiesSpawned);
        Step();
        Assert.Equal(3, this.spawner.totalBaddiesSpawned);    // the population limit
        // Once the population limit is reached, 2.5 s more adds nobody.
        for (int i = 0; i < 20; i++) {
            Step();
        }
        Assert.Equal(3, this.spawner.totalBaddiesSpawned);

        for (int total = 4; total <= 6; total++) {
            // Killing a living enemy frees a place and two steps later one more has spawned;
            // Math.Min caps the expected count at settings.totalSpawnLimit.
            Object.FindObjectsOfType<AI>().First(e => e.CurrentState != HomeezStates.DEAD).SetNextState(HomeezStates.DEAD);
            Step();
            Step();
            Assert.Equal(System.Math.Min(total, settings.totalSpawnLimit), this.spawner.totalBaddiesSpawned);
        }
    }

    [Fact]
    public void SpawnerRunsOnlyWithAPlayerWithinItsRadius() {
        this.spawner.settings.maxSpawn = 1;
        this.spawner.settings.spawnDelay = 1f;
        // At z 20 no player is within the radius, so nothing spawns; at z 8 one is, and a spawn
        // comes on that step.
        this.spawner.transform.position = new Vector3(0f, 0f, 20f);
        Step();
        Assert.Equal(0, this.spawner.totalBaddiesSpawned);
        this.spawner.transform.position = new Vector3(0f, 0f, 8f);
        Step();
        Assert.Equal(1, this.spawner.totalBaddiesSpawned);

        // Off and on again within one spawn delay: only the new run spawns, at once and then a delay later.
        this.spawner.transform.position = new Vector3(0f, 0f, 20f);
        Step();
        this.spawner.transform.position = new Vector3(0f, 0f, 8f);
        Step();
        Assert.Equal(2, this.spawner.totalBaddiesSpawned);
        // Seven steps stay inside the one-second delay, so the count holds.
        for (int i = 0; i < 7; i++) {
            Step();
        }
        Assert.Equal(2, this.spawner.totalBaddiesSpawned);
        // Leaving the radius before the delay ends stops the run, and 2.5 s more adds nobody.
        this.spawner.transform.position = new Vector3(0f, 0f, 20f);
        for (int i = 0; i < 20; i++) {
            Step();
        }
        Assert.Equal(2, this.spawner.totalBaddiesSpawned);
    }

    [Fact]
    public void EnemyAdvancesOnTheNearestJoinedPlayerThenActs() {
        Homeez first = this.players[0];
        Homeez second = this.players[1];
        // Player two sits nearer at z 6 but has not joined yet, so the enemy must pick player one.
        second.transform.position = new Vector3(0f, 0f, 6f);
        AI enemy = this.Enemy(2f, 0f);
        StepUntil(() => enemy.CurrentState != HomeezStates.NORMAL);
        Assert.Equal(HomeezStates.ADVANCING, enemy.CurrentState);
        Assert.Same(first, enemy.getTargetPlayer());
        // Yaw 180 faces -z, toward player one at the origin side.
        Assert.Equal(180f, enemy.transform.rotation.eulerAngles.y, 3);

        StepUntil(() => enemy.CurrentState != HomeezStates.ADVANCING);
        Assert.Equal(HomeezStates.ATTACKING, enemy.CurrentState);
        Assert.True(enemy.GetComponent<AIAttackingState>().enabled);
        Assert.False(enemy.GetComponent<AIAdvancingState>().enabled);
        // The advance ends between 4 and 5 units from the target, with the attacking component on
        // and the advancing one off.
        Assert.InRange(Vector3.Distance(enemy.transform.position, first.transform.position), 4f, 5f);

        // Once joined, player two is nearest and becomes the target; moved to z -10 it is farther
        // than player one again.
        Step("Start2");
        enemy.targetNearestPlayer();
        Assert.Same(second, enemy.getTargetPlayer());
        second.transform.position = new Vector3(0f, 0f, -10f);
        enemy.targetNearestPlayer();
        Assert.Same(first, enemy.getTargetPlayer());
    }

    [Theory]
    [InlineData(HomeezStates.NORMAL, 0f, HomeezStates.ATTACKING)]
    [InlineData(HomeezStates.NORMAL, 2f, HomeezStates.SHOVING)]
    [InlineData(HomeezStates.ATTACKING, 0f, HomeezStates.BLOCKING)]
    [InlineData(HomeezStates.ATTACKING, 2f, HomeezStates.FLEEING)]
    [InlineData(HomeezStates.BLOCKING, 0f, HomeezStates.SHOVING)]
    [InlineData(HomeezStates.SHOVING, 0f, HomeezStates.ATTACKING)]
    [InlineData(HomeezStates.SHOVING, 2f, HomeezStates.FLEEING)]
    [InlineData(HomeezStates.STUMBLING, 0f, HomeezStates.ATTACKING)]
    [InlineData(HomeezStates.STUNNED, 0f, HomeezStates.ATTACKING)]
    [InlineData(HomeezStates.DEAD, 0f, HomeezStates.NORMAL)]
    public void EnemyCountersItsTargetsState(HomeezStates target, float passiveActionThresh, HomeezStates expected) {
        // The target's state is forced after targeting, so assessTarget answers that state alone;
        // passiveActionThresh switches some answers, so a NORMAL target draws ATTACKING at 0 and
        // SHOVING at 2, and a DEAD one draws NORMAL.
        AI enemy = this.Enemy(2f, passiveActionThresh);
        enemy.targetNearestPlayer();
        this.players[0].CurrentState = target;
        Assert.Equal(expected, enemy.assessTarget());
    }

    [Fact]
    public void EnemyFailingARollActsAtRandomAndGetsABonus() {
        this.spawner.baddySettings.failBonus = 1.5f;
        AI enemy = this.Enemy(0f, 0f);
        enemy.targetNearestPlayer();
        // With baseSuccess 0 and failBonus 1.5, each pair of calls is expected to fail and then
        // succeed, the second always answering ATTACKING.
        HomeezStates[] failed = new HomeezStates[10];
        for (int i = 0; i < failed.Length; i++) {
            failed[i] = enemy.assessTarget();
            Assert.Equal(HomeezStates.ATTACKING, enemy.assessTarget());
        }
        // A success takes the bonus away, so the failures after the first are random again.
        Assert.Contains(failed.Skip(1), state => state != HomeezStates.ATTACKING);
    }

    [Fact]
    public void EnemyBlockEndsByItselfUnlessShoved() {
        AI enemy = this.Enemy(2f, 0f);
        // Player one attacks and the enemy blocks; the block must end in NORMAL on its own after
        // 0.5 to 2.5 s, plus two frames of slack for step size.
        Step("Attack1");
        Step();
        StepUntil(() => enemy.CurrentState == HomeezStates.BLOCKING);
        float blocked = Time.time;
        StepUntil(() => enemy.CurrentState != HomeezStates.BLOCKING);
        Assert.Equal(HomeezStates.NORMAL, enemy.CurrentState);
        Assert.InRange(Time.time - blocked, 0.5f, 2.5f + 2 * Frame);

        // A shove cuts the next block short, and its timer no longer ends the stumble.
        StepUntil(() => enemy.CurrentState == HomeezStates.BLOCKING);
        // Forcing SHOVING and calling ReceiveAction shoves the blocking enemy; 24 steps are 3 s,
        // past the block's upper bound, and it must still be stumbling.
        this.players[0].CurrentState = HomeezStates.SHOVING;
        enemy.ReceiveAction(this.players[0]);
        for (int i = 0; i < 24; i++) {
            Step();
        }
        Assert.Equal(HomeezStates.STUMBLING, enemy.CurrentState);
    }

    [Theory]
    [InlineData(0f, HomeezStates.ATTACKING)]
    [InlineData(2f, HomeezStates.SHOVING)]
    public void EnemyFinishedActionReturnsToNormal(float passiveActionThresh, HomeezStates action) {
        AI enemy = this.Enemy(2f, passiveActionThresh);
        StepUntil(() => enemy.CurrentState == action);
        // Ending the action by hand returns the enemy to NORMAL on the next step.
        if (action == HomeezStates.ATTACKING) {
            enemy.EndAttackState();
        }
        else {
            enemy.EndShoveState();
        }
        Step();
        Assert.Equal(HomeezStates.NORMAL, enemy.CurrentState);
    }

    [Fact]
    public void EnemyHitWhileAdvancingStaysStunned() {
        AI enemy = this.Enemy(2f, 0f);
        StepUntil(() => enemy.CurrentState == HomeezStates.ADVANCING);
        // Player one attacks during the advance and ReceiveAction stuns the enemy; four steps
        // later it is still stunned with advancing off, so the advance does not resume.
        Step("Attack1");
        Step();
        enemy.ReceiveAction(this.players[0]);
        for (int i = 0; i < 4; i++) {
            Step();
        }
        Assert.Equal(HomeezStates.STUNNED, enemy.CurrentState);
        Assert.False(enemy.GetComponent<AIAdvancingState>().enabled);
    }
}
