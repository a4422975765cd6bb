using System.Linq;
using HSGlobals;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSupport;

// The level's parts that its scripts look up, through the start's level setups: the HUD's energy bars and
// edge fade, the ship's perimeter and its boost's pull, the smart bomb's reach, and the music kept from the sound volume.
public class LevelPartsTests
{
    /// A damaging object dropped where the ship is (its trigger contact), then a few frames; returns it.
    static GameObject Shot(Vector3 at)
    {
        GameObject shot = Scenes.Obj("Shot");
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        shot.AddComponent<CauseSentinelDamage>();
        shot.transform.position = at;
        Run("wait 0.05");
        return shot;
    }

    static Color Rgb(Color c) { return new Color(c.r, c.g, c.b); }

    [Fact]
    public void EnergyBarsEmptyAndRefillWithTheEnergyAndTheEdgeFadesWhenLow()
    {
        LevelSupport.StartLevel(1);
        Transform hud = GameObject.FindGameObjectWithTag("HUD").transform;
        EnergyRenderer[] bars = hud.GetComponentsInChildren<EnergyRenderer>().OrderBy(b => b._EnergyBarLevel).ToArray();
        Assert.Equal(10, bars.Length);
        GameObject edge = hud.Find("HUDEdgeFade").gameObject;
        hud.GetComponentInChildren<EnergyGauge>().EnergyStartIncreaseTimer = 1f;

        Object.Destroy(Shot(LevelSupport.Ship.transform.position));
        Assert.Equal(9, Player.CurrentEnergy);
        Assert.All(bars.Take(9), b => Assert.Equal(Rgb(b._FullColour), Rgb(b.GetComponent<SpriteRenderer>().color)));
        Assert.Equal(bars[9]._EmptyColour, bars[9].GetComponent<SpriteRenderer>().color);
        Assert.False(edge.activeSelf);

        Player.CurrentEnergy = 3;
        Run("wait 0.5");
        Assert.True(edge.activeSelf);
        Assert.True(GameObject.Find("SoundManager/EnergyWarning").GetComponent<AudioSource>().isPlaying);

        // Recharge after its wait (7 s, here 1 s: the ship rams the level's targets soon), a bar at a time, each drawn
        // full; the edge fade goes.
        Run("wait 3");
        Assert.Equal(10, Player.CurrentEnergy);
        Assert.All(bars, b => Assert.Equal(Rgb(b._FullColour), Rgb(b.GetComponent<SpriteRenderer>().color)));
        Assert.False(edge.activeSelf);
    }

    [Fact]
    public void AnEnemyShotNearTheShipSlowsTimeOnlyAtItsLastEnergy()
    {
        LevelSupport.StartLevel(1);
        Vector3 near = new Vector3(0f, 20f); // inside the perimeter, clear of the ship's own box
        Object.Destroy(Shot(LevelSupport.Ship.transform.position + near));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(10, Player.CurrentEnergy);

        Player.CurrentEnergy = 1;
        Shot(LevelSupport.Ship.transform.position + near);
        Assert.Equal(0.35f, Time.timeScale);
        Assert.Equal(1, Player.CurrentEnergy);
    }

    [Fact]
    public void BoostingPastAPickupAbovePullsItIn()
    {
        LevelSupport.StartLevel(2);
        Player.CurrentEnergy = 3;
        GameObject ship = LevelSupport.Ship;
        GameObject template = PowerUpManager.instance.PowerUpEnergy;
        GameObject passed = (GameObject)Object.Instantiate(template, ship.transform.position + new Vector3(20f, 30f), Quaternion.identity);
        Run("wait 0.5");
        Assert.True(passed != null);
        Assert.Equal(3, Player.CurrentEnergy);
        Object.Destroy(passed);

        Object.Instantiate(template, ship.transform.position + new Vector3(60f, -30f), Quaternion.identity);
        Run("hold RightArrow 1");
        Assert.Equal(10, Player.CurrentEnergy);
        // One boost held for a second counts once for the skill bonus, not once a frame.
        Assert.Equal(1, Player.CurrentLevelAggregates.SpeedBoosts);
    }

    [Fact]
    public void SmartBombHitsTheTargetsAndTheEnemiesInTheAirAndTheSurgesHordes()
    {
        LevelSupport.StartLevel(2);
        Assert.True(LevelSupport.RunUntil(() => Object.FindObjectsOfType<Enemy>().Length > 0, 30f));
        Armour[] targets = LevelSupport.Targets();
        foreach (Armour target in targets.Skip(5)) // five left: the surge sends its hordes
            target.TakeDamage(100);
        Assert.True(LevelSupport.RunUntil(() => Object.FindObjectsOfType<Horde>().Length > 0, 15f));
        Armour[] enemies = Object.FindObjectsOfType<Enemy>().Select(e => e.GetComponent<Armour>()).ToArray();
        int hordes = Object.FindObjectsOfType<Horde>().Length;

        using (Recorder recorder = new Recorder())
        {
            Object.Instantiate(PowerUpManager.instance.PowerUpSmartBomb, LevelSupport.Ship.transform.position, Quaternion.identity);
            Run("wait 2");
            // A destroyed horde goes back to its pool at once, its armour reset: its event tells of it.
            Assert.True(recorder.Events.OfType<GameEvent.Types.EnemyDestroyedEvent>().Count(e => e.type == EntityType.Horde) >= hordes);
        }
        Assert.All(targets, t => Assert.True(t.destroyed));
        Assert.All(enemies, e => Assert.True(e.destroyed));
    }

    [Fact]
    public void SoundOffLeavesTheMusicPlaying()
    {
        Fresh();
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        Player.SoundVolume = GameGlobals.VolumeLevel.Off_0;
        SceneManager.LoadScene("Scenes/Title");
        Run("wait 1");
        AudioSource music = GameObject.Find("SoundManager/MusicTheme").GetComponent<AudioSource>();
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(music.isPlaying);
        Assert.True(music.ignoreListenerVolume);
    }
}
