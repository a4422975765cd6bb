/*
 * Runs real levels through StartLevel, UnityHost stepping and Program.RunCommand, and reads the
 * ship's energy from TestSupport.Player after each contact. Touch brings one named level piece
 * onto the ship for a 0.05 s window and then puts it back, so each call is a single contact. The
 * grace checks rely on the gaps between Touch calls: 0.4 s waits clear the grace period, and 0.2 s
 * waits do not.
 */
using System.Linq;
using GameEvent.Types;
using HSGlobals;
using UnityEngine;
using Xunit;
using static LevelSupport;

// The ground defences and hazards through the start's own level setup: a ground cannon in play, then the rules of
// contact damage, the hit grace period and the sentry's detection.
public class DefencesTests
{
    /// <summary>
    /// Read live on every use, so each assert sees the energy after the frames just run.
    /// </summary>
    static int Energy { get { return TestSupport.Player.CurrentEnergy; } }

    /// A level piece (under the destroyer) moved onto the ship for a frame, then away.
    static void Touch(string piece)
    {
        // Transform.Find looks up the piece under the Destroyer by name; a missing piece gives a
        // null and the test fails here.
        GameObject go = GameObject.FindGameObjectWithTag("Destroyer").transform.Find(piece).gameObject;
        Vector3 at = go.transform.position;
        go.transform.position = Ship.transform.position;
        UnityHost.RunSeconds(0.05f);
        // Restoring the piece and running a further 0.05 s ends the contact, so the next Touch
        // counts as a new hit.
        go.transform.position = at;
        UnityHost.RunSeconds(0.05f);
    }

    [Fact]
    public void Level3CannonFiresAtTheShipAndBurstsIntoBonusesWhenShot()
    {
        using (TestSupport.Recorder recorder = new TestSupport.Recorder())
        {
            StartLevel(3);
            // The leftmost cannon is taken by x, so the pick does not depend on the order
            // FindObjectsOfType returns.
            SingleCannon cannon = Object.FindObjectsOfType<SingleCannon>().OrderBy(c => c.transform.position.x).First();
            Program.RunCommand("wait 1.5");
            // The ship starts at 10, so after 1.5 s one enemy shot is expected to have landed.
            Assert.Equal(9, Energy);
            Assert.Contains(recorder.Events, e => e is PlayerContactEvent && ((PlayerContactEvent)e).type == EntityType.EnemyFire);
            Assert.False(cannon.IsDestroyed);

            Program.RunCommand("hold Space 1");
            Assert.True(cannon.IsDestroyed);
            Assert.Single(recorder.Events, e => e is EnemyDestroyedEvent && ((EnemyDestroyedEvent)e).type == EntityType.GroundCannon);
            Assert.InRange(Object.FindObjectsOfType<PowerUp>().Count(p => p.name == "PowerUpBonus(Clone)"), 5, 7);
        }
    }

    [Fact]
    public void ContactDamageGoesByKindAndTheGraceByTheSkill()
    {
        StartLevel(12);
        Touch("PlasmaVent");
        // From 10 the plasma vent costs 3, the fence and shield 1 each, and the switch wall
        // nothing.
        Assert.Equal(7, Energy);
        UnityHost.RunSeconds(0.4f);
        Program.RunCommand("LeftArrow");
        // The fence below is touched while the ship is mid-flip and still costs its 1.
        Assert.True(SentinelMotion.instance.IsFlipping);
        Touch("LazerFence");
        Assert.Equal(6, Energy);
        UnityHost.RunSeconds(1f);
        Touch("EnergyShield");
        Assert.Equal(5, Energy);
        UnityHost.RunSeconds(0.4f);
        Touch("SwitchWall");
        Assert.Equal(5, Energy);

        // Within 0.35 s of a hit no other hit counts; on Hard the grace is 0.1 s shorter.
        UnityHost.RunSeconds(0.4f);
        // The second touch starts 0.05 + 0.05 + 0.2 = 0.3 s after the first, inside the 0.35 s
        // grace, so only one point goes (5 to 4).
        Touch("LazerFence");
        UnityHost.RunSeconds(0.2f);
        Touch("LazerFence");
        Assert.Equal(4, Energy);
        // On Hard the grace is 0.25 s, so the same 0.3 s gap lets both hits count (4 to 2).
        TestSupport.Player.SkillLevel = GameGlobals.SkillLevel.Hard;
        UnityHost.RunSeconds(0.4f);
        Touch("LazerFence");
        UnityHost.RunSeconds(0.2f);
        Touch("LazerFence");
        Assert.Equal(2, Energy);
    }

    [Fact]
    public void Level8SentryFiresOnlyWhenItsRayFindsTheShip()
    {
        StartLevel(8);
        // Offsets are taken from the leftmost sentry, chosen by x.
        Sentry sentry = Object.FindObjectsOfType<Sentry>().OrderBy(s => s.transform.position.x).First();
        Transform body = sentry.transform.Find("Body");
        AudioSource detect = GameObject.Find("SoundManager/SentryDetect").GetComponent<AudioSource>();
        GameObject beam = body.Find("SentryPlasmaBeamTop").gameObject;
        foreach (float x in new[] { 250f, -60f, 30f })
        {
            Ship.transform.position = sentry.transform.position + new Vector3(x, 0f);
            // The body's rotation is reset before each frame so every offset is tested against the
            // same aim.
            body.rotation = Quaternion.identity;
            UnityHost.Step();
            // Of 250 ahead, 60 behind and 30 ahead, only the last is expected to start the
            // detection sound.
            Assert.Equal(x == 30f, detect.isPlaying);
        }
        Assert.False(beam.activeSelf);
        // The beam is still off on the detecting frame and expected on within 0.6 s.
        UnityHost.RunSeconds(0.6f);
        Assert.True(beam.activeSelf);
        Assert.Equal(8, Energy);
    }
}
