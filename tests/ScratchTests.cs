using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class ScratchTests : SceneTest
    {
        readonly ITestOutputHelper o;
        public ScratchTests(ITestOutputHelper o) { this.o = o; }
        void P(string s) => o.WriteLine(s);
        string State()
        {
            var p = GameObject.FindGameObjectWithTag("PlayerContainer");
            var body = p.transform.Find("Player");
            return $"t={Time.time:F2} ts={Time.timeScale} x={p.transform.position.x:F2} y={body.position.y:F2} score={GameObject.FindGameObjectWithTag("Main").GetComponent<UiManager>().GetPanel<PanelInGame>(UiPanelType.InGame).scoreLabel.text}";
        }

        [Fact]
        public void Flows()
        {
            PlayerPrefs.SetInt("isTutorial2Done", 1);
            LoginAsGuest();
            Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass", "wait 3");
            P(State());
            Do("press OnButtonPause", "wait 0.5"); P(Screen); P(State());
            Do("press OnResumeBtnClicked", "wait 1"); P(Screen); P(State());
            Do("wait 3"); P(Screen); P(State());
            Do("key Q", "key Q", "key Q", "wait 0.5"); P(Screen); P(State());
            Do("wait 5"); P(Screen); P(State());
            Do("press OnButtonActivateAbility", "wait 0.5"); P(Screen); P(State());
            Do("press OnButtonActivateAbility", "wait 0.5"); P(Screen); P(State());
            for (int i = 0; i < 30 && !Screen.Contains("Revive"); i++) { Do("wait 1"); }
            Do("wait 4"); P(Screen);
            Do("wait 2"); P(Screen);
            Do("press OnButtonBackToMenu", "wait 1"); P(Screen);
            P(string.Join("\n", Debug.History.Where(l => !l.StartsWith("sound")).TakeLast(30))); P(string.Join("\n", Debug.History.Where(l => l.Contains("GameSparks") || l.Contains("Exception"))));
        }

        [Fact]
        public void SecondRun()
        {
            PlayerPrefs.SetInt("isTutorial2Done", 1);
            LoginAsGuest();
            Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass", "wait 3");
            P(State());
            Do("press OnButtonPause", "wait 0.5", "press OnButtonGoToMenuClicked", "wait 1"); P(Screen); P(State());
            Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass", "wait 10"); P(Screen); P(State());
            Do("swipe up", "swipe down", "wait 0.5"); P(Screen); P(State());
            P(string.Join("\n", Debug.History.Where(l => !l.StartsWith("sound")).TakeLast(30)));
        }

        GameObject Put(GameObject prefab, float ahead, float y = 1)
        {
            var p = GameObject.FindGameObjectWithTag("PlayerContainer").transform.position;
            return Object.Instantiate(prefab, new Vector3(p.x + ahead, y, 0), Quaternion.identity);
        }

        [Fact]
        public void Powerups()
        {
            PlayerPrefs.SetInt("isTutorial2Done", 1);
            LoginAsGuest();
            Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass", "wait 2");
            var d = Object.FindObjectOfType<DynamicsManager>();
            P(State());
            Put(d.randomBoosters[1], 3); Do("wait 0.5"); P(Screen); P(State());
            P("radius " + Object.FindObjectOfType<PowerupMagnet>().GetComponent<CircleCollider2D>().radius);
            var coin = Put(d.GetDynamicPrefab(PlaceHolderType.Coin), 4, 3.5f); Do("wait 0.5"); P("coin active " + coin.activeSelf + " " + State());
            Put(d.randomBoosters[2], 3); Do("wait 0.5"); P(Screen); P(State());
            Do("wait 1"); P(State());
            Do("wait 5"); P(Screen); P(State());
            P("radius " + Object.FindObjectOfType<PowerupMagnet>().GetComponent<CircleCollider2D>().radius);
            // meat from the laser
            Do("key Q", "key Q", "key Q");
            Put(d.GetDynamicPrefab(PlaceHolderType.NpcHumanA), 6, 0); Do("wait 1"); P(Screen); P(State());
            P(string.Join("\n", Debug.History.Where(l => !l.StartsWith("sound")).TakeLast(20)));
            P(string.Join(" ", Debug.History.Where(l => l.StartsWith("sound")).TakeLast(40)));
        }

        [Fact]
        public void Rage()
        {
            PlayerPrefs.SetInt("isTutorial2Done", 1);
            Environment.SetEnvironmentVariable("GAME_MEMORY_MB", "512");
            LoginAsGuest();
            Environment.SetEnvironmentVariable("GAME_MEMORY_MB", null);
            P("quality " + DeviceData.Instance.currentQualityProfile + " " + string.Join(",", Object.FindObjectOfType<PullManager>().pullers.Select(p => p.puller.availableObjects[0].name)));
            Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass", "wait 2");
            Do("key E", "key E", "key E", "wait 0.5"); P(Screen); P(State());
            Do("swipe up", "wait 0.5"); P(State() + " body " + GameObject.FindGameObjectWithTag("Player").transform.position.y);
            Do("wait 5"); P(Screen); P(State());
            Do("key W", "key W", "key W", "wait 0.5"); P(Screen); P(State());
            Do("swipe up", "wait 0.5"); P(State());
            Do("wait 5"); P(Screen); P(State());
            for (int i = 0; i < 30 && !Screen.Contains("Revive"); i++) { Do("wait 1"); }
            Do("wait 0.2", "press OnButtonReviveWithIAP", "wait 2"); P(Screen);
            P(string.Join("\n", Debug.History.Where(l => !l.StartsWith("sound")).TakeLast(20)));
        }

        [Fact]
        public void Abilities()
        {
            PlayerPrefs.SetInt("isTutorial2Done", 1);
            LoginAsGuest();
            Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass", "wait 2");
            var d = Object.FindObjectOfType<DynamicsManager>();
            var stats = Object.FindObjectOfType<PlayerSesionStats>();
            foreach (var a in Object.FindObjectOfType<PowerUpManager>().abilityContainer.GetComponents<BaseActiveAbility>())
            {
                Put(d.GetDynamicPrefab(PlaceHolderType.NpcHumanA), 5, 0);
                Put(d.GetDynamicPrefab(PlaceHolderType.Laser_A), 8, 0);
                var before = GameObject.FindGameObjectWithTag("Main").GetComponent<UiManager>().GetPanel<PanelInGame>(UiPanelType.InGame).scoreLabel.text;
                a.Activate();
                Do("wait 0.1");
                P(a.type + " " + a.GetType().Name + " activated=" + a.IsActivated() + " " + before + " -> " + State());
                Do("wait 1");
                P("   " + State() + " " + Screen.Contains("Revive"));
                if (Screen.Contains("Revive")) Do("wait 0.2", "press OnButtonRevive", "wait 1");
            }
            P(string.Join("\n", Debug.History.Where(l => !l.StartsWith("sound")).TakeLast(20)));
        }

        [Fact]
        public void Rocket()
        {
            PlayerPrefs.SetInt("isTutorial2Done", 1);
            LoginAsGuest();
            Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass", "wait 2");
            var d = Object.FindObjectOfType<DynamicsManager>();
            var r = Put(d.GetDynamicPrefab(PlaceHolderType.Rocket), 20, 0);
            foreach (var m in r.GetComponentsInChildren<ObstacleRocketMissle>()) m.Activate();
            for (int i = 0; i < 8; i++) { Do("wait 0.25"); P(State() + " " + string.Join(",", r.GetComponentsInChildren<ObstacleRocketMissle>().Select(m => m.transform.position.x.ToString("F1")))); }
            P(Screen);
            P(string.Join("\n", Debug.History.Where(l => !l.StartsWith("sound")).TakeLast(10)));
        }

        [Fact]
        public void Revive()
        {
            PlayerPrefs.SetInt("isTutorial2Done", 1);
            LoginAsGuest();
            Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass");
            for (int i = 0; i < 30 && !Screen.Contains("Revive"); i++) { Do("wait 1"); P(State()); }
            P(Screen);
            Do("wait 0.2", "press OnButtonRevive", "wait 1");
            for (int i = 0; i < 40 && !Screen.Contains("Revive"); i++) { Do("wait 1"); P(State()); }
            P(Screen);
            Do("wait 4"); P(Screen);
            Do("wait 2"); P(Screen);
            P("coins=" + GameData.Instance.Coins);
            P(System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "gamesparks.json")));
            Do("press OnButtonBackToMenu", "wait 1"); P(Screen);
            P(string.Join("\n", Debug.History.Where(l => !l.StartsWith("sound")).TakeLast(30))); P(string.Join("\n", Debug.History.Where(l => l.Contains("GameSparks") || l.Contains("Exception"))));
        }

        [Fact]
        public void Perf()
        {
            LoginAsGuest();
            var sw = System.Diagnostics.Stopwatch.StartNew();
            Do("wait 10");
            P("menu 600 frames ms=" + sw.ElapsedMilliseconds + " objects=" + Engine.ActiveObjects().Count());
            var f = typeof(Engine).GetField("components", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var comps = (System.Collections.Generic.List<Component>)f.GetValue(null);
            P("engine components=" + comps.Count + " objects=" + ((System.Collections.IList)typeof(Engine).GetField("objects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Count);
            foreach (var g in comps.GroupBy(c => c.GetType().Name).OrderByDescending(g => g.Count()).Take(12)) P(g.Key + " " + g.Count());
            P("colliders=" + Engine.ActiveObjects().SelectMany(g => g.GetComponents<Collider2D>()).Count() + " comps=" + Engine.ActiveObjects().SelectMany(g => g.GetComponents<Component>()).Count());
            sw.Restart();
            for (int i = 0; i < 600; i++) Physics2D.OverlapCircle(Vector2.zero, 1, -1);
            P("600 overlap ms=" + sw.ElapsedMilliseconds);
        }

        [Fact]
        public void Scratch()
        {
            LoginAsGuest();
            Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass");
            for (int i = 0; i < 10; i++) { Do("wait 1"); P(State()); }
            Do("swipe up"); for (int i = 0; i < 6; i++) { Do("wait 0.25"); P(State()); }
            Do("wait 1", "swipe down", "wait 2", "swipe up", "wait 2", "press OnButtonActivateAbilityInTutorial");
            for (int i = 0; i < 20; i++) { Do("wait 1"); P(State()); }
            P(Screen);
            P(string.Join("\n", Debug.History.Where(l => !l.StartsWith("sound")).TakeLast(40)));
        }
    }
}
