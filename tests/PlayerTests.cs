/*
 * Plays scripted input lines through the example's Scene and checks both characters: positions,
 * animator keys, the hit collider, health, the stored speed boost and the camera-relative stick.
 * The field initializer builds a fresh Scene for each test, and its Engine.Reset clears the static
 * engine state and PlayerPrefs. Any PlayerPrefs value a test needs must therefore be set after
 * that, as the boost test does. The first frame played runs every script's Start.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Each test plays the example's scene; the engine is static, so all stay in one class.
public class PlayerTests {
    Scene scene = new Scene();
    Vector3 Player => scene.player.transform.position;
    Vector3 Walker => scene.walker.transform.position;
    int Key => PlayerControl.ins.ani.GetInteger("key");
    int Wake => scene.walker.GetComponent<Animator>().GetInteger("Wake");

    [Fact]
    public void StickWalksAndRunsThePlayer() {
        scene.Play("2 0 0");
        // Ten frames at half stick move the player 1 unit, 0.1 a frame. Full stick then adds 2 in
        // ten frames, 0.2 a frame.
        scene.Play("10 0 0.5");
        Assert.Equal(1f, Player.z, 3);
        Assert.Equal(1, Key);
        scene.Play("10 0 1");
        Assert.Equal(3f, Player.z, 3);
        Assert.Equal(2, Key);
        scene.Play("5 0 0");
        Assert.Equal(0, Key);
        Assert.Equal(3f, Player.z, 3);
        ETCJoystick stick = PlayerControl.ins.yao.GetComponent<ETCJoystick>();
        scene.Play("1 -0.5 0.5");
        Assert.Equal(-15, stick.axisX.speed);
        Assert.Equal(15, stick.axisY.speed);
    }

    [Fact]
    public void JumpHoldsThePlayerUntilTheClipEnds() {
        scene.Play("2 0 0");
        // With the stick forward during the jump, z stays 0. The stub animator's clip reaches
        // normalizedTime 1 after 30 frames, and one frame after the 32 played, key is back to 0.
        scene.Play("32 0 0.5 JumpBtn");
        Assert.Equal(3, Key);
        Assert.Equal(0f, Player.z, 3);
        scene.Play("1 0 0");
        Assert.Equal(0, Key);
        scene.Play("5 0 0.5");
        Assert.Equal(0.5f, Player.z, 3);
    }

    [Fact]
    public void AttackPressesAfterSeventyPercentRunTheCombo() {
        scene.Play("2 0 0");
        foreach (int key in new[] { 5, 6, 7, 8, 5 }) {
            // Each press comes 25 frames into the current clip, at normalizedTime 25/30 ≈ 0.83,
            // which is past 0.7, so the keys run 5, 6, 7, 8 and wrap back to 5.
            scene.Play("25 0 0.5 Atk");
            Assert.Equal(key, Key);
        }
        Assert.Equal(0f, Player.z, 3);
        scene.Play("10 0 0");
        Assert.Equal(0, Key);
        scene.Play("5 0 0.5");
        Assert.Equal(0.5f, Player.z, 3);
    }

    [Fact]
    public void AttackEventOpensTheHitColliderForATenthOfASecond() {
        SphereCollider hit = scene.player.GetComponent<SphereCollider>();
        // A tenth of a second is three frames at 30 a second, so the collider is open after two
        // frames and shut after the third.
        scene.Play("2 0 0 Atk1");
        Assert.True(hit.enabled);
        scene.Play("1 0 0");
        Assert.False(hit.enabled);
    }

    [Fact]
    public void HealthShowsOnTheSliderAndRunsDownToDeath() {
        scene.Play("2 0 0");
        scene.Play("1 0 0 Hp=250");
        Assert.Equal(0.25f, PlayerControl.ins.hpSlider.value);
        // Key -1 is the Die state in the scene's map. After it, the forward stick no longer moves
        // the player.
        scene.Play("1 0 0 Hp=0");
        Assert.Equal(-1, Key);
        Assert.True(PlayerControl.ins.dis);
        scene.Play("5 0 0.5");
        Assert.Equal(0f, Player.z, 3);
    }

    [Fact]
    public void ReviveAfterDeathRestartsThePlayer() {
        scene.Play("2 0 0");
        scene.Play("1 0 0 Hp=0");
        scene.Play("1 0 0 Res");
        Assert.False(PlayerControl.ins.dis);
        Assert.Equal(PlayerControl.maxHp, PlayerControl.Hp);
        scene.Play("5 0 0.5");
        Assert.Equal(0.5f, Player.z, 3);
    }

    [Fact]
    public void RunSpendsAStoredBoostForThreeSeconds() {
        NavMeshAgent agent = scene.player.GetComponent<NavMeshAgent>();
        PlayerPrefs.SetInt("Buy6", 1);
        scene.Play("2 0 0");
        scene.Play("1 0 0.5 Run");
        Assert.Equal(0, PlayerPrefs.GetInt("Buy6"));
        Assert.True(gameControl.insace.jiasu.activeSelf);
        Assert.Equal(10, agent.speed);
        // 90 frames are 3 s. The speed falls back to 3.5, the NavMeshAgent's starting value.
        scene.Play("90 0 0.5");
        Assert.False(gameControl.insace.jiasu.activeSelf);
        Assert.Equal(3.5f, agent.speed);
    }

    [Fact]
    public void StickWalksTheSecondCharacter() {
        scene.Play("10 0 0.5");
        Assert.Equal(1f, Walker.z, 3);
        Assert.Equal(1, Wake);
        scene.Play("5 0 0");
        Assert.Equal(1f, Walker.z, 3);
        Assert.Equal(0, Wake);
    }

    [Fact]
    public void KuaiZouRunsTheSecondCharacterUntilKuaiZouUp() {
        scene.Play("10 0 0.5 KuaiZou");
        // KuaiZou doubles the walker's pace to 2 units in ten frames, and after KuaiZouUp it adds
        // 1 more, for 3 in all.
        Assert.Equal(2f, Walker.z, 3);
        scene.Play("10 0 0.5 KuaiZouUp");
        Assert.Equal(3f, Walker.z, 3);
    }

    [Fact]
    public void CrazyrunBoostsTheSecondCharacterForFiveSeconds() {
        scene.Play("150 0 0.5 Crazyrun");
        // 150 frames are 5 s, and 60 units is 0.4 a frame, four times the walking pace of 0.1. On
        // the next frame the flag clears and Wake drops to 1.
        Assert.Equal(60f, Walker.z, 2);
        Assert.Equal(2, Wake);
        scene.Play("1 0 0.5");
        Assert.False(gameControl.insace.Crazyrun);
        Assert.Equal(1, Wake);
        float z = Walker.z;
        scene.Play("150 0 0");
        Assert.Equal(z, Walker.z);
    }

    // Rules and error paths.

    [Fact]
    public void HpAboveMaxClampsToMax() {
        scene.Play("2 0 0");
        scene.Play("1 0 0 Hp=5000");
        Assert.Equal(PlayerControl.maxHp, PlayerControl.Hp);
    }

    [Fact]
    public void AttackPressBeforeSeventyPercentIsDropped() {
        scene.Play("20 0 0 Atk");
        // The first Atk starts key 5 and resets the clip's frames. The second arrives 20 frames
        // in, at normalizedTime 20/30 ≈ 0.67, under 0.7, so it is dropped.
        scene.Play("1 0 0 Atk");
        Assert.Equal(5, Key);
    }

    [Fact]
    public void RunWithNoStoredBoostDoesNothing() {
        scene.Play("2 0 0.5 Run");
        // No boost is stored, since Reset emptied PlayerPrefs and GetInt gives 0 for a missing
        // key.
        Assert.False(gameControl.insace.jiasu.activeSelf);
        Assert.Equal(3.5f, scene.player.GetComponent<NavMeshAgent>().speed);
    }

    [Fact]
    public void StickTurnsWithTheCameraPivot() {
        // With the camera pivot turned 90 degrees, the forward stick moves the player along +x.
        // The ranges leave room for rounding.
        PlayerControl.ins.obj.rotation.yaw = 90;
        scene.Play("11 0 0.5");
        Assert.InRange(Player.x, 0.8f, 1f);
        Assert.InRange(Player.z, -0.2f, 0.2f);
    }
}
