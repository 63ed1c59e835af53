using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>A run: the player, the lab, the level and its pools, the in-game, game-over and tutorial panels.</summary>
    public static partial class Scene1
    {
        public const int GroundLayer = 8;

        static void BuildRun(Ctx c)
        {
            BuildPlayer(c);

            var tutorial = c.main.GetComponent<TutorialManager>();
            tutorial.tutorialArrow = Ui.Obj("TutorialArrow", c.main.transform);
            tutorial.abilityTutoraialButton = Ui.Obj("AbilityTutorialButton", c.main.transform);

            var power = c.main.GetComponent<PowerUpManager>();
            power.abilityContainer = Ui.Obj("Abilities", c.player.transform);
            power.abilityContainer.AddComponent<EmptyAbility>();

            var fx = Ui.Obj("FxManager").AddComponent<FxManager>();
            fx.labGlasFull = Ui.Obj("LabGlassFull", fx.transform);
            fx.labGlasBroken = Ui.Obj("LabGlassBroken", fx.transform);
            Ui.Obj("PullManager").AddComponent<PullManager>();
            var enviro = Ui.Obj("EnviroManager").AddComponent<EnviroManager>();
            var dynamics = Ui.Obj("DynamicsManager").AddComponent<DynamicsManager>();

            c.main.GetComponent<GameProgression>().progressionObjects = new[] { dynamics.gameObject, fx.gameObject, c.player };
            var inGame = c.player.GetComponent<StateInGame>();
            inGame.movementUpdateObjects = new[] { c.main, enviro.gameObject, dynamics.gameObject };

            var hud = c.Panel<PanelInGame>(UiPanelType.InGame, "InGame");
            hud.inGameState = inGame;
            hud.coinLabel = Ui.Text(hud.transform, "Coins");
            hud.scoreLabel = Ui.Text(hud.transform, "Score");
            Ui.Button(hud.transform, hud, "OnButtonPause");

            var over = c.Panel<PanelGameOver>(UiPanelType.GameOver, "GameOver");
            over.scoreLabel = Ui.Text(over.transform, "Score");
            over.coinLabel = Ui.Text(over.transform, "Coins");
            Ui.Button(over.transform, over, "OnButtonBackToMenu");

            var tut = c.Panel<PanelTutotial>(UiPanelType.Tutorial, "Tutorial");
            tut.handAnimation = tut.gameObject.AddComponent<Animator>();
            tut.infoLabel = Ui.Text(tut.transform, "Info");
            tut.labelAnimator = tut.infoLabel.gameObject.AddComponent<Animator>();
        }

        static void BuildPlayer(Ctx c)
        {
            var p = c.player = Ui.Obj("PlayerContainer", null, "PlayerContainer");
            var controller = p.AddComponent<PlayerController>();
            p.AddComponent<PlayerAnimationController>();
            foreach (var state in new PribeNex.PlayerFsmState[] {
                p.AddComponent<StateInit>(), p.AddComponent<StateInGame>(), p.AddComponent<StateKilled>(),
                p.AddComponent<StateRevive>(), p.AddComponent<StateGameOver>() })
                state.stateID = state.GetType().Name;
            controller.voicesStartGame = new[] { E_SfxVoiceType.StartGame_1 };

            var body = Ui.Obj("Player", p.transform, "Player");
            body.AddComponent<Rigidbody2D>();
            body.AddComponent<BoxCollider2D>();
            controller.playerContainer = Ui.Obj("AvatarSlot", body.transform).transform;
            var shadow = Ui.Obj("shadow", Ui.Obj("ShadowPivot", p.transform).transform);
            shadow.AddComponent<Animator>();

            var ground = Ui.Obj("Ground", p.transform);
            ground.layer = GroundLayer;
            ground.transform.localPosition = new Vector3(0, -0.5f, 0);
            ground.AddComponent<BoxCollider2D>().size = new Vector2(200, 1);
            p.GetComponent<StateInGame>().groundLayer = 1 << GroundLayer;
        }
    }
}

namespace Start
{
    public static partial class Popups
    {
        static IEnumerable<BasePopup> RunPopups() => new BasePopup[0];
    }

    public static partial class GameContent
    {
        /// <summary>The balance with its level blocks, and the skins with their avatars.</summary>
        static void FillRun(GameData data)
        {
            data.currentBalance = ScriptableObject.CreateInstance<GameBalanceScriptable>();
        }
    }
}
