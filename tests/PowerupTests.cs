/*
 * Checks pickups, power-ups, rage parts and skin abilities during a run. Each test starts a run
 * through RunTest, drops scene prefabs ahead of the player with Put, lets game time pass with Do,
 * then reads HUD text, components found in the scene, or lines logged to Debug.History. Keys Q, W
 * and E each add one part to the laser, Robo-Rex and rocket rage modes, and the third part starts
 * the mode. Some tests change GameData.Instance.currentBalance in the middle of a run to force an
 * outcome that is otherwise random.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class PowerupTests : RunTest
    {
        /// <summary>
        /// The in-game panel, fetched from UiManager again on every read.
        /// </summary>
        static PanelInGame Hud => Find<UiManager>().GetPanel<PanelInGame>(UiPanelType.InGame);
        /// <summary>
        /// Parses the HUD score label; a label that is not a whole number makes int.Parse throw.
        /// </summary>
        static int Score => int.Parse(Hud.scoreLabel.text);
        /// <summary>
        /// The magnet's reach is its CircleCollider2D radius: 3.5 while the magnet runs, 1.3 after
        /// it ends, as the asserts below show.
        /// </summary>
        static float MagnetRadius => Find<PowerupMagnet>().GetComponent<CircleCollider2D>().radius;

        [Fact]
        public void PickUpsChangeTheScoreTheCoinsAndTheActivePowerUp()
        {
            StartRun();
            var level = Find<DynamicsManager>();
            Do("wait 2");
            // A coin 3 units ahead at the default height of 1 is met by the running player within
            // half a second.
            Put(level.GetDynamicPrefab(PlaceHolderType.Coin), 3);
            Assert.Equal(1, Number(Do("wait 0.5", "screen"), "Coins"));
            Assert.Contains(Debug.History, l => l.StartsWith("sound: ") && l.Contains("oin_1"));

            // randomBoosters[1] gives the magnet and randomBoosters[2] double score, going by the
            // labels asserted; randomBoosters[0] picks one of three outcomes.
            Put(level.randomBoosters[1], 3);
            Assert.Contains("Label: Magnet on", Do("wait 0.5", "screen"));
            Assert.Equal(3.5f, MagnetRadius);
            // A coin at height 3.5, off the player's line, is still taken because the magnet's
            // radius reaches it.
            Put(level.GetDynamicPrefab(PlaceHolderType.Coin), 4, 3.5f);
            Assert.Equal(2, Number(Do("wait 0.5", "screen"), "Coins"));

            Put(level.randomBoosters[2], 3);
            Assert.Contains("Label: Double score on", Do("wait 0.5", "screen"));
            // Meat scores 2, doubled, on top of the doubled distance.
            int score = Score, x = (int)X;
            // Example: with score 100 at x = 50 and the player at x = 60 half a second later, the
            // expected score is 100 + 2 × 10 + 4 = 124. The casts to int drop the fractions of X.
            Find<PullManager>().CreatePulledObject(PullType.RandomMeat, new Vector3(X + 3, 0.5f, 0));
            Do("wait 0.5");
            Assert.Equal(score + 2 * ((int)X - x) + 4, Score);

            // Three rage collectables in a row complete the laser's three parts.
            foreach (float ahead in new[] { 3f, 4.5f, 6f }) Put(level.rageModeCollectables[0], ahead);
            Assert.Contains("InfoText: Laser", Do("wait 1", "screen"));
            var laser = Find<PowerupLaser>();
            Assert.True(laser.isActivated && laser.laserObject.gameObject.activeSelf);

            // The magnet's time at level 0 is over.
            Assert.DoesNotContain("Magnet on", Do("wait 3", "screen"));
            // The radius is back to its base value once the magnet ends.
            Assert.Equal(1.3f, MagnetRadius);
            Put(level.randomBoosters[0], 3);
            // The pattern accepts each outcome the random booster can give.
            Assert.Matches("InfoText: (Magnet|Double score|Mystery box)", Do("wait 0.5", "screen"));
            // By now the laser has run well past the 5.5 seconds the key test shows for level 0,
            // so both its flag and its beam are off.
            Do("wait 2");
            Assert.False(laser.isActivated || laser.laserObject.gameObject.activeSelf);

            // The activator sets a human walking 3 units on from where it stands.
            var human = Put(level.GetDynamicPrefab(PlaceHolderType.NpcHumanA), 17, 0.5f).transform;
            // Within 0.6 s the human moves right by more than 0.1 but not past 3 units, and keeps
            // its height.
            Vector3 at = human.position;
            Do("wait 0.6");
            Assert.Equal(at.y, human.position.y);
            Assert.InRange(human.position.x, at.x + 0.1f, at.x + 3);
        }

        /// <summary>
        /// Ability charges are the _SHIELD goods: one press takes them from 3 to 2 both in GameData
        /// and in the server data saved to gamesparks.json under persistentDataPath. The grabber
        /// ability adds two GraberTrigger children to the player.
        /// </summary>
        [Fact]
        public void AbilityButtonSpendsAChargeRunsTheSkinsAbilityAndTheGrabberTakesOneHit()
        {
            StartRun();
            var level = Find<DynamicsManager>();
            Assert.Contains("AbilityCharges: 3", Do("wait 2", "screen"));
            Assert.Contains("AbilityCharges: 2", Do("press OnButtonActivateAbility", "wait 0.1", "screen"));
            Assert.Equal(2, GameData.Instance.Shields);
            var server = JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "gamesparks.json")));
            Assert.Equal(2, (int)server.SelectToken("players.*.goods._SHIELD"));
            Assert.Equal(2, Player.GetComponentsInChildren<GraberTrigger>().Length);

            // A second press while the ability runs is refused and costs no charge.
            Assert.Contains("InfoLabel: can't be activated", Do("press OnButtonActivateAbility", "wait 0.1", "screen"));
            Assert.Contains("AbilityCharges: 2", Screen);

            // A Laser_A at ground height: the first hit is taken by the grabbers, which are
            // removed with a "DEACTIVATE SHIELD" log and no death; the second laser kills and
            // opens the revive popup.
            Put(level.GetDynamicPrefab(PlaceHolderType.Laser_A), 3, 0);
            Do("wait 2");
            Assert.True(Logged("DEACTIVATE SHIELD"));
            Assert.Empty(Player.GetComponentsInChildren<GraberTrigger>());
            Assert.DoesNotContain("RevivePopup", Screen);
            Put(level.GetDynamicPrefab(PlaceHolderType.Laser_A), 3, 0);
            Assert.Contains("RevivePopup", Do("wait 2", "screen"));
        }

        [Fact]
        public void TheQualityProfileFollowsTheDevicesMemory()
        {
            // The flag makes the restarted runs below skip the tutorial.
            PlayerPrefs.SetInt("isTutorial2Done", 1);
            LoginAsGuest();
            foreach (var (memory, profile) in new[] { ("512", QualityProfile.Low), ("3000", QualityProfile.High) })
            {
                // 512 MB is expected to give the Low profile and 3000 MB the High one; the
                // variable is set only around the restart and cleared in finally.
                Environment.SetEnvironmentVariable("GAME_MEMORY_MB", memory);
                try { game.Begin(); Do("wait 2", "press OnButtonDeviceLogIn", "wait 3"); }
                finally { Environment.SetEnvironmentVariable("GAME_MEMORY_MB", null); }
                BreakGlass();
                Assert.Equal(profile, DeviceData.Instance.currentQualityProfile);
                // Each pool is filled from the prefab made for the profile, so its first object is
                // named after its type, then "_", the profile and "(Clone)".
                Assert.All(Find<PullManager>().pullers, p => Assert.Equal(p.type + "_" + profile + "(Clone)", p.puller.availableObjects[0].name));
                // The rage laser burns a laser ahead: its smoke bursts as the profile says.
                Do("wait 2", "key Q", "key Q", "key Q");
                Put(Find<DynamicsManager>().GetDynamicPrefab(PlaceHolderType.Laser_A), 4, 0);
                Do("wait 1");
                // The smoke's burst is 20 particles on High and 4 on Low; the Birds object is
                // active only on High.
                Assert.True(Logged("particles: SmokeFx_" + profile + "(Clone) burst " + (profile == QualityProfile.High ? 20 : 4)));
                Assert.Equal(profile == QualityProfile.High, Engine.ActiveObjects().Any(g => g.name == "Birds"));
            }
        }

        [Fact]
        public void ThreePartsCollectedOnTheRunStartARageModeAndTheMediumBlocksOfferParts()
        {
            // World x of a collider's left edge: centre x plus offset minus half the width.
            // Example: position 10, offset 0.5, width 2 gives 9.5.
            float Left(BoxCollider2D b) => b.transform.position.x + b.offset.x - b.size.x / 2;
            // Jumps over each obstacle ahead, or slides under one that hangs above the ground.
            void RunUntil(string pattern)
            {
                // Steps 0.1 s at a time for at most 60 s, stopping early when the pattern or the
                // revive popup shows.
                for (float t = 0; t < 60 && !Regex.IsMatch(Screen, pattern + "|RevivePopup"); t += 0.1f)
                {
                    // The nearest obstacle whose left edge lies between 0.3 and 2.5 plus its
                    // height ahead; an obstacle 1 unit tall is seen from 0.3 to 3.5 units ahead.
                    var next = Engine.ActiveObjects().SelectMany(g => g.GetComponents<Obstacle>()).Select(o => o.GetComponent<BoxCollider2D>())
                        .Where(b => b != null && Left(b) > X + 0.3f && Left(b) < X + 2.5f + b.size.y).OrderBy(Left).FirstOrDefault();
                    // A bottom edge above 1 means the obstacle hangs, so the player slides;
                    // otherwise the player jumps.
                    if (next != null) Do(next.transform.position.y + next.offset.y - next.size.y / 2 > 1 ? "swipe down" : "swipe up");
                    Do("wait 0.1");
                }
                // Fails when time ran out before the pattern showed, or when the player died.
                Assert.Matches(pattern, Screen);
                Assert.DoesNotContain("RevivePopup", Screen);
            }
            StartRun();
            RunUntil("InfoText: (Laser|Rocket|Robo-Rex)");

            // A run that starts among the Medium blocks, each of them offering a part.
            var balance = GameData.Instance.currentBalance;
            // Both values are set before leaving to the menu, so the run started after BreakGlass
            // gets them from its first second.
            balance.sesionTimeAtStart = 70;
            balance.chanceToGetCollectableColor = 101;
            // Pause, go to the menu, close its popup, then break the glass again: the way these
            // tests start a fresh run.
            Do("press OnButtonPause", "wait 0.5", "press OnButtonGoToMenuClicked", "wait 1", "press OnBtnClose", "wait 0.5");
            BreakGlass();
            RunUntil("InfoText: 1/3");
        }

        [Fact]
        public void KeysQWAndEAddLaserRoboRexAndRocketParts()
        {
            StartRun();
            var laser = Find<PowerupLaser>();
            // Two parts show 2/3 without starting the laser; the third starts it, and it is off
            // again 5.5 s later.
            Assert.Contains("InfoText: 2/3", Do("wait 2", "key Q", "key Q", "screen"));
            Assert.False(laser.isActivated);
            Do("key Q");
            Assert.True(laser.isActivated && laser.laserObject.gameObject.activeSelf);
            Do("wait 5.5");
            Assert.False(laser.isActivated);

            var robo = Find<PowerupRoboRex>();
            Do("key W", "key W", "key W");
            Assert.True(robo.roboObject.activeSelf);
            Do("key E", "key E", "key E", "wait 0.5");
            // Three E parts start the rocket, which lifts the player above height 2.
            Assert.True(Y > 2, "the rocket flies");
            Do("wait 5.5");
            Assert.False(robo.roboObject.activeSelf);
            // After the modes end the player is back on the ground, compared to one decimal place.
            Assert.Equal(0, Y, 1);
        }
    }

    public class PowerupRuleTests : RunTest
    {
        [Fact]
        public void TheUpgradeLevelSetsTheDuration()
        {
            PlayerPrefs.SetInt("isTutorial2Done", 1);
            LoginAsGuest();
            // Three owned laser levels, not in a row, make level 3; another power-up's level does not count.
            GameData.Instance.playerInventory.items.AddRange(new[] { "_LASER_1", "_LASER_2", "_LASER_4", "_ROCKET_5" }.Select(c => new PlayerInventory.PlayerInventoryItem(c, 1)));
            // With the three laser items counted as level 3, the laser is still on after 15.5 s
            // and off by 16.5 s.
            BreakGlass();
            var laser = Find<PowerupLaser>();
            Do("wait 1", "key Q", "key Q", "key Q", "wait 15.5");
            Assert.True(laser.isActivated);
            Do("wait 1");
            Assert.False(laser.isActivated);
        }

        [Fact]
        public void RandomBoostsGiveBoxesUpToTheCapThenSplitBetweenMagnetAndDoubleScore()
        {
            StartRun();
            var balance = GameData.Instance.currentBalance;
            var magnet = Find<PowerupMagnet>();
            var twice = Find<PoweupDoubleScore>();
            // With both chances at 0 every boost becomes a mystery box.
            balance.chanceToGetMagent = balance.chanceToGet2xScore = 0;
            Stats.OnRandomBoostCollected();
            Assert.Contains("InfoText: Mystery box", Do("wait 0.1", "screen"));
            Stats.OnRandomBoostCollected();
            Assert.False(magnet.isActivated || twice.isActivated);
            // Past the cap of two boxes, the boost tries again for a power-up.
            Stats.OnRandomBoostCollected();
            // At the cap of two boxes the third boost is retried for a power-up; with both chances
            // at 0 it still gives the magnet, and the box count stays at 2.
            Assert.True(magnet.isActivated);
            Assert.Equal(2, GamePlayController.Instance.GetAndSaveSesionResult().mysteryBoxesToClaim);

            // The box's share of the retry is split over the two power-ups.
            balance.chanceToGetMagent = balance.chanceToGet2xScore = 45;
            // Both power-ups are turned off before each boost, so each of the 40 rounds counts
            // exactly one new activation; with equal chances the double-score count should fall
            // near 20, and 10 to 30 leaves room for chance.
            int magnets = 0, doubles = 0;
            for (int i = 0; i < 40; i++)
            {
                magnet.Deactivate();
                twice.Deactivate();
                Stats.OnRandomBoostCollected(true);
                magnets += magnet.isActivated ? 1 : 0;
                doubles += twice.isActivated ? 1 : 0;
            }
            Assert.Equal(40, magnets + doubles);
            Assert.InRange(doubles, 10, 30);
        }

        [Fact]
        public void RagePartsCountToThreeStartOverAndAreClearedOnReload()
        {
            StartRun();
            Assert.Contains("InfoText: 2/3", Do("wait 1", "key W", "key W", "screen"));
            // Going to the menu and starting a new run clears the two collected parts, so the next
            // W shows 1/3, not 3/3.
            Do("press OnButtonPause", "wait 0.5", "press OnButtonGoToMenuClicked", "wait 1", "press OnBtnClose", "wait 0.5");
            BreakGlass();
            Do("wait 1");
            var robo = Find<PowerupRoboRex>();
            Assert.Contains("InfoText: 1/3", Do("key W", "screen"));
            Assert.False(robo.isActivated);
            Do("key W", "key W");
            Assert.True(robo.isActivated);
            // A fourth part starts a new count at 1/3 while Robo-Rex stays active.
            Assert.Contains("InfoText: 1/3", Do("key W", "screen"));
            Assert.True(robo.isActivated);
        }

        [Fact]
        public void AnAbilityRefusesUntilItsDurationAndCooldownEndAndWithoutCharges()
        {
            StartRun();
            var grabber = Find<AbilityEquipGrabber>();
            Do("wait 1", "press OnButtonActivateAbility");
            // The grabber stays unavailable for its duration and cooldown: still refused 14.8 s
            // after the press, ready at 15.1 s.
            Assert.False(grabber.CanBeActivated());
            Do("wait 14.8");
            Assert.False(grabber.CanBeActivated());
            Do("wait 0.3");
            Assert.True(grabber.CanBeActivated());

            // With no _SHIELD charges the normal button shows "No Action Points!" and leaves the
            // ability unused.
            GameData.Instance.playerInventory.items.Single(i => i.shortCode == "_SHIELD").quantity = 0;
            Find<PanelInGame>().OnButtonActivateAbility();
            Assert.Contains("InfoLabel: No Action Points!", Do("wait 0.1", "screen"));
            Assert.True(grabber.CanBeActivated());
            // The button without the charge check runs it all the same.
            Find<PanelInGame>().OnButtonActivateAbilityWithoutQuantityCheck();
            Do("wait 0.1");
            // The ability ran without a charge, so it is now busy.
            Assert.False(grabber.CanBeActivated());
        }
    }
}
