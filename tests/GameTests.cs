/*
 * Each fact drives a fresh Level, since xUnit builds a new GameTests for every test, through the
 * calls the console host also makes. It then reads back what the engine components recorded:
 * counter text, materials, animator floats, audio scheduling, transforms and active flags. Copied
 * positions are compared exactly with Assert.Equal, which uses Vector3's default field-by-field
 * equality. Computed directions are checked by the length of their difference instead.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// One level a test, joined as the example joins it; the scripts' singletons make these run one at a time.
public class GameTests {
    private readonly Level level = new Level();

    private static T Get<T>(Component component) => component.GetComponent<T>();

    [Fact]
    public void TouchingAStarCountsItOnce() {
        Assert.Equal("Stars collected: 0/3", level.counter.text);
        level.Touch(1);
        StarController star = level.stars[0];
        Assert.Equal("Stars collected: 1/3", level.counter.text);
        Assert.Equal(1f, Get<Animator>(star).GetFloat("Speed"));
        Assert.Same(level.activatedMaterial, Get<MeshRenderer>(star).material);
        Assert.True(Get<AudioSource>(star).isPlaying);
        // star 3 was turned over in the scene
        foreach (StarController placed in level.stars) Assert.True((placed.transform.up - placed.transform.position.normalized).magnitude < 1e-4f);
        // Touching the same star again, and a trigger from an object that is not the player, both
        // leave the count at 1.
        level.Touch(1);
        level.stars[1].gameObject.SendMessage("OnTriggerEnter", new GameObject("Rock").AddComponent<Collider>());
        Assert.Equal("Stars collected: 1/3", level.counter.text);
    }

    [Fact]
    public void TheLastStarShowsTheWinScreenAndPauses() {
        // The player starts disabled under the menu, so it is enabled first to make the pause
        // after the win observable.
        level.menu.EnableMenu(false);
        level.Touch(1);
        level.Touch(2);
        Assert.False(level.winScreen.activeSelf);
        level.Touch(3);
        Assert.True(level.winScreen.activeSelf);
        Assert.False(level.player.enabled);
    }

    [Fact]
    public void LinesFollowTheSphereAndLightUpWithTheirStars() {
        LineRenderer first = Get<LineRenderer>(level.lines[0]), second = Get<LineRenderer>(level.lines[1]);
        Assert.False(first.enabled);
        // Stars 1 and 2 are (4, 3, 0) and (0, 3, 4): cos = 9 / 25 = 0.36, about 68.9 degrees
        // apart.
        Vector3 start = level.stars[0].transform.position, end = level.stars[1].transform.position;
        Assert.Equal(start, first.GetPosition(0));
        Assert.Equal(end, first.GetPosition(first.positionCount - 1));
        // a point a degree (68.9) and both ends, evenly spaced
        Assert.Equal(71, first.positionCount);
        // Equal first and last gaps, to three decimals, show the spacing is even.
        Assert.Equal((first.GetPosition(1) - start).magnitude, (end - first.GetPosition(69)).magnitude, 3);
        float span = (end - start).magnitude;
        for (int i = 1; i < first.positionCount - 1; i++) {
            Vector3 point = first.GetPosition(i);
            // Inner points lie on the radius 5 sphere, nearer both ends than the ends are to each
            // other.
            Assert.Equal(5f, point.magnitude, 3);
            Assert.True((point - start).magnitude < span && (point - end).magnitude < span);
        }
        level.Touch(2);
        Assert.True(first.enabled && second.enabled);
        Assert.Same(level.lineMaterial, first.material);
        level.Touch(1);
        Assert.Same(level.yellowMaterial, first.material);
        Assert.Same(level.lineMaterial, second.material);
    }

    [Fact]
    public void ResetGameStartsTheLevelAgain() {
        level.menu.EnableMenu(false);
        for (int n = 1; n <= 3; n++) level.Touch(n);
        Get<Rigidbody>(level.player).velocity = Vector3.up;
        level.goal.ResetGame();
        foreach (LineController line in level.lines) {
            Assert.False(Get<LineRenderer>(line).enabled);
            Assert.Same(level.lineMaterial, Get<LineRenderer>(line).material);
        }
        foreach (StarController star in level.stars) {
            Assert.Same(level.starMaterial, Get<MeshRenderer>(star).material);
            Assert.Equal(0.5f, Get<Animator>(star).GetFloat("Speed"));
        }
        Assert.Equal("Stars collected: 0/3", level.counter.text);
        Assert.Equal(new Vector3(0, 5, 0), level.player.transform.position);
        Assert.Equal(Vector3.zero, Get<Rigidbody>(level.player).velocity);
        Assert.False(level.winScreen.activeSelf);
        Assert.True(level.player.enabled);
    }

    [Fact]
    public void PlayAndTheMenuSwitchInputAndMusic() {
        // The menu is shown at start, so input is off until play.
        Assert.False(level.player.enabled);
        level.menu.EnableMenu(false);
        Assert.True(level.player.enabled);
        Assert.False(level.menu.gameObject.activeSelf);
        Assert.False(level.music.inMenu);
        level.menu.EnableMenu(true);
        Assert.False(level.player.enabled);
        Assert.False(level.music.inMenu);
    }

    [Fact]
    public void ResetOrientationStandsThePlayerUpright() {
        Assert.Equal(0f, level.resetText.color.a);
        // the second turn starts from a player that is no longer upright on the pole
        foreach (int n in new[] { 1, 3 }) {
            level.Touch(n);
            level.menu.ResetOrientation();
            Assert.True((level.player.transform.up - level.player.transform.position.normalized).magnitude < 1e-4f);
        }
        // ResetOrientation shows the reset text at full alpha; 3 seconds, or 150 frames, later it
        // is back to 0.
        Assert.Equal(1f, level.resetText.color.a);
        level.Wait(3);
        Assert.Equal(0f, level.resetText.color.a, 3);
    }

    [Fact]
    public void ExitQuitsTheApplication() {
        bool quit = false;
        Application.quitting += () => quit = true;
        level.menu.ExitGame();
        Assert.True(quit);
    }

    [Fact]
    public void TheLevelEndSendsOnlyThePlayerBack() {
        level.Fall();
        Assert.Equal(new Vector3(0, 5, 0), level.player.transform.position);
        Assert.Equal(Vector3.zero, Get<Rigidbody>(level.player).velocity);
        Collider rock = new GameObject("Rock").AddComponent<Collider>();
        level.levelEnd.gameObject.SendMessage("OnTriggerEnter", rock);
        // A new GameObject sits at the origin, and the rock stays there, so only the player is
        // moved.
        Assert.Equal(Vector3.zero, rock.transform.position);
    }

    [Fact]
    public void MusicLoopsTheMenuTrackThenPlaysGameplayTracks() {
        // A second music player started later deactivates itself and leaves Instance with the
        // level's.
        Audioplayer second = new GameObject("Music 2").AddComponent<Audioplayer>();
        second.gameObject.SendMessage("Start");
        Assert.False(second.gameObject.activeSelf);
        Assert.Same(level.music, Audioplayer.Instance);

        AudioSource[] sources = (AudioSource[])typeof(Audioplayer).GetField("audioSources", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(level.music);
        AudioClip[] clips = level.music.clips;
        // After 55 frames the first clip waits on source 0 for dspTime 2.0.
        level.Wait(1.1f);
        Assert.Same(clips[0], sources[0].clip);
        Assert.Equal(2.0, sources[0].scheduledTime);
        level.Wait(4);
        Assert.Same(clips[0], sources[1].clip);
        // Clip 0 is queued again on the other source for 2.0 + 4 = 6.0, when the first play ends.
        Assert.Equal(2.0 + clips[0].length, sources[1].scheduledTime);
        // After play, the next track is clip 1 on source 0, and later ones come from the clips
        // after clip 0.
        level.menu.EnableMenu(false);
        level.Wait(4);
        Assert.Same(clips[1], sources[0].clip);
        level.Wait(5);
        Assert.Contains(sources[1].clip, clips[1..]);
    }
}
