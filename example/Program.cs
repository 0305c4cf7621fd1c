// The start. The code is engine scripts, so this does the engine's part on the stand-ins in
// stubs/: it builds the objects as a scene would hold them, runs frames and acts as the player,
// and prints what the views show after each step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Data;
using BeastBreaker.Effects;
using BeastBreaker.Expedition;
using BeastBreaker.Resources;
using BeastBreaker.Shared;
using BeastBreaker.Shared.StatTracking;
using BeastBreaker.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace BeastBreaker.Example
{
    /// <summary>
    /// Builds each view with its parts, as a scene holds them. Prefabs are inactive objects.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Creates the object with any extra component types, parents it, then adds T. The stub's
        /// SetParent keeps the world position, so a new object at the origin under a parent at
        /// (100, 100) gets a local position of (-100, -100). T is added after parenting, so a
        /// Behaviour gets Awake and OnEnable at once only if the parent chain is active. A null
        /// parent leaves the object at the root.
        /// </summary>
        public static T Add<T>(string name, Component parent, params Type[] components) where T : Component
        {
            GameObject go = new GameObject(name, components);
            go.transform.SetParent(parent?.transform);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The sprites are named after the element, such as "Fire-icon" and "Fire-banner". This
        /// lets Read show which element's sprites the panel is displaying.
        /// </summary>
        public static BeastElement Element(string name)
        {
            return new BeastElement { displayName = name, icon = new Sprite { name = name + "-icon" }, banner = new Sprite { name = name + "-banner" } };
        }

        /// <summary>
        /// Wires every field that Read later dereferences: the name, the element's text and images,
        /// four resource views and the modifier pool. A field left unset here would make Read
        /// throw.
        /// </summary>
        public static BeastStatsView BuildBeastPanel()
        {
            BeastStatsView panel = Add<BeastStatsView>("BeastPanel", null);
            panel.nameField = Add<TextMeshPro>("Name", panel);
            BeastElementView element = panel.elementView = Add<BeastElementView>("Element", panel);
            element.nameField = Add<TextMeshPro>("ElementName", element);
            element.icon = Add<Image>("Icon", element);
            element.banner = Add<Image>("Banner", element);
            panel.levelView = AddResourceView("Level", panel);
            panel.aggView = AddResourceView("Aggro", panel);
            panel.strView = AddResourceView("Strength", panel);
            panel.defView = AddResourceView("Defense", panel);
            // Built as a parentless root, so its view is awoken as soon as it is added. AddPool
            // then deactivates it, and each copy the pool makes starts inactive until Spawn turns
            // it on.
            BeastModifierView modifier = Add<BeastModifierView>("ModifierPrefab", null);
            modifier.textField = Add<TextMeshPro>("Text", modifier);
            panel.modifierPool = AddPool("Modifiers", panel, modifier);
            panel.unknownElement = Element("Unknown");
            return panel;
        }

        /// <summary>
        /// The menu starts hidden. The prefab's button calls ChoiceView.OnClick, as wired in a scene.
        /// </summary>
        public static ChoiceViewController BuildChoiceMenu()
        {
            ChoiceViewController menu = Add<ChoiceViewController>("ChoiceMenu", null);
            menu.titleLabel = Add<TextMeshPro>("Title", menu);
            ChoiceView choice = Add<ChoiceView>("ChoicePrefab", null);
            choice.text = Add<TextMeshPro>("Text", choice);
            choice.button = choice.gameObject.AddComponent<Button>();
            // The listener is added to the prefab itself. Instantiate points event listeners aimed
            // into the original at the copy, so each spawned choice should call its own OnClick
            // rather than the prefab's.
            choice.button.onClick.AddListener(choice.OnClick);
            menu.choicePool = AddPool("Choices", menu, choice);
            // Hidden last, after the fields and pool are set; the root was active until now, so
            // the menu was awoken when added.
            menu.gameObject.SetActive(false);
            return menu;
        }

        public static ShaderCam BuildShaderCam()
        {
            Camera parentCam = Add<Camera>("MainCamera", null);
            Camera cam = Add<Camera>("ShaderCam", parentCam);
            // The ShaderCam sits on the child camera, whose transform parent is MainCamera. Main
            // later changes and destroys that parent camera through shaderCam.parentCam.
            return cam.gameObject.AddComponent<ShaderCam>();
        }

        public static ShaderCamMaterial BuildShaderMaterial()
        {
            Renderer renderer = Add<Renderer>("Water", null);
            // The Renderer is added first, so it already exists when ShaderCamMaterial is awoken
            // at AddComponent on this active root.
            return renderer.gameObject.AddComponent<ShaderCamMaterial>();
        }

        public static HoverPopup BuildHoverPopup(Transform canvas, HoverPopup.AttachDirection direction)
        {
            // Passing RectTransform makes it the object's transform in place of a plain Transform.
            // GetComponent<RectTransform> and anchoredPosition rely on that. The 200 by 100 size
            // becomes rect.width and rect.height.
            HoverPopup popup = Add<HoverPopup>("HoverPopup", canvas, typeof(RectTransform));
            popup.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
            popup.attachDirection = direction;
            return popup;
        }

        /// <summary>
        /// A canvas with a point at (50, 20) in its space for pop-ups to attach to.
        /// </summary>
        public static Transform BuildCanvas(out Transform attachPoint)
        {
            Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
            canvas.position = new Vector3(100, 100, 0);
            // The point starts at the world origin, so parenting first gives it (-100, -100).
            // Setting the local position then gives (50, 20) locally, which is (150, 120) in world
            // space.
            attachPoint = new GameObject("AttachPoint").transform;
            attachPoint.SetParent(canvas);
            attachPoint.localPosition = new Vector3(50, 20, 0);
            return canvas;
        }

        public static Popup BuildPopup()
        {
            GameObject go = new GameObject("Popup");
            // Deactivated before Popup is added, so Popup's Awake waits until textField and
            // gameObjects are set. SetActive(true) then sends Awake and OnEnable through
            // Propagate.
            go.SetActive(false);
            Popup popup = go.AddComponent<Popup>();
            popup.textField = Add<TextMeshPro>("Text", popup);
            popup.gameObjects = new List<GameObject> { Add<Image>("Backdrop", popup).gameObject, popup.textField.gameObject };
            go.SetActive(true);
            return popup;
        }

        /// <summary>
        /// What the panel shows: name | element and sprites | level aggro strength defense | modifiers.
        /// </summary>
        public static string Read(BeastStatsView panel)
        {
            BeastElementView element = panel.elementView;
            // GetAll lists only the copies spawned now, in spawn order; despawned ones drop out.
            string modifiers = string.Join(", ", panel.modifierPool.GetAll<BeastModifierView>().Select(view => view.textField.text));
            return $"{panel.nameField.text} | {element.nameField.text} {element.icon.sprite.name} {element.banner.sprite.name} | "
                + $"{panel.levelView.textField.text} {panel.aggView.textField.text} {panel.strView.textField.text} {panel.defView.textField.text} | {modifiers}";
        }

        public static string Read(ChoiceViewController menu)
        {
            // A choice whose button is not interactable is marked " (off)". activeSelf shows
            // whether the menu is hidden.
            IEnumerable<string> choices = menu.choicePool.GetAll<ChoiceView>().Select(view => view.text.text + (view.button.interactable ? "" : " (off)"));
            return $"active {menu.gameObject.activeSelf} | {menu.titleLabel.text} | {string.Join(", ", choices)}";
        }

        public static void Click(ChoiceViewController menu, int index)
        {
            // The index counts the pool's spawned copies in spawn order. An index past the end
            // throws ArgumentOutOfRangeException from the list indexer.
            menu.choicePool.GetAll<ChoiceView>()[index].button.OnPointerClick(new PointerEventData());
        }

        private static ResourceView AddResourceView(string name, Component parent)
        {
            ResourceView view = Add<ResourceView>(name, parent);
            view.textField = Add<TextMeshPro>("Value", view);
            return view;
        }

        private static PrefabPool AddPool(string name, Component owner, Component prefab)
        {
            // Deactivating the prefab keeps RunFrame from sending it Update. Instantiate gives
            // copies the original's activeSelf, so they stay off until Spawn activates them.
            prefab.gameObject.SetActive(false);
            PrefabPool pool = Add<PrefabPool>(name, owner);
            pool.prefab = prefab.gameObject;
            return pool;
        }
    }

    /// <summary>
    /// Plays each job once as the player would and prints what the views show.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            BeastIdentity identity = new BeastIdentity { baseStr = 5, strPerLevel = 1.5f, baseDef = 4, defPerLevel = 1, baseAgg = 2, aggPerLevel = 0.5f };
            BeastStats stats = new BeastStats(identity, 3);
            // The four values print in the order level, strength, defense, aggro, as the line
            // below reads them.
            BeastStats raw = new BeastStats(2, 7, 6, 3);
            Console.WriteLine($"1. Level 3, str 5 + 1.5, def 4 + 1, agg 2 + 0.5 a level: {stats.strength.value} {stats.defense.value} {stats.aggro.value}; raw: {raw.level.value} {raw.strength.value} {raw.defense.value} {raw.aggro.value}");

            Console.WriteLine("2. Beast panel");
            BeastStatsView panel = Scene.BuildBeastPanel();
            // Modifiers are added before SetBeastStats so the panel has them when it is first
            // filled.
            stats.modifiers.Add(new BeastModifier { type = BeastModifier.Type.StrongVsCondition, conditionType = BeastConditionType.Slow });
            stats.modifiers.Add(new BeastModifier { type = BeastModifier.Type.WeakVsCondition, conditionType = BeastConditionType.Stun });
            BeastElement fire = Scene.Element("Fire");
            panel.SetBeastStats("Emberhound", stats, fire, revealAll: false);
            Print("hidden", Scene.Read(panel));
            panel.RevealElement();
            Print("RevealElement", Scene.Read(panel));
            panel.RevealStats();
            Print("RevealStats", Scene.Read(panel));
            panel.RevealModifier(1);
            Print("RevealModifier(1)", Scene.Read(panel));
            // The same panel and stats are filled again with revealAll set, then reused for a
            // different beast. This shows what carries over between calls.
            panel.SetBeastStats("Emberhound", stats, fire, revealAll: true);
            Print("revealAll", Scene.Read(panel));
            BeastStats second = new BeastStats(1, 2, 3, 4);
            second.modifiers.Add(new BeastModifier { type = BeastModifier.Type.None });
            panel.SetBeastStats("Mudcrawler", second, Scene.Element("Earth"), revealAll: false);
            Print("second beast", Scene.Read(panel));
            panel.RevealAll();
            Print("RevealAll, modifier None", Scene.Read(panel));

            Console.WriteLine("3. Choice menu");
            ChoiceViewController menu = Scene.BuildChoiceMenu();
            // The third choice is built disabled. The loop below clicks it first, then the enabled
            // "Claw".
            Task task = menu.ResolveChoices("Attack?", new[] { Say("Bite"), Say("Claw"), Say("Roar", false) });
            // Each RunFrame sends Update and then runs frame-loop waits. task.IsCompleted is read
            // only after a frame so that resumed code has had its chance to run.
            Engine.RunFrame();
            Print("opened, a frame", $"{Scene.Read(menu)}; done {task.IsCompleted}");
            foreach (int index in new[] { 2, 1 })
            {
                Scene.Click(menu, index);
                Engine.RunFrame();
                Print($"clicked choice {index}, a frame", $"{Scene.Read(menu)}; done {task.IsCompleted}");
            }
            // The same menu and pool are reused for a second question, read before any frame runs.
            task = menu.ResolveChoices("Flee?", new[] { Say("Run"), Say("Stay") });
            Print("second menu", Scene.Read(menu));
            Scene.Click(menu, 0);
            Engine.RunFrame();
            Print("clicked choice 0, a frame", $"{Scene.Read(menu)}; done {task.IsCompleted}");

            Console.WriteLine("4. Stat tracking, renown of 250");
            StatTracker<BattleStatId> battleTracker = new StatTracker<BattleStatId>();
            battleTracker.RegisterStat(BattleStatId.TurnsPlayed, "Turns played", 0.05f);
            battleTracker.RegisterStat(BattleStatId.CoresDestroyed, "Cores destroyed", 0, calculator: data => data.amount * 0.095f);
            battleTracker.ModifyStat(BattleStatId.TurnsPlayed, 4);
            battleTracker.ModifyStat(BattleStatId.CoresDestroyed, 2);
            // PickupsCollected was never registered. GetStat may return null for it, which the ?.
            // and ?? turn into "null".
            battleTracker.ModifyStat(BattleStatId.PickupsCollected, 1);
            Print("unregistered PickupsCollected after ModifyStat", battleTracker.GetStat(BattleStatId.PickupsCollected)?.amount.ToString() ?? "null");
            StatTracker<TrackingStatId> trackingTracker = new StatTracker<TrackingStatId>();
            trackingTracker.RegisterStat(TrackingStatId.BeastTraitsDiscovered, "Traits discovered", 0.1f);
            trackingTracker.ModifyStat(TrackingStatId.BeastTraitsDiscovered, 3);
            try
            {
                // A second registration of the same id. Only an ArgumentException is caught, and
                // nothing prints for this step unless one is thrown.
                trackingTracker.RegisterStat(TrackingStatId.BeastTraitsDiscovered, "Traits discovered", 0.1f);
            }
            catch (ArgumentException e)
            {
                Print("registered twice", e.GetType().Name);
            }
            // Battle stats print first, then tracking stats, each renown computed with 250 as the
            // argument.
            foreach (StatData data in battleTracker.allStats.Concat(trackingTracker.allStats))
                Print(data.name, $"{data.amount}, percentage {data.CalculatePercentage()}, renown {data.CalculateRenown(250)}");

            BattleData battle = new BattleData { stats = battleTracker.allStats.ToArray(), endCondition = EndCondition.BeastDefeated };
            TrackingData tracking = new TrackingData { beastIdentity = identity, beastStats = stats, essenceType = EssenceType.Poison, stats = trackingTracker.allStats.ToArray() };
            RegionStats region = new RegionStats();
            Console.WriteLine("5. Records");
            Print("battle", $"{battle.endCondition}, renown {battle.stats.Sum(data => data.CalculateRenown(250))}; tracking: {tracking.essenceType} {tracking.essenceStrength}, {tracking.stats.Length} stat");
            // Counts consumable slots holding null and reports whether beastBuffs is null, both on
            // a freshly constructed RegionStats.
            Print("region", $"{region.materials.value} {region.recon.value} {region.crystals.value} {region.turns.value}, {region.consumables.Count(item => item == null)} empty slots, {region.attackType}, {region.essence}, buffs null {region.beastBuffs == null}");

            Console.WriteLine("6. Shader camera, screen 800 x 600");
            // Sets Screen.width and height to 800 and 600 before the camera is built, since
            // renderTex is read right after building with no frame run.
            Screen.SetResolution(800, 600, false);
            ShaderCam shaderCam = Scene.BuildShaderCam();
            RenderTexture texture = shaderCam.renderTex;
            Print("texture", $"{texture.width} x {texture.height}, depth {texture.depth}, in its block {shaderCam.matBlock.GetTexture("RenderTex") == texture}");
            shaderCam.parentCam.fieldOfView = 40;
            // The parent's field of view is changed first. The frame gives Update a chance to run
            // before the child camera's value is printed.
            Engine.RunFrame();
            ShaderCamMaterial material = Scene.BuildShaderMaterial();
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            // GetPropertyBlock copies the renderer's textures into the block, so the comparison
            // checks what was set on the renderer.
            material.GetComponent<Renderer>().GetPropertyBlock(block);
            Print("parent's view 40, a frame", $"{shaderCam.cam.fieldOfView}; material enabled {material.enabled}, texture on its renderer {block.GetTexture("RenderTex") == texture}");
            // Destroy runs outside a frame, so the kill is immediate. It reaches the child
            // ShaderCam object and removes both from the live list that FindObjectsOfType
            // searches.
            Object.Destroy(shaderCam.parentCam.gameObject);
            Print("a material with no ShaderCam", $"enabled {Scene.BuildShaderMaterial().enabled}");

            Console.WriteLine("7. Hover pop-up 200 x 100, point at (50, 20) in the canvas");
            Transform canvas = Scene.BuildCanvas(out Transform point);
            // Each direction gets its own new pop-up; they all stay on the canvas. Each starts at
            // local (-100, -100) before AttachTo, and the attach point is at world (150, 120).
            foreach (HoverPopup.AttachDirection direction in Enum.GetValues<HoverPopup.AttachDirection>())
            {
                HoverPopup placed = Scene.BuildHoverPopup(canvas, direction);
                placed.AttachTo(point);
                Print(direction.ToString(), placed.GetComponent<RectTransform>().anchoredPosition.ToString());
            }
            HoverPopup hover = Scene.BuildHoverPopup(canvas, HoverPopup.AttachDirection.Center);
            hover.AttachTo(point);
            hover.Summon();
            hover.OnPointerEnter(new PointerEventData());
            hover.Dismiss();
            // Moved to world (170, 130) before the frame, to show whether the dismissed but
            // hovered pop-up still follows its point.
            point.localPosition = new Vector3(70, 30, 0);
            Engine.RunFrame();
            // hover != null uses the engine's overloaded ==, so a destroyed pop-up would read as
            // null here.
            Print("summoned, hovered, dismissed, point moved, a frame", $"alive {hover != null} at {hover.GetComponent<RectTransform>().anchoredPosition}");
            hover.OnPointerExit(new PointerEventData());
            // Destroy called inside a frame is deferred to the end of RunFrame, so the check comes
            // after the frame.
            Engine.RunFrame();
            Print("pointer left, a frame", $"destroyed {hover == null}");

            Console.WriteLine("8. Message pop-up");
            Popup popup = Scene.BuildPopup();
            Print("awake", Read(popup));
            popup.ShowPopup("Beast fled");
            Engine.RunFrame();
            Print("ShowPopup, a frame", Read(popup));
            // Screen centre of 800 by 600. The press counts only in the next RunFrame, where
            // GetMouseButtonDown(0) is true; it is cleared when that frame ends.
            Input.PressMouse(new Vector3(400, 300, 0));
            Engine.RunFrame();
            Print("a tap", Read(popup));
        }

        private static void Print(string step, string shown)
        {
            // Indented two spaces under the numbered step headings.
            Console.WriteLine($"  {step}: {shown}");
        }

        private static Choice Say(string text, bool enabled = true)
        {
            // The callback prints its own "callback" line. The output therefore shows which
            // choice's callback ran and where it falls among the step lines.
            return new Choice(text, () => Print("callback", text), enabled);
        }

        private static string Read(Popup popup)
        {
            // Prints the quoted text, then activeSelf for each listed object in list order:
            // backdrop first, then text.
            return $"\"{popup.textField.text}\", shown {string.Join(", ", popup.gameObjects.Select(go => go.activeSelf))}";
        }
    }
}
