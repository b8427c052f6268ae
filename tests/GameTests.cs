/*
 * Runs the game end to end by passing typed commands to a fresh Host and checking scene objects,
 * session data and the time scale. Scene tests share two command scripts, ToShop and ToGame, so
 * each one reaches its starting screen the same way. The inventory and session rule tests build
 * InventoryManager or GameSessionData directly, with no host. The assembly attribute below stops
 * xUnit from running these tests in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Game.Core;
using Game.Data;
using Game.Inventory;
using Game.Shop;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the host with the commands a user types; the engine's state is static, so each test
    /// starts a fresh host.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// ToShop picks the first house, which the shop test expects to store the squire Ганс.
        /// ToGame then buys one Items/1 and two Items/2 for 35 gold, so the game scene starts with
        /// Зелье, Факел, Факел in purchase order.
        /// </summary>
        private static readonly string[] ToShop = { "click Start", "click House1" };
        private static readonly string[] ToGame = ToShop.Concat(new[] { "click Items/1", "click Items/2", "click Items/2", "click Buy", "click Embark" }).ToArray();

        private readonly StringWriter _output = new StringWriter();
        private readonly Host _host;

        public GameTests() => _host = new Host(_output);

        /// <summary>
        /// Resolved anew on each read. ProjectContext.Instance finds the project context even when
        /// it is inactive, and its container runs its installers on first use.
        /// </summary>
        private static GameSessionData Session => ProjectContext.Instance.Container.Resolve<GameSessionData>();

        /// <summary>
        /// Lines run in order, and an exception from any command stops the rest of the script.
        /// </summary>
        private void Play(params string[] lines) => Array.ForEach(lines, _host.Run);

        private T Get<T>(string path) => _host.Find(path).GetComponent<T>();

        /// <summary>
        /// Host.Find is expected to throw ArgumentException for a path it cannot reach; this turns
        /// that into false, so a test can check that something is hidden without failing.
        /// </summary>
        private bool Shown(string path)
        {
            try
            {
                _host.Find(path);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads slots 1 to count under a container. An empty slot has a null Item and yields null,
        /// so null entries mark free slots.
        /// </summary>
        private string[] Slots(string container, int count) =>
            Enumerable.Range(1, count).Select(i => Get<InventorySlotUI>($"{container}/{i}").Item?.ItemName).ToArray();

        [Fact]
        public void Boot_forwards_to_the_main_menu_whose_start_opens_the_squire_scene()
        {
            Assert.Equal("MainMenu", Engine.SceneName);
            Play("click Start");
            Assert.Equal("SquireSelection", Engine.SceneName);
        }

        [Fact]
        public void Exit_quits()
        {
            Play("click Exit");
            Assert.True(_host.Quit);
        }

        [Fact]
        public void Hovering_a_house_shows_its_squire_and_leaving_hides_it()
        {
            Play("click Start", "hover House2");
            Assert.Equal("Ульрих", Get<TextMeshProUGUI>("Name").text);
            Assert.Equal("Сила: 2\nЛовкость: 4\nМудрость: 3", Get<TextMeshProUGUI>("Stats").text);
            // Hovering should enable the house's child image 2 and tint the house yellow;
            // unhovering should restore white.
            Assert.True(Get<Image>("House2/2").enabled);
            Assert.Equal(new Color(1f, 1f, 0f), Get<Image>("House2").color);

            Play("unhover House2");
            Assert.False(Shown("Name"));
            Assert.False(Get<Image>("House2/2").enabled);
            Assert.Equal(new Color(1f, 1f, 1f), Get<Image>("House2").color);
        }

        [Fact]
        public void Clicking_a_house_stores_the_squire_and_opens_the_shop()
        {
            Play(ToShop);
            Assert.Equal("Ганс", Session.SelectedSquire.SquireName);
            Assert.False(Shown("Houses"));
            Assert.Equal("Золото: 100", Get<TextMeshProUGUI>("Gold").text);
            Assert.Equal(new[] { "Зелье", "Факел", "Меч" }, Enumerable.Range(1, 3).Select(i => Get<ShopSlotUI>($"Items/{i}").Item.ItemName));
        }

        /// <summary>
        /// Prices follow from the totals: 2×Items/1 + Items/3 = 70 and 2×Items/1 + 2×Items/3 = 110
        /// give Items/3 = 40 and Items/1 = 15. The buy test's 35 then gives Items/2 = 10.
        /// </summary>
        [Fact]
        public void The_cart_total_and_the_buy_button_follow_the_gold()
        {
            Play(ToShop);
            Assert.False(Get<Button>("Buy").interactable);
            Play("click Items/1", "click Items/1", "click Items/3");
            Assert.Equal("<color=white>Итого: 70g</color>", Get<TextMeshProUGUI>("Total").text);
            Assert.True(Get<Button>("Buy").interactable);

            // 110 is over the 100 gold, so the total turns red, Buy is disabled, and clicking it
            // must not spend anything.
            Play("click Items/3", "click Buy");
            Assert.Equal("<color=red>Итого: 110g</color>", Get<TextMeshProUGUI>("Total").text);
            Assert.False(Get<Button>("Buy").interactable);
            Assert.Equal(100, Session.Gold);
        }

        [Fact]
        public void Buy_spends_gold_and_records_each_unit_and_reset_empties_the_cart()
        {
            Play(ToShop);
            Play("click Items/1", "click Items/2", "click Items/2", "click Buy");
            Assert.Equal(65, Session.Gold);
            Assert.Equal(new[] { "Зелье", "Факел", "Факел" }, Session.PurchasedItems.Select(i => i.ItemName));
            Assert.False(Shown("Total"));

            Play("click Items/3", "click Reset");
            Assert.Equal(0, Get<ShopSlotUI>("Items/3").Count);
            Assert.False(Shown("Total"));
            Assert.Equal("Золото: 65", Get<TextMeshProUGUI>("Gold").text);
        }

        [Fact]
        public void A_cart_over_the_gold_is_refused()
        {
            Play(ToShop);
            ItemData sword = Get<ShopSlotUI>("Items/3").Item;
            // Three swords at 40 each total 120, over the 100 gold, so the purchase is refused and
            // neither gold nor purchases change.
            Assert.False(Get<ShopManager>("Shop").TryBuyCart(new List<(ItemData, int)> { (sword, 3) }, 120));
            Assert.Equal(100, Session.Gold);
            Assert.Empty(Session.PurchasedItems);
        }

        [Fact]
        public void Entering_the_squire_scene_again_starts_a_new_run()
        {
            Play(ToShop);
            Play("click Items/1", "click Buy");
            // Loads the squire scene directly, without going through the menu. The short wait lets
            // the load finish before the session is checked for a reset.
            SceneManager.LoadScene("SquireSelection");
            Play("wait 0.05");
            Assert.Equal(100, Session.Gold);
            Assert.Empty(Session.PurchasedItems);
            Assert.Null(Session.SelectedSquire);
        }

        [Fact]
        public void Embark_carries_the_purchases_into_the_inventory_and_tab_pauses_play()
        {
            Play(ToGame);
            Assert.Equal("Game", Engine.SceneName);
            Assert.False(Shown("InventoryPanel"));

            // Tab pauses play and opens the panel. The five knight slots hold the purchases in buy
            // order, followed by two free slots.
            Play("key tab");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(new[] { "Зелье", "Факел", "Факел", null, null }, Slots("KnightSlots", 5));
            Assert.Equal("1", Get<TextMeshProUGUI>("KnightSlots/1/3").text);

            Play("key tab");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown("InventoryPanel"));
        }

        [Fact]
        public void Number_keys_use_quick_slot_items()
        {
            Play(ToGame);
            // Key 3 uses the Факел in quick slot 3. Key 5 hits an empty slot and changes nothing.
            Play("key 3", "key 5", "key tab");
            Assert.Equal(new[] { "Зелье", "Факел", null, null, null }, Slots("KnightSlots", 5));
        }

        [Fact]
        public void Left_click_moves_between_areas_and_right_click_uses_quick_items_only()
        {
            Play(ToGame);
            // A left click moves knight slot 2's Факел to squire slot 1. A right click on a squire
            // slot does nothing, and one on knight slot 3 uses that Факел. Clicking the squire
            // slot then moves the item back into the first free knight slot.
            Play("key tab", "click KnightSlots/2", "rightclick SquireSlots/1", "rightclick KnightSlots/3");
            Assert.Equal(new[] { "Зелье", null, null, null, null }, Slots("KnightSlots", 5));
            Assert.Equal("Факел", Slots("SquireSlots", 1)[0]);

            Play("click SquireSlots/1");
            Assert.Equal(new[] { "Зелье", "Факел", null, null, null }, Slots("KnightSlots", 5));
        }

        [Fact]
        public void The_door_opens_once_after_the_dexterity_time_and_leaving_cancels()
        {
            Play(ToGame);
            // Half a second into the interaction the bar is between half and two-thirds full, and
            // the dash is blocked while it runs. Leaving the door cancels the interaction,
            // restores the dash and leaves the door shut.
            Play("touch Door", "key f", "wait 0.5");
            Assert.False(Get<CharacterDash3D>("Player").AbilityPermitted);
            float fill = Get<Image>("Fill").fillAmount;
            Assert.InRange(fill, 0.5f, 0.65f);

            Play("untouch Door", "wait 1");
            Assert.True(Get<CharacterDash3D>("Player").AbilityPermitted);
            Assert.False(Shown("InteractionBar"));
            Assert.Equal(0f, Get<Transform>("Door").eulerAngles.y);

            Play("touch Door", "key f", "wait 1");
            Assert.Equal(90f, Get<Transform>("Door").eulerAngles.y);
            // A second interaction must not turn the door further. The empty output means nothing
            // was written to the host's writer.
            Play("key f", "wait 1");
            Assert.Equal(90f, Get<Transform>("Door").eulerAngles.y);
            Assert.Equal("", _output.ToString());
        }

        [Fact]
        public void The_timer_decision_turns_true_after_its_scaled_time_in_the_state()
        {
            Play(ToGame);
            AIDecision decision = Get<AIDecision>("Enemy");
            // The six seconds spent paused must not count, so the decision is still false after
            // unpausing and turns true only after five more seconds.
            Play("key tab", "wait 6", "key tab");
            Assert.False(decision.Decide());
            Play("wait 5");
            Assert.True(decision.Decide());

            Play("state Enemy");
            Assert.False(decision.Decide());
            Play("wait 5");
            Assert.True(decision.Decide());

            // Re-entering the state restarts the timer, so two 3-second spans do not add up. The
            // decision is false 3 seconds after the last entry and true after 5.
            Play("state Enemy", "wait 3", "state Enemy", "wait 3");
            Assert.False(decision.Decide());
            Play("wait 2");
            Assert.True(decision.Decide());
        }

        [Fact]
        public void The_demo_object_turns_at_its_speed_while_play_runs()
        {
            Play(ToGame);
            float start = Get<Transform>("Spinner").eulerAngles.y;
            // Only the two unpaused seconds should turn the object. 181.5 degrees over 2 seconds
            // is about 90.75 degrees a second.
            Play("key tab", "wait 1", "key tab", "wait 2");
            Assert.Equal(start + 181.5f, Get<Transform>("Spinner").eulerAngles.y, 0.1f);
        }

        [Fact]
        public void The_inventory_fills_quick_slots_first_and_drops_what_comes_after_25()
        {
            // Of 26 items, the first 5 go to the knight's quick slots, the next 20 to the squire,
            // and the 26th is dropped.
            var items = Enumerable.Range(0, 26).Select(i => new ItemData { ItemName = i.ToString() }).ToList();
            var manager = new InventoryManager();
            manager.LoadPurchasedItems(items);
            Assert.Equal(items.Take(5), manager.Data.KnightItems);
            Assert.Equal(items.Skip(5).Take(20), manager.Data.SquireItems);
        }

        [Fact]
        public void Moves_swap_occupied_slots_and_change_nothing_when_they_cannot_happen()
        {
            // QuickMove on a full inventory and out-of-range slots -1 and 5 must raise no change.
            // Moving knight slot 0 to squire slot 0 swaps the two occupied slots.
            var items = Enumerable.Range(0, 25).Select(i => new ItemData()).ToList();
            var manager = new InventoryManager();
            manager.LoadPurchasedItems(items);
            int changes = 0;
            manager.OnInventoryChanged += () => changes++;

            manager.QuickMove(true, 0);
            manager.ActivateKnightItem(-1);
            manager.ActivateKnightItem(5);
            Assert.Equal(0, changes);
            Assert.Equal(items.Take(5), manager.Data.KnightItems);

            manager.MoveItem(true, 0, false, 0);
            Assert.Same(items[5], manager.Data.KnightItems[0]);
            Assert.Same(items[0], manager.Data.SquireItems[0]);

            // Only the move and the first use count. The second use hits an empty slot, and a move
            // from that empty slot leaves knight slot 2 unchanged.
            manager.ActivateKnightItem(1);
            manager.ActivateKnightItem(1);
            manager.MoveItem(true, 1, true, 2);
            Assert.Equal(2, changes);
            Assert.Same(items[2], manager.Data.KnightItems[2]);
        }

        [Fact]
        public void Session_dexterity_is_the_knights_plus_the_chosen_squires()
        {
            // A default PlayerConfig gives 3, a squire with dexterity 4 raises it to 7, and Reset
            // drops the squire's share.
            var session = new GameSessionData(new PlayerConfig());
            Assert.Equal(3, session.Dexterity);
            session.SelectedSquire = new SquireData { Dexterity = 4 };
            Assert.Equal(7, session.Dexterity);
            session.Reset();
            Assert.Equal(3, session.Dexterity);
        }
    }
}
