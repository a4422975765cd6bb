// The store starts unpaid from the title's load, a profile switch signs in and loads,
// the end-game screen survives level 12, a collected power-up's graphic is shown.
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using HSGlobals;
using HyperSentinel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StoreProfileEndScoreAndPickupTests
    {
        // The start's title scene, then a key press at "press any button".
        static void PressAtTitle(bool switchProfile)
        {
            // A profile switch reaches the prompt through InitialEngagementPrompt itself;
            // otherwise the title scene is loaded directly.
            if (switchProfile)
                InitialEngagementPrompt.SwitchProfile();
            else
                SceneManager.LoadScene("Scenes/Title");
            // Half a second lets the prompt appear before the press, and the extra step lets the
            // press be handled.
            UnityHost.RunSeconds(0.5f);
            Assert.NotNull(GameObject.Find("InitialEngagementPrompt"));
            UnityHost.TapKey("Space");
            UnityHost.Step();
        }

        static bool CanStart(PlayerSettings player, GameGlobals.GameMode mode)
        {
            // The mode stays set on the player afterwards, so a later check on the same player
            // starts from the last mode tried.
            player.GameMode = mode;
            return player.IsStartGameValid();
        }

        [Fact]
        public void StoreStartsUnpaidFromTheTitleLoad()
        {
            TestSupport.Fresh();
            PressAtTitle(false);
            // Fresh cleared the controller, so only the title load can have created it.
            Assert.NotNull(StoreManager.m_controller);
            Product[] products = StoreManager.m_controller.products.all;
            // The three products must be registered in exactly this order, and none may carry a
            // receipt.
            Assert.Equal(new[] { StoreManager.kProductIDSurvival, StoreManager.kProductIDBossRun, StoreManager.kProductIDRetroGraphics }, products.Select(p => p.definition.id));
            Assert.DoesNotContain(products, p => p.hasReceipt);

            PlayerSettings player = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);
            // The first Survival and Boss Run missions are unlocked at the player's skill, so only
            // the purchase can block a start.
            player.MissionRecords.HordeMissionData(player.SkillLevel)[0].IsUnlocked = true;
            player.MissionRecords.BossRunMissionData(player.SkillLevel)[0].IsUnlocked = true;
            // The single & runs all three purchase calls even if one returns false; each must
            // return true, yet none counts as bought until it is completed.
            Assert.True(StoreManager.PurchaseSurvival() & StoreManager.PurchaseBossRun() & StoreManager.PurchaseRetroGraphics());
            Assert.False(StoreManager.IsSurvivalPurchased || StoreManager.IsBossRunPurchased || StoreManager.IsRetroGraphicsPurchased);
            Assert.False(CanStart(player, GameGlobals.GameMode.Horde));
            Assert.False(CanStart(player, GameGlobals.GameMode.BossRun));

            // Completing only Survival lets Horde start while Boss Run stays refused.
            UnityPurchasing.TestCompletePurchase(StoreManager.kProductIDSurvival);
            Assert.True(CanStart(player, GameGlobals.GameMode.Horde));
            Assert.False(CanStart(player, GameGlobals.GameMode.BossRun));
        }

        [Fact]
        public void SwitchProfileSignsInAndStartsTheLoad()
        {
            TestSupport.Fresh();
            PressAtTitle(true);
            Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
            // A successful sign-in clears the switch flag, and one more frame removes the prompt.
            Assert.False(InitialEngagementPrompt._userSwitch);
            UnityHost.Step();
            Assert.Null(GameObject.Find("InitialEngagementPrompt"));
        }

        [Fact]
        public void SwitchProfileWaitsForAnotherPressWhenSignInFails()
        {
            TestSupport.Fresh();
            // With the service down, sign-in fails and the flag stays set. The service then
            // returns, and a second Space press, after the prompt has had time, completes the
            // switch.
            PlayGamesPlatform.ServiceAvailable = false;
            PressAtTitle(true);
            Assert.True(InitialEngagementPrompt._userSwitch);
            PlayGamesPlatform.ServiceAvailable = true;
            UnityHost.RunSeconds(0.5f);
            UnityHost.TapKey("Space");
            UnityHost.RunSeconds(0.1f);
            Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
            Assert.False(InitialEngagementPrompt._userSwitch);
        }

        [Fact]
        public void EndGameScoreAfterLevel12()
        {
            TestSupport.Fresh();
            // A SoundManager with a SoundFxPlayer is placed first. The loader's Start is
            // non-public, so it is called by reflection, and the level must still be 12
            // afterwards.
            Scenes.Obj("SoundManager", null, "SoundManager").AddComponent<SoundFxPlayer>();
            PlayerSettings player = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);
            player.GameMode = GameGlobals.GameMode.Arcade;
            player.CurrentLevel = 12;
            EndGameScoreLoader loader = Scenes.Obj("EndGameScore").AddComponent<EndGameScoreLoader>();

            typeof(EndGameScoreLoader).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(loader, null);
            Assert.Equal(12, player.CurrentLevel);
        }

        [Fact]
        public void CollectedPowerUpGraphicIsShown()
        {
            TestSupport.Fresh();
            // The power-up is given a GameWorld with vertical bounds and a sprite renderer. The
            // first step lets its start-up run before Collected is called.
            Scenes.Obj("GameWorld").AddComponent<GameWorld>().VerticalBounds = 100;
            GameObject go = Scenes.Obj("power-up");
            go.AddComponent<SpriteRenderer>();
            PowerUp powerUp = go.AddComponent<PowerUp>();
            powerUp.PowerUpType = GameGlobals.PowerUpTypes.Energy;
            powerUp.CollectedTexture = Resources.Load<Texture2D>("Images/collected");
            UnityHost.Step();

            powerUp.Collected();
            UnityHost.Step();
            // Collecting must leave an object named PowerUpCollection scaled above 1 on x.
            GameObject shown = GameObject.Find("PowerUpCollection");
            Assert.NotNull(shown);
            Assert.True(shown.transform.localScale.x > 1f);
        }
    }
}
