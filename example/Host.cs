// Plays the Unity player's part for the game's scripts: makes the assets and each scene's objects,
// runs the frames and turns typed commands into keys, pointer events and physics triggers.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Game.Data;
using Game.Flow;
using Game.GameScene;
using Game.Installers;
using Game.Inventory;
using Game.Shop;
using Game.SquireSelection;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Example
{
    public class Host
    {
        /// <summary>
        /// Handed to every house button as its default and selected colour; alpha is 1 through the
        /// Color constructor's default.
        /// </summary>
        private static readonly Color White = new Color(1f, 1f, 1f);
        private static readonly Color Yellow = new Color(1f, 1f, 0f);

        /// <summary>
        /// Receives the listing printed by show and every error line; Main passes the console.
        /// </summary>
        private readonly TextWriter _output;
        /// <summary>
        /// These three assets are made once per Host and outlive every scene: the config goes to
        /// the ProjectInstaller, and the database and shop inventory are passed to each build of
        /// the SquireSelection scene, so rebuilding that scene reuses the same lists.
        /// </summary>
        private readonly PlayerConfig _playerConfig = new PlayerConfig();
        private readonly ShopInventory _shopInventory = new ShopInventory();
        private readonly SquireDatabase _squireDatabase = new SquireDatabase();

        /// <summary>
        /// Set by the Application.quitting handler; once it is true, Main stops reading and Frames
        /// stops advancing.
        /// </summary>
        public bool Quit { get; private set; }

        public static void Main()
        {
            var host = new Host(Console.Out);
            string line;
            // Reading ends at the end of input or as soon as the game quits.
            while (!host.Quit && (line = Console.ReadLine()) != null)
                host.Run(line);
        }

        public Host(TextWriter output)
        {
            _output = output;
            // Engine is static, so it is cleared first; otherwise a second Host would inherit the
            // earlier roots, scene builders and quitting handlers, and creating one wipes the
            // state of any Host made before it.
            Engine.Reset();
            Application.quitting += () => Quit = true;
            _shopInventory.AvailableItems = new[] { Item("Зелье", 15), Item("Факел", 10), Item("Меч", 40) }.ToList();
            _squireDatabase.Squires = new[] { Squire("Ганс", 4, 1, 2), Squire("Ульрих", 2, 4, 3), Squire("Марта", 1, 2, 5) }.ToList();
            // Builders are registered before any load, because LoadScene throws for a name with no
            // builder; Engine.Load calls a builder only after it has cleared the old scene's
            // roots.
            Engine.Scenes["Bootstrap"] = () => Add<BootstrapLoader>(Make("Bootstrap"));
            Engine.Scenes["MainMenu"] = BuildMainMenu;
            Engine.Scenes["SquireSelection"] = BuildSquireSelection;
            Engine.Scenes["Game"] = BuildGame;

            // The project context is built before the first load and moved to the kept roots, so
            // Load, which clears only scene roots, never removes it, and Find and Show meet it
            // first; its installer gets the shared config through its private field.
            GameObject project = Make("ProjectContext");
            Add<ProjectContext>(project);
            Add<ProjectInstaller>(project, ("_playerConfig", _playerConfig));
            Object.DontDestroyOnLoad(project);
            // LoadScene only marks Bootstrap as pending, and the frame performs the load at its
            // end; because the scene name then changes, Frames adds a frame in which Bootstrap's
            // behaviours get Start and Update.
            SceneManager.LoadScene("Bootstrap");
            Frames(1);
        }

        /// <summary>
        /// Runs one typed command, then one frame, and more while a scene loads.
        /// </summary>
        public void Run(string line)
        {
            // Only the first space splits, so the argument keeps any later spaces: "click House1"
            // gives command click and argument House1, "show" gives an empty argument, and an
            // empty line becomes the unknown command ''.
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            // Every successful command advances one frame unless wait sets another count.
            int frames = 1;
            try
            {
                switch (words[0])
                {
                    case "click":
                    case "rightclick":
                        // Only click sends the left button; the Button component acts only on left
                        // clicks, so rightclick reaches only handlers that read the right button
                        // themselves.
                        var click = new PointerEventData { button = words[0] == "click" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right };
                        // Each click handler on the object gets the same event, in the order its
                        // components were added.
                        Array.ForEach(Find(argument).GetComponents<IPointerClickHandler>(), h => h.OnPointerClick(click));
                        break;
                    case "hover":
                        Array.ForEach(Find(argument).GetComponents<IPointerEnterHandler>(), h => h.OnPointerEnter(new PointerEventData()));
                        break;
                    case "unhover":
                        Array.ForEach(Find(argument).GetComponents<IPointerExitHandler>(), h => h.OnPointerExit(new PointerEventData()));
                        break;
                    case "key":
                        InputActionMap.PressKey(argument);
                        break;
                    case "touch":
                    case "untouch":
                        // The named object must carry a Collider, which is delivered by method
                        // name to the Player's OnTriggerEnter or OnTriggerExit in place of
                        // physics; in the Game scene only Player and Door have one, so touching
                        // Enemy reports an error.
                        Collider collider = Find(argument).GetComponent<Collider>() ?? throw new ArgumentException($"{argument} has no collider");
                        Find("Player").SendMessage(words[0] == "touch" ? "OnTriggerEnter" : "OnTriggerExit", collider);
                        break;
                    case "wait":
                        // Seconds become frames of 1/60 s, rounded: "wait 0.5" runs 30 frames,
                        // "wait 5" runs 300. The count ignores timeScale, so at timeScale 0.5
                        // "wait 1" moves Time.time by only 0.5. Invariant culture makes the
                        // decimal mark a dot on every machine.
                        frames = (int)Math.Round(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture) / Engine.Step);
                        break;
                    case "state":
                        // Enters the state of the object's first AIDecision directly, whatever
                        // scene is loaded.
                        Find(argument).GetComponent<AIDecision>().OnEnterState();
                        break;
                    case "show":
                        Show();
                        break;
                    default:
                        throw new ArgumentException($"unknown command '{words[0]}'");
                }
                // Reached only when the command succeeded, so a failing command runs no frame.
                Frames(frames);
            }
            catch (Exception e)
            {
                // Bad commands, missing objects, unparsable numbers and exceptions thrown by game
                // scripts during the frames all end up as one error line.
                _output.WriteLine($"error: {e.Message}");
            }
        }

        /// <summary>
        /// Runs count frames plus one more for each frame that changed the scene, so a new scene
        /// gets its first Start and Update within the same command; if that Start loads yet another
        /// scene, the count grows again. Quit stops the loop at once.
        /// </summary>
        private void Frames(int count)
        {
            for (int i = 0; i < count && !Quit; i++)
            {
                string scene = Engine.SceneName;
                Engine.Frame();
                if (Engine.SceneName != scene)
                    count++;
            }
        }

        /// <summary>
        /// An object active in the scene by name, or PARENT/N for the Nth child of PARENT, and so on.
        /// </summary>
        public GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            // The first part is searched depth-first over every object, kept roots first, and the
            // first active object of that name wins.
            GameObject found = Engine.Roots.SelectMany(All).FirstOrDefault(go => go.name == parts[0] && go.activeInHierarchy);
            foreach (string index in parts.Skip(1))
                found = found?.transform.Cast<Transform>().ElementAtOrDefault(int.Parse(index) - 1)?.gameObject;
            return found ?? throw new ArgumentException($"no object '{path}' in the scene");
        }

        /// <summary>
        /// The root followed by all its descendants, depth-first.
        /// </summary>
        private static GameObject[] All(GameObject root) =>
            new[] { root }.Concat(root.transform.Cast<Transform>().SelectMany(t => All(t.gameObject))).ToArray();

        private void Show()
        {
            _output.WriteLine($"scene {Engine.SceneName}, timeScale {Time.timeScale}");
            foreach (GameObject root in Engine.Roots)
                Show(root, "");
        }

        private void Show(GameObject go, string indent)
        {
            // An inactive object is left out together with all its children, which hides each
            // Prefabs holder and the ShopPanel until it is activated.
            if (!go.activeSelf)
                return;
            // Components for which Describe returns null are dropped; an object with none is
            // printed as its bare name.
            string[] parts = go.GetComponents<Component>().Select(Describe).Where(d => d != null).ToArray();
            _output.WriteLine(indent + go.name + (parts.Length > 0 ? ": " + string.Join(", ", parts) : ""));
            foreach (Transform child in go.transform)
                Show(child.gameObject, indent + "  ");
        }

        private static string Describe(Component component)
        {
            // The first matching case wins, so each component gives at most one text.
            switch (component)
            {
                case TextMeshProUGUI text:
                    return $"\"{text.text.Replace("\n", " / ")}\"";
                case Image image:
                    // An Image shows "hidden" when disabled, its sprite name when it has one, and
                    // its fill only below 1, e.g. fillAmount 0.25 prints "fill 0.25".
                    return $"image{(image.enabled ? "" : " hidden")} {image.color}" +
                        (image.sprite ? " " + image.sprite.name : "") + (image.fillAmount < 1f ? $" fill {image.fillAmount:0.00}" : "");
                case Button button:
                    return button.interactable ? "pressable" : "not pressable";
                // A transform is listed only once its angles differ from zero.
                case Transform transform when !transform.eulerAngles.Equals(default(Vector3)):
                    return $"rotation {transform.eulerAngles}";
                case AIDecision decision:
                    // Calls Decide, so each show reports what the decision returns at that moment.
                    return $"decision {decision.Decide()}";
                case CharacterDash3D dash:
                    return dash.AbilityPermitted ? "dash permitted" : "dash not permitted";
                default:
                    return null;
            }
        }

        private void BuildMainMenu()
        {
            // The scene context and its installer come first; Engine.Load runs the scene's
            // SceneContext after this builder returns and before it wakes the objects.
            Context<MainMenuInstaller>();
            GameObject menu = Make("MainMenu");
            // Both buttons are children of MainMenu, reachable as "Start" and "Exit" or as
            // "MainMenu/1" and "MainMenu/2".
            Add<MainMenuUI>(menu, ("_startButton", Button("Start", menu)), ("_exitButton", Button("Exit", menu)));
        }

        private void BuildSquireSelection()
        {
            Context<SquireSelectionInstaller>(("_squireDatabase", _squireDatabase), ("_shopInventory", _shopInventory));
            Add<GameStartFlowController>(Make("Flow"));
            GameObject houses = Make("Houses");
            Add<SquireSelectionManager>(Make("SquireSelection"), ("_rootObject", houses));
            // One house per squire, numbered from 1, so House1 holds Squires[0].
            for (int i = 0; i < _squireDatabase.Squires.Count; i++)
            {
                GameObject house = Make("House" + (i + 1), houses);
                // Tooltip is made before Border, so a house's first child is its Tooltip and its
                // second its Border.
                GameObject tooltip = Make("Tooltip", house);
                Add<HouseButtonUI>(house, ("_squireData", _squireDatabase.Squires[i]), ("_houseImage", house.AddComponent<Image>()),
                    ("_highlightBorder", Make("Border", house).AddComponent<Image>()),
                    ("_tooltip", Add<SquireTooltipUI>(tooltip, ("_panel", tooltip), ("_nameText", Text("Name", tooltip)), ("_statsText", Text("Stats", tooltip)))),
                    ("_defaultColor", White), ("_selectedColor", Yellow));
            }

            GameObject panel = Make("ShopPanel");
            Add<ShopManager>(Make("Shop"), ("_rootObject", panel));
            // The slot template sits under an inactive holder, so Load never wakes it and Show
            // never lists it.
            GameObject row = Make("Row", Prefabs());
            Add<ShopUI>(panel, ("_itemsContainer", Make("Items", panel).transform),
                ("_slotPrefab", Add<ShopSlotUI>(row, ("_iconImage", row.AddComponent<Image>()), ("_nameText", Text("Name", row)),
                    ("_costText", Text("Cost", row)), ("_countText", Text("Count", row)))),
                ("_goldText", Text("Gold", panel)), ("_totalCostText", Text("Total", panel)),
                ("_buyButton", Button("Buy", panel)), ("_resetButton", Button("Reset", panel)), ("_embarkButton", Button("Embark", panel)));
            // Deactivated during the build, before anything is awake, so no OnDisable is sent and
            // Load does not wake the panel's behaviours; they first wake when the panel is
            // activated.
            panel.SetActive(false);
            Add<EmbarkManager>(Make("EmbarkManager"));
        }

        private void BuildGame()
        {
            Context<GameSceneInstaller>();
            GameObject inventory = Make("Inventory");
            GameObject root = Make("InventoryPanel", inventory);
            // Make always creates a new root, so this scene gets its own inactive holder for the
            // inventory slot template.
            GameObject slot = Make("Slot", Prefabs());
            Add<InventoryUI>(inventory, ("_rootPanel", root), ("_knightSlotsContainer", Make("KnightSlots", root).transform),
                ("_squireSlotsContainer", Make("SquireSlots", root).transform),
                ("_slotPrefab", Add<InventorySlotUI>(slot, ("_iconImage", Make("Icon", slot).AddComponent<Image>()),
                    ("_emptyBackground", Make("Background", slot).AddComponent<Image>()), ("_hotkeyText", Text("Hotkey", slot)))));
            Add<InventoryInput>(inventory);
            Add<GameSessionLoader>(Make("SessionLoader"));

            GameObject ui = Make("InteractionUI");
            GameObject bar = Make("InteractionBar", ui);
            Add<InteractionUI>(ui, ("_root", bar), ("_backgroundImage", Make("Background", bar).AddComponent<Image>()),
                ("_fillImage", Make("Fill", bar).AddComponent<Image>()));

            GameObject player = Make("Player");
            player.AddComponent<Collider>();
            Add<InteractionController>(player);
            Add<CharacterDash3D>(player);
            GameObject door = Make("Door");
            // Door carries a Collider, which touch and untouch require; Enemy and Spinner have
            // none.
            door.AddComponent<Collider>();
            Add<Door>(door);
            GameObject enemy = Make("Enemy");
            // Fields set by name: a timer of 5 on the enemy, and on the spinner a Y speed of 90
            // with a global speed of 1.
            Add<AIDecisionTimer>(enemy, ("_timer", 5f));
            Add<Brain>(enemy);
            Add<Demo_TurningAround>(Make("Spinner"), ("rotSpeed_Y", 90f), ("globalSpeed", 1f));
        }

        private static GameObject Make(string name, GameObject parent = null)
        {
            // Each new object registers itself as a scene root; SetParent then takes it out of the
            // root list and puts it under its parent.
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>
        /// An inactive holder, so that prefabs stay out of what the scene shows.
        /// </summary>
        private static GameObject Prefabs()
        {
            GameObject holder = Make("Prefabs");
            holder.SetActive(false);
            return holder;
        }

        private static void Context<T>(params (string, object)[] fields) where T : MonoInstaller, new()
        {
            GameObject context = Make("SceneContext");
            Add<SceneContext>(context);
            Add<T>(context, fields);
        }

        private static Button Button(string name, GameObject parent) => Make(name, parent).AddComponent<Button>();

        private static TextMeshProUGUI Text(string name, GameObject parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();

        /// <summary>
        /// Adds the component and sets its serialized fields by name, as Unity's loader does.
        /// </summary>
        private static T Add<T>(GameObject go, params (string Name, object Value)[] fields) where T : Component, new()
        {
            // AddComponent sends no messages here, and during a load Engine defers waking until
            // the builder returns, so these fields are in place before Awake.
            T component = go.AddComponent<T>();
            foreach ((string name, object value) in fields)
                typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
            return component;
        }

        /// <summary>
        /// The name goes to both the asset name and ItemName, and the icon sprite carries it too,
        /// so Show prints the item name after an icon's colour.
        /// </summary>
        private static ItemData Item(string name, int cost) =>
            new ItemData { name = name, ItemName = name, Cost = cost, Icon = new Sprite { name = name } };

        private static SquireData Squire(string name, int strength, int dexterity, int wisdom) =>
            new SquireData { name = name, SquireName = name, Strength = strength, Dexterity = dexterity, Wisdom = wisdom };

        /// <summary>
        /// The AI brain's part: enters the Enemy's state when the scene starts.
        /// </summary>
        private class Brain : MonoBehaviour
        {
            private void Start() => GetComponent<AIDecision>().OnEnterState();
        }
    }
}
