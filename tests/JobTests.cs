/*
 * Tests the beast stats model and its reveal panel, the choice menu, stat tracking and renown, and
 * the shader camera, hover popup and tap popup. Scene tests build objects through Scene helpers,
 * advance time with Engine.RunFrame and compare the text that Scene.Read joins from the views.
 * StatTrackingTests builds no objects, so it does not derive from EngineTest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Data;
using BeastBreaker.Effects;
using BeastBreaker.Example;
using BeastBreaker.Shared;
using BeastBreaker.Shared.StatTracking;
using BeastBreaker.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeastBreaker.Tests
{
    /// <summary>
    /// Destroys every object that a test made, so the next test starts from an empty scene.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and calls Dispose when that test ends, whether
        /// it passed or failed.
        /// </summary>
        public void Dispose()
        {
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                Object.Destroy(go);
        }
    }

    public class BeastTests : EngineTest
    {
        [Fact]
        public void StatsFromAnIdentityAddTheFlooredGrowthToEachBase()
        {
            // Each stat is its base plus the per-level growth times level 3, floored: strength 5 +
            // floor(4.5) = 9, defense 4 + floor(2.7) = 6, aggro 2 + floor(3) = 5.
            BeastStats stats = new BeastStats(new BeastIdentity { baseStr = 5, strPerLevel = 1.5f, baseDef = 4, defPerLevel = 0.9f, baseAgg = 2, aggPerLevel = 1 }, 3);

            Assert.Equal(new[] { 3, 9, 6, 5 }, new[] { stats.level.value, stats.strength.value, stats.defense.value, stats.aggro.value });
            Assert.Empty(stats.modifiers);
        }

        [Fact]
        public void PanelRevealsPieceByPieceAndKeepsNothingOfAnEarlierBeast()
        {
            BeastStatsView panel = Scene.BuildBeastPanel();
            // The panel shows these four in a different order from the one they are passed in: 2,
            // 7, 6, 3 reads back as "2 3 7 6".
            BeastStats stats = new BeastStats(2, 7, 6, 3);
            stats.modifiers.Add(new BeastModifier { type = BeastModifier.Type.StrongVsCondition, conditionType = BeastConditionType.Slow });
            stats.modifiers.Add(new BeastModifier { type = BeastModifier.Type.WeakVsCondition, conditionType = BeastConditionType.Stun });
            BeastElement fire = Scene.Element("Fire");

            panel.SetBeastStats("Ash", stats, fire, revealAll: false);
            // When nothing is revealed, only the name shows. The element falls back to Unknown
            // with its own icon and banner, and each stat and modifier reads ???.
            Assert.Equal("Ash | Unknown Unknown-icon Unknown-banner | ??? ??? ??? ??? | ???, ???", Scene.Read(panel));
            panel.RevealElement();
            Assert.Equal("Ash | Fire Fire-icon Fire-banner | ??? ??? ??? ??? | ???, ???", Scene.Read(panel));
            panel.RevealStats();
            Assert.Equal("Ash | Fire Fire-icon Fire-banner | 2 3 7 6 | ???, ???", Scene.Read(panel));
            panel.RevealModifier(1);
            Assert.Equal("Ash | Fire Fire-icon Fire-banner | 2 3 7 6 | ???, Weak vs Stun", Scene.Read(panel));
            // Setting the same beast again with revealAll shows every modifier, including the
            // first one, which was never revealed by index.
            panel.SetBeastStats("Ash", stats, fire, revealAll: true);
            Assert.Equal("Ash | Fire Fire-icon Fire-banner | 2 3 7 6 | Strong vs Slow, Weak vs Stun", Scene.Read(panel));

            BeastStats second = new BeastStats(1, 1, 1, 1);
            // A modifier of type None reads as "error" once it is revealed.
            second.modifiers.Add(new BeastModifier { type = BeastModifier.Type.None });
            // Switching beasts hides every piece again, and the second modifier line left over
            // from Ash goes away.
            panel.SetBeastStats("Mud", second, Scene.Element("Earth"), revealAll: false);
            Assert.Equal("Mud | Unknown Unknown-icon Unknown-banner | ??? ??? ??? ??? | ???", Scene.Read(panel));
            panel.RevealAll();
            Assert.Equal("Mud | Earth Earth-icon Earth-banner | 1 1 1 1 | error", Scene.Read(panel));
            // Ash used two modifier views, and only one may stay active for Mud.
            Assert.Single(Object.FindObjectsOfType<BeastModifierView>(), view => view.gameObject.activeInHierarchy);
        }
    }

    public class ChoiceMenuTests : EngineTest
    {
        /// <summary>
        /// Each choice's callback appends its own text here, so the list shows which callbacks ran
        /// and in what order.
        /// </summary>
        private readonly List<string> calls = new List<string>();

        [Fact]
        public void PickRunsItsCallbackOnceCompletesAndHidesTheMenu()
        {
            ChoiceViewController menu = Scene.BuildChoiceMenu();

            Task task = menu.ResolveChoices("Attack?", new[] { Record("Bite"), Record("Claw") });
            Engine.RunFrame();
            Assert.Equal("active True | Attack? | Bite, Claw", Scene.Read(menu));
            Assert.False(task.IsCompleted);

            // Index 1 is Claw. After two frames its callback has run once, the task has completed
            // and the menu is inactive, but the title and choice texts are kept.
            Scene.Click(menu, 1);
            Engine.RunFrame();
            Engine.RunFrame();
            Assert.Equal(new[] { "Claw" }, calls);
            Assert.True(task.IsCompleted);
            Assert.Equal("active False | Attack? | Bite, Claw", Scene.Read(menu));
        }

        [Fact]
        public void DisabledChoiceCannotBeClickedAndReusedViewsRunOnlyTheLaterMenusCallbacks()
        {
            ChoiceViewController menu = Scene.BuildChoiceMenu();

            Task first = menu.ResolveChoices("Attack?", new[] { Record("Bite"), Record("Claw"), Record("Roar", false) });
            List<ChoiceView> views = menu.choicePool.GetAll<ChoiceView>();
            Assert.Equal("active True | Attack? | Bite, Claw, Roar (off)", Scene.Read(menu));
            // Clicking the disabled Roar runs no callback and leaves the task pending.
            Scene.Click(menu, 2);
            Engine.RunFrame();
            Assert.Empty(calls);
            Assert.False(first.IsCompleted);
            Scene.Click(menu, 0);
            Engine.RunFrame();

            Task second = menu.ResolveChoices("Flee?", new[] { Record("Run"), Record("Stay") });
            // The second menu puts its two choices on the first two pooled views, in order. The
            // third view, which showed Roar, is no longer active.
            Assert.Equal(views.Take(2), menu.choicePool.GetAll<ChoiceView>());
            Assert.Equal(2, Object.FindObjectsOfType<ChoiceView>().Count(view => view.gameObject.activeInHierarchy));
            Scene.Click(menu, 1);
            Engine.RunFrame();
            // The view that showed Claw now runs only Stay, so the first menu's listeners did not
            // carry over to the reused view.
            Assert.Equal(new[] { "Bite", "Stay" }, calls);
            Assert.True(second.IsCompleted);
        }

        /// <summary>
        /// Choices are enabled unless told otherwise.
        /// </summary>
        private Choice Record(string text, bool enabled = true)
        {
            return new Choice(text, () => calls.Add(text), enabled);
        }
    }

    public class StatTrackingTests
    {
        [Fact]
        public void RenownIsTheFlooredPercentageOfTheBaseFromTrackedAmounts()
        {
            StatTracker<BattleStatId> tracker = new StatTracker<BattleStatId>();
            tracker.RegisterStat(BattleStatId.TurnsPlayed, "Turns played", 0.05f);
            // The calculator takes the place of the factor of 1. With the factor, two cores would
            // give 500 rather than 47.
            tracker.RegisterStat(BattleStatId.CoresDestroyed, "Cores destroyed", 1, calculator: data => data.amount * 0.095f);
            tracker.ModifyStat(BattleStatId.TurnsPlayed, 3);
            tracker.ModifyStat(BattleStatId.TurnsPlayed, 1);
            tracker.ModifyStat(BattleStatId.CoresDestroyed, 2);

            BattleData battle = new BattleData { stats = tracker.allStats.ToArray(), endCondition = EndCondition.BeastDefeated };
            // Renown is the floored base times the stat's fraction. For turns, 3 + 1 = 4, times
            // 0.05 gives 0.2, and 250 × 0.2 = 50. For cores, 2 × 0.095 = 0.19, and 250 × 0.19 =
            // 47.5, floored to 47. The results follow registration order.
            Assert.Equal(new[] { 50, 47 }, battle.stats.Select(data => data.CalculateRenown(250)));
        }

        [Fact]
        public void UnregisteredIdIsLoggedAndIgnoredAndASecondRegistrationThrows()
        {
            StatTracker<TrackingStatId> tracker = new StatTracker<TrackingStatId>();
            tracker.RegisterStat(TrackingStatId.BeastTraitsDiscovered, "Traits discovered", 0.1f);
            // The complaint about an unregistered stat goes to Console.Error. The test captures
            // that stream in a StringWriter and restores the real one in finally, even if
            // ModifyStat throws.
            TextWriter standardError = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                // CompanionsUsed was never registered: the call logs and returns, without throwing
                // and without adding the stat.
                tracker.ModifyStat(TrackingStatId.CompanionsUsed, 2);
            }
            finally
            {
                Console.SetError(standardError);
            }

            Assert.Contains("CompanionsUsed is not registered", log.ToString());
            Assert.Null(tracker.GetStat(TrackingStatId.CompanionsUsed));
            Assert.Single(tracker.allStats);
            Assert.Throws<ArgumentException>(() => tracker.RegisterStat(TrackingStatId.BeastTraitsDiscovered, "Traits discovered", 0.1f));
        }
    }

    public class ViewTests : EngineTest
    {
        [Fact]
        public void ShaderCamFeedsMaterialsAndFollowsTheParentsFieldOfView()
        {
            // The render texture takes the screen size, 800 by 600, with a 24-bit depth buffer.
            Screen.SetResolution(800, 600, false);
            ShaderCam shaderCam = Scene.BuildShaderCam();
            RenderTexture texture = shaderCam.cam.targetTexture;
            Assert.Equal((800, 600, 24), (texture.width, texture.height, texture.depth));
            Assert.Same(texture, shaderCam.matBlock.GetTexture("RenderTex"));

            shaderCam.parentCam.fieldOfView = 40;
            // One frame is enough for the shader camera to copy its parent's field of view.
            Engine.RunFrame();
            Assert.Equal(40, shaderCam.cam.fieldOfView);

            ShaderCamMaterial material = Scene.BuildShaderMaterial();
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            material.GetComponent<Renderer>().GetPropertyBlock(block);
            Assert.True(material.enabled);
            Assert.Same(texture, block.GetTexture("RenderTex"));

            Object.Destroy(shaderCam.parentCam.gameObject);
            // Once the parent camera's object is destroyed, a material built afterwards comes up
            // disabled.
            Assert.False(Scene.BuildShaderMaterial().enabled);
        }

        [Fact]
        public void HoverPopupPutsOneEdgeOnItsPointAndLivesWhileSummoned()
        {
            Transform canvas = Scene.BuildCanvas(out Transform point);
            foreach (HoverPopup.AttachDirection direction in Enum.GetValues<HoverPopup.AttachDirection>())
                Scene.BuildHoverPopup(canvas, direction).AttachTo(point);
            Vector2[] placed = Object.FindObjectsOfType<HoverPopup>().Select(popup => popup.GetComponent<RectTransform>().anchoredPosition).ToArray();
            // Each direction sets its popup at a different offset from the same point. The
            // expected list is in the order the popups were built.
            Assert.Equal(new[] { new Vector2(50, 20), new Vector2(150, 20), new Vector2(-50, 20), new Vector2(50, -30), new Vector2(50, 70) }, placed);

            HoverPopup hover = Scene.BuildHoverPopup(canvas, HoverPopup.AttachDirection.LeftSide);
            hover.AttachTo(point);
            // The popup is summoned and then the pointer enters, so calling Dismiss while the
            // pointer is over it does not remove it.
            hover.Summon();
            hover.OnPointerEnter(new PointerEventData());
            hover.Dismiss();
            point.localPosition = new Vector3(70, 30, 0);
            // After the point moves, one frame places the popup at (170, 30), so it follows its
            // point each frame.
            Engine.RunFrame();
            // Unity's == with null is true for a destroyed object, so these checks tell whether
            // the popup still exists.
            Assert.True(hover != null);
            Assert.Equal(new Vector2(170, 30), hover.GetComponent<RectTransform>().anchoredPosition);
            hover.OnPointerExit(new PointerEventData());
            // Once the pointer has left a dismissed popup, one frame is enough to destroy it.
            Engine.RunFrame();
            Assert.True(hover == null);
        }

        [Fact]
        public void PopupShowsItsTextUntilTheNextTap()
        {
            Popup popup = Scene.BuildPopup();
            Assert.All(popup.gameObjects, go => Assert.False(go.activeSelf));

            popup.ShowPopup("Beast fled");
            Engine.RunFrame();
            Assert.Equal("Beast fled", popup.textField.text);
            Assert.All(popup.gameObjects, go => Assert.True(go.activeSelf));

            // This press is the tap that closes the popup, and one frame later every object is
            // inactive again.
            Input.PressMouse(new Vector3(400, 300, 0));
            Engine.RunFrame();
            Assert.All(popup.gameObjects, go => Assert.False(go.activeSelf));
        }
    }
}
