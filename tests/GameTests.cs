using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene on a cleared engine and plays it with frames and gamepad input.
/// </summary>
public class GameTests {
    private const float Frame = 0.125f;
    private readonly Homeez[] players;
    private readonly Spawner spawner;

    public GameTests() {
        Engine.Clear();
        PlayerManager.pm = null;
        (this.players, this.spawner) = Program.BuildScene();
    }

    private static void Step(params string[] held) {
        Input.SetFrame(held);
        Engine.Step(Frame);
    }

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
        this.spawner.settings.maxSpawn = 1;
        this.spawner.baddySettings.baseSuccess = baseSuccess;
        this.spawner.baddySettings.passiveActionThresh = passiveActionThresh;
        Step();
        Step();
        return Object.FindObjectsOfType<AI>().Single();
    }

    [Fact]
    public void EnemyHitWhileAdvancingStaysStunned() {
        AI enemy = this.Enemy(2f, 0f);
        StepUntil(() => enemy.CurrentState == HomeezStates.ADVANCING);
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
