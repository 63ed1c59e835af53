/*
 * Tests of the shop, skins, daily bonus and mystery-box draw, run on top of `RunTest`. `Restart`
 * edits every player object in the stored server record (gamesparks.json in the data folder),
 * begins the game again and logs in with the device. `OpenBox` reads the drawn reward from the
 * popup's private `_reward` field before tapping, so the credited amount can be checked whatever
 * was drawn. `Owned` counts shields from the inventory and every other code as currency. The last
 * two tests call `GameData` directly, with no login and no screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The shop (J12), the skins (J13), the daily bonus (J16) and the rules they rest on.</summary>
    public class ShopTests : RunTest
    {
        /// <summary>
        /// Short for the game's `GameData` singleton, which every test reads and sets.
        /// </summary>
        static GameData Data => GameData.Instance;

        /// <summary>Changes the player's record on the server (as its data file), then starts the program again and logs in.</summary>
        void Restart(Action<JObject> change = null)
        {
            // The server keeps its players in this JSON file; the change is applied to each object
            // under "players".
            string file = Path.Combine(Application.persistentDataPath, "gamesparks.json");
            var state = JObject.Parse(File.ReadAllText(file));
            foreach (var p in ((JObject)state["players"]).Properties()) change?.Invoke((JObject)p.Value);
            File.WriteAllText(file, state.ToString());
            // Writing the file before `Begin` makes the new start read the edited record; the
            // login steps match `LoginAsGuest` except that no name is typed.
            game.Begin();
            Do("wait 2", "press OnButtonDeviceLogIn", "wait 3");
        }

        /// <summary>
        /// The raw record text, for substring checks against what the server stored.
        /// </summary>
        static string ServerRecord => File.ReadAllText(Path.Combine(Application.persistentDataPath, "gamesparks.json"));

        /// <summary>Taps the shown mystery box open and claims it; returns the reward it credited.</summary>
        MysteryBoxReward OpenBox()
        {
            var popup = UnityEngine.Object.FindObjectOfType<MysteryBoxPopup>();
            // Reflection on the private `_reward` field breaks if that field is renamed or changes
            // type.
            var reward = (MysteryBoxReward)typeof(MysteryBoxPopup).GetField("_reward", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
            // Four taps open the box; only after that does the reward line "Reward: Nx" show.
            Do("press OnButtonOpen", "press OnButtonOpen", "press OnButtonOpen", "press OnButtonOpen");
            Assert.Contains("Reward: " + reward.AMOUNT + "x", Screen);
            Do("wait 1.2", "press OnButtonClose", "wait 1");
            return reward;
        }

        /// <summary>
        /// Shields live in the inventory, so they are counted by quantity; every other code is
        /// counted as currency.
        /// </summary>
        int Owned(string code) => code == "_SHIELD" ? Data.playerInventory.GetItemQuantity(code) : Data.GetCurrency(code);

        [Fact]
        public void ShopSellsItemsUpgradesBoxesAndShowsStorePacks()
        {
            LoginAsGuest();
            Do("press OnButtonOpenShop", "wait 1");
            string shop = Screen;
            // The list shows both in-game items and store packs, with the store price in USD.
            Assert.Contains("Name: Ability charge", shop);
            Assert.Contains("Name: Bag of coins", shop);
            Assert.Contains("Price: 0.99 USD", shop);

            // Two ability charges at 250 coins each.
            Do("press OnClick 2", "wait 0.5", "press OnButtonAdd", "press OnButtonAdd", "press OnBtnConfirm", "wait 1");
            // Two charges at 250 each take 2000 to 1500, and "x5" means the guest already held 3.
            Assert.Contains("Coins: 1500", Screen);
            Assert.Contains("Owned: x5", Screen);

            // The first magnet level for 500; the row then asks 1500 for the next, which is too much.
            Do("press OnButtonOpenBuyPopup 1", "wait 0.5", "press OnBtnConfirm", "wait 1");
            // The first magnet level costs 500, which takes 1500 to 1000 and brings the upgrade
            // level to 1.
            Assert.Equal(1000, Data.GetCurrency("_COINS"));
            Assert.Equal(1, Data.playerInventory.GetItemUpgadeLevel("_MAGNET"));
            Do("press OnButtonOpenBuyPopup 1", "wait 0.5");
            // The next level asks 1500, more than the 1000 held, so the confirm below is refused.
            Assert.Contains("Price: 1500", Screen);
            Do("press OnBtnConfirm", "wait 0.2");
            Assert.Contains("Not enough coins.", Screen);
            Do("press OnButtonClose", "wait 1");
            // A refused buy changes neither the coins nor the level.
            Assert.Equal(1000, Data.GetCurrency("_COINS"));
            Assert.Equal(1, Data.playerInventory.GetItemUpgadeLevel("_MAGNET"));

            // A mystery box for 10 tokens; its reward is credited, then the buy popup comes back.
            Do("press OnClick 1", "wait 0.5", "press OnBtnBuy", "wait 0.5");
            int tokens = Data.GetCurrency("_TOKENS");
            // The box costs 10 tokens, so the guest held 30 before buying it.
            Assert.Equal(20, tokens);
            var reward = OpenBox();
            // This is the count held before the box for each possible type: 20 tokens, 1000 coins,
            // 5 shields (the five charges bought above), or 0 for any other type.
            int before = reward.ITEM_TYPE == "_TOKENS" ? tokens : reward.ITEM_TYPE == "_COINS" ? 1000 : reward.ITEM_TYPE == "_SHIELD" ? 5 : 0;
            Assert.Equal(before + reward.AMOUNT, Owned(reward.ITEM_TYPE));
            // After the reward is claimed, the box's buy popup is showing again.
            Assert.Contains("popup BuyMysteryBoxPopup", Screen);

            // A store pack goes to the billing stand-in, which answers unpaid.
            Do("press OnBtnClose", "wait 0.5", "press OnButtonBuy 1", "wait 1");
            // The store pack goes to the store and is logged as unpaid, so no coins are added.
            Assert.True(Logged("store: purchase of coin_package_s unpaid"));
            Do("press OnButtonClose", "wait 1");
            // The coins label still matches the stored balance after the failed purchase.
            Assert.Contains("Coins: " + Data.GetCurrency("_COINS"), Screen);
            Assert.Contains("PanelInit", Screen);
        }

        [Fact]
        public void SkinIsBoughtSelectedAndKeptAfterRestart()
        {
            LoginAsGuest();
            // The record is given 20000 coins so the skin can be afforded.
            Restart(p => p["currencies"]["_COINS"] = 20000);
            Do("press OnButtonSkins", "wait 1", "press ShowSkinInfo 2", "wait 0.5");
            // The info popup for the second skin row names its special power.
            Assert.Contains("Jungle Rex's special power", Screen);
            Do("press OnBtnClose", "wait 0.5", "press OnButtonSelect 2", "wait 0.5");
            Assert.Contains("Do you want to buy this skin?", Screen);
            var firstAvatar = UnityEngine.Object.FindObjectOfType<AvatarReferenceHolder>();
            Do("press OnBtnPositive", "wait 1");
            // Buying the skin takes 20000 to 15000 and selects it.
            Assert.Equal(15000, Data.GetCurrency("_COINS"));
            Assert.Equal("_SKIN_REX_01", Data.skinManagement.currentSkinID);
            // Unity's overloaded `==` reports a destroyed object as null, so this checks that the
            // old avatar was destroyed when the skin changed.
            Assert.True(firstAvatar == null);
            // The player's ability now comes from the new skin.
            Assert.Equal(Data.skinManagement.GetCurrentSkin().abilityType,
                GameObject.FindGameObjectWithTag("Main").GetComponent<PlayerSesionStats>().GetCurrentAbilityType());

            // Owned skins are selected without buying again.
            Do("press OnButtonSelect 1", "wait 0.5", "press OnButtonSelect 2", "wait 1");
            // Reselecting an owned skin costs nothing.
            Assert.Equal(15000, Data.GetCurrency("_COINS"));
            // The choice is stored both in PlayerPrefs "Skin" and in the server record.
            Assert.Equal("_SKIN_REX_01", PlayerPrefs.GetString("Skin"));
            Assert.Contains("\"skin\": \"_SKIN_REX_01\"", ServerRecord);

            Restart();
            // After a new start the skin is still current, and its row reads Selected.
            Assert.Equal("_SKIN_REX_01", Data.skinManagement.currentSkinID);
            Do("press OnButtonSkins", "wait 1");
            Assert.Contains("Name: Jungle Rex\n  State: Selected", Screen);

            // Its beam ends the first run's ability step, and acts again in the next run.
            Do("press OnButtonClose", "wait 0.5");
            BreakGlass();
            WaitFor("Info: Swipe up to jump!");
            // These tutorial steps walk through jump, slide and jump, then use the ability button
            // that the tutorial shows.
            Do("swipe up", "wait 2", "swipe down", "wait 2", "swipe up", "wait 2", "press OnButtonActivateAbilityInTutorial", "wait 3");
            // The beam is fetched once here, so the checks below see the same ability object from
            // one run to the next.
            var beam = Find<PowerUpManager>().GetAbility(ActiveAbilityType.AtomicBreath);
            // The beam is active, the second tutorial is marked done, and the player has not been
            // killed.
            Assert.True(beam.IsActivated());
            Assert.Equal(1, PlayerPrefs.GetInt("isTutorial2Done"));
            Assert.False(Logged("OnPlayerKilled"));
            // This leaves the run through the pause menu and closes the popup that then opens.
            Do("wait 3", "press OnButtonPause", "wait 0.5", "press OnButtonGoToMenuClicked", "wait 1", "press OnBtnClose", "wait 0.5");
            BreakGlass();
            // The beam starts the next run inactive and activates again from the normal button.
            Assert.False(beam.IsActivated());
            Do("wait 1", "press OnButtonActivateAbility", "wait 0.5");
            Assert.True(beam.IsActivated());
        }

        [Fact]
        public void DailyBonusClaimsOncePerPeriod()
        {
            LoginAsGuest();
            // A claim the server refuses (it lost the session) lets go of the waiting screen; a new login goes on.
            GameSparks.Core.GameSparksServer.Reset();
            // The server was reset, so the claim is refused; the waiting screen must still close.
            Do("press OnButtonClaimDailyReward", "wait 1");
            Assert.DoesNotContain("Please wait", Screen);
            // A fresh start and login give a valid session, after which the claim is offered
            // again.
            game.Begin();
            Do("wait 2", "press OnButtonDeviceLogIn", "wait 3");
            Assert.Contains("DailyBonus: Claim", Screen);
            // This maps each possible reward type to the amount held now, so whichever reward is
            // drawn can be checked.
            var before = Data.availableBoxRewards.Select(r => r.ITEM_TYPE).Distinct().ToDictionary(c => c, Owned);
            Do("press OnButtonClaimDailyReward", "wait 1");
            var reward = OpenBox();
            Assert.Equal(before[reward.ITEM_TYPE] + reward.AMOUNT, Owned(reward.ITEM_TYPE));
            // Right after the claim, the countdown shows just under 24 hours.
            Assert.Contains("DailyBonus: 23:59:5", Screen);
            // A second press in the same period opens the box's buy popup instead of a free claim.
            Do("press OnButtonClaimDailyReward", "wait 0.5");
            Assert.Contains("popup BuyMysteryBoxPopup", Screen);

            Restart();
            // The countdown survives a restart, so it is taken from stored state.
            Assert.Contains("DailyBonus: 23:59:", Screen);
        }

        [Fact]
        public void TenEggsFromABoxHatchTheirSkinAndItsEggsLeaveTheBox()
        {
            LoginAsGuest();
            // The record is given 10 frost eggs; the box pool includes that egg as a reward.
            Restart(p => p["currencies"]["_EGG_FROSTBITE"] = 10);
            Assert.Contains(Data.availableBoxRewards, r => r.ITEM_TYPE == "_EGG_FROSTBITE");
            // With the seed fixed at 7, the draw is repeatable; the test expects the box to give
            // the egg that hatches the skin.
            Do("press OnButtonClaimDailyReward", "wait 1");
            OpenBox();
            Assert.Contains("A new skin hatched from the egg!", Do("wait 1", "screen"));
            // The hatched skin becomes current, its egg leaves the box pool, and other eggs stay
            // in it.
            Assert.Equal("_SKIN_REX_06", Data.skinManagement.currentSkinID);
            Assert.DoesNotContain(Data.availableBoxRewards, r => r.ITEM_TYPE == "_EGG_FROSTBITE");
            Assert.Contains(Data.availableBoxRewards, r => r.ITEM_TYPE == "_EGG_BLARNEY");
        }

        /// <summary>
        /// This builds a minimal shop entry tagged SKIN, priced 100 coins, whose name is its code.
        /// </summary>
        static ShopInventory.ShopItem Item(string code) =>
            new ShopInventory.ShopItem { shortCode = code, name = code, tag = "SKIN", currencyCode = "_COINS", currencyPrice = 100 };

        /// <summary>
        /// This replaces the whole inventory with one of each given code.
        /// </summary>
        static void Own(params string[] codes) =>
            Data.playerInventory.items = codes.Select(c => new PlayerInventory.PlayerInventoryItem(c, 1)).ToList();

        [Fact]
        public void MysteryBoxRewardComesFromTheDrawnCategoryOrAnyWhenThatIsEmpty()
        {
            // Two rewards are set, one in category 0 and one in category 1, so each draw shows
            // which category was used.
            Data.SetMysteryBoxRewards(new List<MysteryBoxReward> { new MysteryBoxReward { CATEGORY_ID = 0 }, new MysteryBoxReward { CATEGORY_ID = 1 } });
            var balance = Data.currentBalance;
            // Each call makes 30 draws and returns the distinct categories in order.
            IEnumerable<int> Draws() => Enumerable.Range(0, 30).Select(_ => Data.GetRandomMysteryBoxReward().CATEGORY_ID).Distinct().OrderBy(c => c);
            // With the S chance at 100, only category 0 is drawn, and with the M chance at 100
            // only category 1 is drawn.
            balance.mysteryBoxRewardChance_S = 100;
            Assert.Equal(new[] { 0 }, Draws());
            balance.mysteryBoxRewardChance_S = 0;
            balance.mysteryBoxRewardChance_M = 100;
            Assert.Equal(new[] { 1 }, Draws());
            // With both chances at 0, the drawn category has no reward, so any reward can come; 30
            // draws reach both.
            balance.mysteryBoxRewardChance_M = 0;
            Assert.Equal(new[] { 0, 1 }, Draws());
        }

        [Fact]
        public void SkinInventoryIsRegeneratedFromItemsShopAndTournament()
        {
            var skins = Data.skinManagement;
            Data.SetShopInventory(new List<ShopInventory.ShopItem> { Item("_SKIN_REX_01"), Item("_SKIN_REX_04"), Item("_SKIN_REX_05") });
            Own("_SKIN_REX_04");
            Data.lastTournamentWinner = new LeaderboardEntry { userId = "me" };
            Data.userProfileData.GSid = "me";
            PlayerPrefs.SetString("Skin", "_SKIN_REX_05");
            skins.RegenerateSkinInventory();
            // The owned list is the default skin, the owned item, and the winner skin because the
            // last winner's id equals the player's id.
            Assert.Equal(new[] { "_SKIN_DEFAULT", "_SKIN_REX_04", "_SKIN_WINNER" }, skins.ownedSkinIds);
            // Shop skins not owned are offered for purchase.
            Assert.Equal(new[] { "_SKIN_REX_01", "_SKIN_REX_05" }, skins.availableForPurchaseIds);
            // The stored choice `_SKIN_REX_05` is not owned, so the current skin falls back to the
            // default.
            Assert.Equal("_SKIN_DEFAULT", skins.currentSkinID);

            Data.userProfileData.GSid = "someone else";
            PlayerPrefs.SetString("Skin", "_SKIN_REX_04");
            skins.RegenerateSkinInventory();
            // With another winner, the winner skin is gone; the stored choice is now owned, so it
            // is kept as current.
            Assert.Equal(new[] { "_SKIN_DEFAULT", "_SKIN_REX_04" }, skins.ownedSkinIds);
            Assert.Equal("_SKIN_REX_04", skins.currentSkinID);
        }
    }
}
