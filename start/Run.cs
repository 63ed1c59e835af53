/*
 * Builds the run scene for Scene1. BuildRun creates the player, the lab, the camera set-up,
 * effects, pools, environment and dynamics, then the HUD with its power-ups and abilities, the
 * tutorial and the game-over panel. The steps share the Ctx c; BuildLab stores the lab in it, and
 * later steps find children of the lab by name, so the order of calls matters. At, Box, Circle,
 * Kinematic and Inactive return the object they were given or made, so calls nest. The revive,
 * pause and rate-us popups of a run come last, in the Popups part.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using V = E_SfxVoiceType;

namespace Start
{
    /// <summary>
    /// A run: the player with its colliders, power-ups and abilities, the lab, the managers of the
    /// level, and the in-game, game-over and tutorial panels.
    /// </summary>
    public static partial class Scene1
    {
        /// <summary>
        /// As a mask this layer becomes 1 &lt;&lt; 8 = 256, the value given to the in-game state's
        /// groundLayer.
        /// </summary>
        public const int GroundLayer = 8;

        /// <summary>
        /// The position is local to the parent, with z forced to 0; the same object is returned so
        /// the call can wrap Ui.Obj.
        /// </summary>
        static GameObject At(GameObject g, float x, float y)
        {
            g.transform.localPosition = new Vector3(x, y, 0);
            return g;
        }

        /// <summary>
        /// Boxes are triggers unless trigger is false; in this file only the player's body and the
        /// ground pass false, so only those two are solid.
        /// </summary>
        static BoxCollider2D Box(GameObject g, float w, float h, float ox = 0, float oy = 0, bool trigger = true)
        {
            var b = g.AddComponent<BoxCollider2D>();
            b.size = new Vector2(w, h);
            b.offset = new Vector2(ox, oy);
            b.isTrigger = trigger;
            return b;
        }

        /// <summary>
        /// Circles made here are triggers.
        /// </summary>
        static CircleCollider2D Circle(GameObject g, float r)
        {
            var c = g.AddComponent<CircleCollider2D>();
            c.radius = r;
            c.isTrigger = true;
            return c;
        }

        /// <summary>A kinematic body, so a trigger moved by the code meets the level's colliders.</summary>
        static GameObject Kinematic(GameObject g)
        {
            g.AddComponent<Rigidbody2D>().isKinematic = true;
            return g;
        }

        /// <summary>
        /// Internal rather than private, because the pause popup in the Popups part hides its
        /// counter with it.
        /// </summary>
        internal static GameObject Inactive(GameObject g)
        {
            g.SetActive(false);
            return g;
        }

        static ParticleSystem Particles(string name, Transform parent) => Ui.Add<ParticleSystem>(name, parent);

        static void BuildRun(Ctx c)
        {
            // BuildPlayer adds StateInGame and PlayerAnimationController to the container, and
            // they are fetched back from it here.
            var p = BuildPlayer(c);
            var t = p.transform;
            var inGame = p.GetComponent<StateInGame>();
            var anim = p.GetComponent<PlayerAnimationController>();
            var stats = c.main.GetComponent<PlayerSesionStats>();
            // BuildLab must come before the effects manager and the tutorial, which read c.lab.
            BuildLab(c);

            var shake = c.camera.GetComponent<CameraShake>();
            // Five settings, each a decay and a base intensity; the second, for example, decays by
            // 0.01 from an intensity of 0.3.
            shake.settings = new[] { S(0.01f, 0.15f), S(0.01f, 0.3f), S(0.01f, 0.1f), S(0.02f, 0.05f), S(0.01f, 0.4f) };
            // The camera follows the run.
            c.camera.transform.parent.SetParent(t, false);
            c.camera.transform.localPosition = new Vector3(6, 2, -10);

            var fx = Ui.Obj("FxManager").AddComponent<FxManager>();
            // Each string both names the particle child and is passed to Ui.Set with fx, so it
            // must match the FxManager field exactly, spelling included.
            foreach (var name in new[] { "smokePuff", "rocketParts", "useHeartFx", "collextCoinFx", "crackedGroundParticle", "windFx" })
                Ui.Set(fx, name, Particles(name, fx.transform));
            fx.crackedGroundTarget = Ui.Obj("CrackedGroundTarget", t).transform;
            // Score texts appear 3 units above the player container and move with it.
            fx.scoreTextFxSlot = At(Ui.Obj("ScoreTextFxSlot", t), 0, 3).transform;
            // Find looks up a direct child created in BuildLab by name; if that name changes, Find
            // returns null and this line throws.
            fx.labGlasFull = c.lab.transform.Find("LabGlassFull").gameObject;
            fx.labGlasBroken = c.lab.transform.Find("LabGlassBroken").gameObject;
            var screenFx = fx.screenFxManager = Ui.Add<ScreenFxManager>("ScreenFx", c.canvas.transform);
            // Three blood splatters, each with an animator that raises OnAnimationDone 0.5 s into
            // Splatter, a reference back to the screen manager, and a place in its list of
            // available effects.
            for (int i = 0; i < 3; i++)
            {
                var blood = Ui.Add<ScreenBloodFx>("ScreenBlood" + i, screenFx.transform);
                blood.gameObject.AddComponent<Animator>().AddEvent("Splatter", "OnAnimationDone", 0.5f);
                blood.screnFxManager = screenFx;
                screenFx.availableBloodFx.Add(blood);
            }

            BuildPools();
            var enviro = Ui.Obj("EnviroManager").AddComponent<EnviroManager>();
            var dynamics = BuildDynamics();

            // Progression touches the dynamics, the effects and the player; movement updates go to
            // the main object, the environment and the dynamics, in these orders.
            c.main.GetComponent<GameProgression>().progressionObjects = new[] { dynamics.gameObject, fx.gameObject, p };
            inGame.movementUpdateObjects = new[] { c.main, enviro.gameObject, dynamics.gameObject };

            var hud = c.Panel<PanelInGame>(UiPanelType.InGame, "InGame");
            BuildHud(hud, inGame);
            // Power-ups must be built before abilities, since BuildPowerUps creates the Mouth
            // object that BuildAbilities finds by path.
            BuildPowerUps(c, hud, p, stats);
            BuildAbilities(c, p, anim, stats);

            var tutorial = c.main.GetComponent<TutorialManager>();
            tutorial.tutorialArrow = Ui.Obj("TutorialArrow", c.lab.transform);
            var tut = c.Panel<PanelTutotial>(UiPanelType.Tutorial, "Tutorial");
            tut.handAnimation = Ui.Obj("Hand", tut.transform).AddComponent<Animator>();
            tut.infoLabel = Ui.Text(tut.transform, "Info");
            tut.labelAnimator = tut.infoLabel.gameObject.AddComponent<Animator>();
            // The tutorial's ability button sits on the tutorial panel but calls its handler on
            // the HUD panel.
            tutorial.abilityTutoraialButton = Ui.Button(tut.transform, hud, "OnButtonActivateAbilityInTutorial").gameObject;

            BuildGameOver(c);
        }

        /// <summary>
        /// Maps a decay and an intensity to one shake setting, in that order.
        /// </summary>
        static ShakeSetings S(float decay, float intensity) => new ShakeSetings { shake_decay = decay, baseShake_intensity = intensity };

        static GameObject BuildPlayer(Ctx c)
        {
            var p = Ui.Obj("PlayerContainer", null, "PlayerContainer");
            var controller = p.AddComponent<PlayerController>();
            var anim = p.AddComponent<PlayerAnimationController>();
            // Five FSM states are added to the container, each with its stateID set to its class
            // name, for example "StateInGame".
            foreach (var state in new PribeNex.PlayerFsmState[] {
                p.AddComponent<StateInit>(), p.AddComponent<StateInGame>(), p.AddComponent<StateKilled>(),
                p.AddComponent<StateRevive>(), p.AddComponent<StateGameOver>() })
                state.stateID = state.GetType().Name;
            controller.voicesStartGame = new[] { V.StartGame_1, V.StartGame_2, V.StartGame_3, V.StartGame_4 };
            var inGame = p.GetComponent<StateInGame>();

            // Unity's project gravity; the body's mass turns the jump forces, tuned for Unity's fixed
            // step of 0.02 s, into the same change of speed with this engine's step of 1/60 s.
            Physics2D.gravity = new Vector2(0, ConstData.DEFAULT_GRAVITY);
            var body = Ui.Obj("Player", p.transform, "Player");
            // With 60 × 0.02 = 1.2 the mass is 1 / 1.2 ≈ 0.833.
            body.AddComponent<Rigidbody2D>().mass = 1f / (60 * 0.02f);
            // A solid 1 by 2 box, raised by 1, so its bottom edge is level with the body's origin.
            Box(body, 1, 2, 0, 1, false);
            controller.playerContainer = Ui.Obj("AvatarSlot", body.transform).transform;

            // The hit collider moves to the slot of the player's status: slide, run, jump.
            var slots = new[] { 0.5f, 1f, 1f }.Select((y, i) => At(Ui.Obj("Slot" + (PlayerStatus)i, body.transform), 0, y).transform).ToArray();
            // A 1 by 1 trigger on a kinematic body, starting at height 1; the collider component
            // gets the controller and the slots it moves between.
            var hit = Kinematic(At(Ui.Obj("HitCollider", body.transform), 0, 1));
            Box(hit, 1, 1);
            var collider = hit.AddComponent<PlayerCollider>();
            collider.playerController = controller;
            collider.slots = slots;
            anim.colliders.Add(collider);
            // On while a slide in the air smashes down.
            var attack = Kinematic(At(Ui.Obj("AttackTrigger", body.transform), 0, 0));
            inGame.attackTriggers = new[] { Box(attack, 1.6f, 1, 0, 0.5f) };
            // The only attack trigger starts disabled.
            inGame.attackTriggers[0].enabled = false;
            attack.AddComponent<PlayerCollider>().playerController = controller;

            // A 6 by 8 trigger whose centre is offset 12 units along x and 3 up from the
            // container, so it reaches objects well before the player does.
            Box(Kinematic(Ui.Obj("Activator", p.transform, "AdditionalActivator")), 6, 8, 12, 3);
            Ui.Obj("shadow", Ui.Obj("ShadowPivot", p.transform).transform).AddComponent<Animator>();

            // A solid ground 200 wide and 1 high, centred at y −0.5 so its top lies at y 0; as a
            // child of the container it moves with the player.
            var ground = At(Ui.Obj("Ground", p.transform), 0, -0.5f);
            ground.layer = GroundLayer;
            Box(ground, 200, 1, 0, 0, false);
            inGame.groundLayer = 1 << GroundLayer;
            return p;
        }

        /// <summary>The lab the run starts from: its glass, workers and doors.</summary>
        static void BuildLab(Ctx c)
        {
            // The lab is stored in c here; the effects manager and the tutorial read it later.
            var lab = c.lab = Ui.Obj("Lab").AddComponent<LabController>();
            var t = lab.transform;
            lab.sprites = new[] { Ui.Sprite("glass_crack_1"), Ui.Sprite("glass_crack_2") };
            lab.renderer = Ui.Add<SpriteRenderer>("GlassCrack", t);
            Ui.Obj("LabGlassFull", t);
            Ui.Obj("LabGlassBroken", t);
            // Three waypoints at x 2, 4 and 6, shared by both lab humans.
            var points = new[] { 2f, 4f, 6f }.Select(x => At(Ui.Obj("WayPoint", t), x, 0).transform).ToArray();
            // Two humans at x 3 and 4.5, each with a 1 by 2 trigger raised by 1 and an animator on
            // its avatar child.
            lab.labHumans = new[] { 3f, 4.5f }.Select(x =>
            {
                var human = At(Ui.Obj("LabHuman", t), x, 0).AddComponent<LabHuman>();
                Box(human.gameObject, 1, 2, 0, 1);
                human.avatar = Ui.Obj("Avatar", human.transform).transform;
                human.animator = human.avatar.gameObject.AddComponent<Animator>();
                human.wayPoints = points;
                return human;
            }).ToArray();
            // The door stands at x 8 with a 1 by 4 trigger raised by 2; the closed doors start
            // active and the opened ones inactive.
            var door = At(Ui.Obj("LabDoor", t), 8, 0).AddComponent<LabDoorTrigger>();
            Box(door.gameObject, 1, 4, 0, 2);
            door.doorsClosed = Ui.Obj("DoorsClosed", door.transform);
            door.doorsOpened = Inactive(Ui.Obj("DoorsOpened", door.transform));
            door.doorExplosion = Particles("DoorExplosion", door.transform);
        }

        static void BuildHud(PanelInGame hud, StateInGame inGame)
        {
            var t = hud.transform;
            hud.inGameState = inGame;
            hud.scoreLabel = Ui.Text(t, "Score", "0");
            hud.coinLabel = Ui.Text(t, "Coins", "0");
            Ui.Button(t, hud, "OnButtonPause");
            // The same component is reached as info and as hud.infoAnimationFx; its Info child
            // starts inactive, and its Show state raises PlayUiHitSound at 0.2 s.
            var info = hud.infoAnimationFx = Ui.Add<InfoAnimation>("InfoAnimation", t);
            hud.infoAnimationFx.animator = Inactive(Ui.Obj("Info", info.transform)).AddComponent<Animator>();
            info.animator.AddEvent("Show", "PlayUiHitSound", 0.2f);
            // The icon and text sit under the inactive Info child, so they stay hidden with it.
            info.image = Ui.Image(info.animator.transform, "Icon");
            info.text = Ui.Text(info.animator.transform, "InfoText");

            hud.abilityUI = Ui.Obj("AbilityUI", t);
            hud.actionPointsCount = Ui.Text(hud.abilityUI.transform, "AbilityCharges");
            hud.abilityCoolDownBar = Ui.Image(hud.abilityUI.transform, "AbilityBar");
            // The array holds one entry, the image of the ability button.
            hud.abilityIcons = new[] { Ui.Button(hud.abilityUI.transform, hud, "OnButtonActivateAbility").image };

            var rocket = Ui.Obj("RocketIndicators", t).transform;
            // Three rocket indicator slots, numbered 0 to 2, under one container.
            hud.rocketIndicatorSlots = new[] { 0, 1, 2 }.Select(i => Ui.Obj("RocketSlot" + i, rocket).transform).ToArray();
            hud.rocketIndicatorPrefab = Ui.Prefab(() => Ui.Text(null, "RocketWarning", "ROCKET!").gameObject);

            // A blank 64 by 64 texture named default_avatar.
            hud.defaultAvatar = new Texture2D(64, 64, TextureFormat.DXT1, false) { name = "default_avatar" };
            // The social and tournament goal containers start inactive.
            hud.socialGoalContainer = Inactive(Ui.Obj("SocialGoal", t));
            hud.socialGoalAvatar = Ui.Add<RawImage>("Avatar", hud.socialGoalContainer.transform);
            hud.socialGoalScoreLabel = Ui.Text(hud.socialGoalContainer.transform, "ToBeat");
            hud.tournamentGoalContainer = Inactive(Ui.Obj("TournamentGoal", t));
            hud.tournamentScoreContainer = Ui.Obj("Score", hud.tournamentGoalContainer.transform);
            hud.tournamentGoalScoreLabel = Ui.Text(hud.tournamentScoreContainer.transform, "ToLead");
            hud.tournamentGoalCrown = Ui.Obj("Crown", hud.tournamentGoalContainer.transform);
            hud.tournamentGoalAvatar = Ui.Add<RawImage>("Avatar", hud.tournamentGoalContainer.transform);
        }

        /// <summary>The magnet and double score, and the laser, rocket and robo-rex modes.</summary>
        static void BuildPowerUps(Ctx c, PanelInGame hud, GameObject p, PlayerSesionStats stats)
        {
            var power = c.main.GetComponent<PowerUpManager>();
            var body = p.transform.Find("Player");
            var inGame = p.GetComponent<StateInGame>();
            var anim = p.GetComponent<PlayerAnimationController>();

            // The magnet is a kinematic trigger circle 1 unit up on the body, created with the
            // radius ConstData gives for the disabled magnet.
            var magnetObject = Kinematic(At(Ui.Obj("Magnet", body), 0, 1));
            Circle(magnetObject, ConstData.MAGNET_SIZE_DISABLED);
            // Coins are drawn toward Mouth at (0.8, 1.5) on the body, the same object the
            // projectile abilities later find as "Player/Mouth".
            magnetObject.AddComponent<MagnetController>().coinLerpTarget = At(Ui.Obj("Mouth", body), 0.8f, 1.5f).transform;
            var magnet = magnetObject.AddComponent<PowerupMagnet>();
            var twice = Ui.Add<PoweupDoubleScore>("DoubleScore", c.main.transform);
            twice.playerSesionStats = stats;
            // Each power-up gets an icon id, a label key and three voices to choose from.
            Single(magnet, hud, "_MAGNET", "_MAGNET_UPGRADE", V.Magnet_1, V.Magnet_2, V.Magnet_3);
            Single(twice, hud, "_2xSCORE", "_2xSCORE_UPGRADE", V.DoubleScore_1, V.DoubleScore_2, V.DoubleScore_3);
            power.singlePowerups = new List<BaseSinglePowerup> { magnet, twice };

            var rage = Ui.Obj("RageModes", p.transform);
            var laser = rage.AddComponent<PowerupLaser>();
            // The laser starts inactive at (1, 1.5) on the body; its 16 by 1.5 box is offset 8, so
            // it spans 16 units forward from the laser's origin.
            laser.laserObject = Inactive(Kinematic(At(Ui.Obj("Laser", body), 1, 1.5f))).transform;
            laser.laserObject.gameObject.AddComponent<LaserDestructor>();
            Box(laser.laserObject.gameObject, 16, 1.5f, 8, 0);
            // Three aim targets 15 units ahead, at heights 0.5, 1.5 and 3.
            laser.lookAtSlots = new[] { 0.5f, 1.5f, 3f }.Select(y => At(Ui.Obj("LaserTarget", p.transform), 15, y).transform).ToArray();
            laser.animationController = anim;
            laser.inGameFsmState = inGame;

            var rocket = rage.AddComponent<PowerupRocket>();
            rocket.playerBody = body;
            // Three rocket positions above the container, at heights 0.5, 2.5 and 4.5.
            rocket.rocketPositionSlots = new[] { 0.5f, 2.5f, 4.5f }.Select(y => At(Ui.Obj("RocketSlot", p.transform), 0, y).transform).ToArray();
            rocket.animationController = anim;
            rocket.inGameFsmState = inGame;

            var robo = rage.AddComponent<PowerupRoboRex>();
            // Robo-rex starts inactive on the container, with a 4 by 4 trigger offset by (1, 2).
            robo.roboObject = Inactive(Kinematic(Ui.Obj("RoboRex", p.transform)));
            robo.roboObject.AddComponent<PoweupObjectDestructor>();
            Box(robo.roboObject, 4, 4, 1, 2);
            robo.roboAnimator = robo.roboObject.AddComponent<Animator>();
            robo.fx_up = Particles("FxUp", robo.roboObject.transform);
            robo.fx_down = Particles("FxDown", robo.roboObject.transform);
            robo.animationController = anim;
            robo.inGameFsmState = inGame;

            Rage(laser, hud, "_LASER", "_LASER_UPGRADE", V.Laser_1, V.Laser_2, V.Laser_3, V.Laser_4);
            Rage(rocket, hud, "_ROCKET", "_ROCKET_UPGRADE", V.Rocket_1, V.Rocket_2, V.Rocket_3, V.Rocket_4);
            // For robo-rex, RoboRex_1 is both the first-collected and the activation voice, and
            // UnstoppableRex is the second almost-activated voice.
            Rage(robo, hud, "_ROBOREX", "_ROBOREX_UPGRADE", V.RoboRex_1, V.RoboRex_2, V.UnstoppableRex, V.RoboRex_1);
            power.rageModePowerups = new List<BaseRageModePowerup> { laser, rocket, robo };
        }

        /// <summary>A single power-up with its icon in the HUD, shown while it runs.</summary>
        static void Single(BaseSinglePowerup power, PanelInGame hud, string icon, string label, params V[] voices)
        {
            power.inGameUI = hud;
            power.iconId = icon;
            power.labelID = label;
            power.randomVoice = voices;
            // The icon starts inactive under the HUD and is named after the icon id, for example
            // "PowerUp_MAGNET".
            power.powerUpIcon = Inactive(Ui.Obj("PowerUp" + icon, hud.transform)).AddComponent<PowerUpIcon>();
            power.powerUpIcon.bar = Ui.Image(power.powerUpIcon.transform, "Bar");
            // The label is read from the language table once, while building; a key missing from
            // the table shows as itself, as in "_MAGNET_UPGRADE on".
            Ui.Text(power.powerUpIcon.transform, "Label", Language.Get(label) + " on");
        }

        /// <summary>A rage mode with its parts bar in the HUD.</summary>
        static void Rage(BaseRageModePowerup power, PanelInGame hud, string icon, string label, V first, V almost1, V almost2, V activation)
        {
            power.inGameUI = hud;
            power.iconId = icon;
            power.labelID = label;
            power.firstCollectedVoice = first;
            power.almostActovatedVoices = new[] { almost1, almost2 };
            power.activationVoice = activation;
            // Unlike single power-ups, the rage icon starts active; it is named "Rage" plus the
            // icon id.
            power.icon = Ui.Obj("Rage" + icon, hud.transform).AddComponent<RageModeIcon>();
            power.icon.bar = Ui.Image(power.icon.transform, "Bar");
            power.icon.bar.fillAmount = 0;
            // Four fill levels from empty to full, with the bar starting at 0.
            power.icon.barValues = new[] { 0f, 0.33f, 0.66f, 1f };
        }

        /// <summary>The container of the skins' abilities: one component per ability type.</summary>
        static void BuildAbilities(Ctx c, GameObject p, PlayerAnimationController anim, PlayerSesionStats stats)
        {
            var abilities = c.main.GetComponent<PowerUpManager>().abilityContainer = Ui.Obj("Abilities", p.transform);
            // Puts each ability on the one Abilities object with its type, duration and cooldown,
            // for example 5 and 10 for the equip grabber.
            T Add<T>(ActiveAbilityType type, float duration, float cooldown) where T : BaseActiveAbility
            {
                var a = abilities.AddComponent<T>();
                a.type = type;
                a.duration = duration;
                a.cooldown = cooldown;
                return a;
            }

            var grabber = Add<AbilityEquipGrabber>(ActiveAbilityType.EquipGrabber, 5, 10);
            grabber.shieldController = Ui.Add<ShieldController>("Shield", p.transform);
            grabber.shieldController.playeAnimationController = anim;

            // Atomic breath sets spawnMeat, frozen breath sets spawnCoin; each beam starts
            // inactive with a 10 by 1.5 trigger offset 5 forward.
            foreach (var (type, meat) in new[] { (ActiveAbilityType.AtomicBreath, true), (ActiveAbilityType.FrozenBreath, false) })
            {
                var beam = Add<AbilityBeam>(type, 5, 10);
                beam.beamObject = Inactive(Kinematic(Ui.Obj("Beam" + type, p.transform)));
                Box(beam.beamObject, 10, 1.5f, 5, 0);
                var trigger = beam.beamObject.AddComponent<BeamTrigger>();
                trigger.playerSesionStats = stats;
                trigger.spawnMeat = meat;
                trigger.spawnCoin = !meat;
            }

            // One projectile prefab, a kinematic 1 by 1 trigger with speed 25, is shared by all
            // three projectile abilities.
            var projectile = Ui.Prefab(() =>
            {
                var g = Kinematic(Ui.Obj("Projectile"));
                Box(g, 1, 1);
                g.AddComponent<FlyingProjectile>().speed = 25;
                return g;
            });
            // Mouth was created by BuildPowerUps; had it not run first, Find would return null
            // here.
            var spawn = p.transform.Find("Player/Mouth");
            // Fire ball spawns neither, golden bullet a coin and squash racket meat; each has
            // duration 0.5 and cooldown 5.
            foreach (var (type, coin, meat) in new[] { (ActiveAbilityType.FireBall, false, false), (ActiveAbilityType.GoldenBullet, true, false), (ActiveAbilityType.SquashRacket, false, true) })
            {
                var shot = Add<AbilityProjectile>(type, 0.5f, 5);
                shot.prefab = projectile;
                shot.spawnPoint = spawn;
                shot.spawnCoin = coin;
                shot.spawnMeat = meat;
            }

            var blastFx = Ui.Prefab(() => Particles("BlastFx", null).gameObject);
            // Party blast spawns coins, rainbow blast meat and winner both; each has duration 0.5
            // and cooldown 10, and is attached to the player.
            foreach (var (type, coin, meat) in new[] { (ActiveAbilityType.PartyBlast, true, false), (ActiveAbilityType.RainbowBlast, false, true), (ActiveAbilityType.Winner, true, true) })
            {
                var blast = Add<AbilityScreenBlast>(type, 0.5f, 10);
                blast.playerSesionStats = stats;
                blast.playerPrefab = p.transform;
                blast.fxPrefab = blastFx;
                blast.attachToPlayer = true;
                blast.spawnCoin = coin;
                blast.spawnMeat = meat;
            }
        }

        static void BuildGameOver(Ctx c)
        {
            // The best-score stamp and the close button start inactive; the social and guest
            // panels start active.
            var over = c.Panel<PanelGameOver>(UiPanelType.GameOver, "GameOver");
            var t = over.transform;
            over.scoreLabel = Ui.Text(t, "Score", "0");
            over.coinLabel = Ui.Text(t, "Coins", "0");
            over.bestScoreObject = Inactive(Ui.Obj("BestScore", t));
            over.bestScoreObject.AddComponent<HighscoreStampAnimationEvents>();
            Ui.Text(over.bestScoreObject.transform, "Stamp", "New best score!");
            over.highScoreVoices = new[] { V.HighScore_1, V.HighScore_2, V.HighScore_3, V.HighScore_4 };
            over.closeBtn = Inactive(Ui.Button(t, over, "OnButtonBackToMenu").gameObject);
            over.friendListContainer = Ui.Obj("Friends", t).transform;
            // Each friend row prefab carries an avatar, a score label and a send-message button
            // that calls back on the row itself.
            over.socialFriendPrefab = Ui.Prefab(() =>
            {
                var row = Ui.Obj("FriendRow").AddComponent<UiResultScreenFriend>();
                row.avatar = Ui.Add<RawImage>("Avatar", row.transform);
                row.scoreLabel = Ui.Text(row.transform, "FriendScore");
                row.sendMessageBtn = Ui.Button(row.transform, row, "OnBtnSendMessage").gameObject;
                return row;
            });
            over.socialPanel = Ui.Obj("Social", t);
            Ui.Button(over.socialPanel.transform, over, "OnButtonInviteFriends");
            over.guestPanel = Ui.Obj("Guest", t);
            Ui.Button(over.guestPanel.transform, over, "OnButtonConnect");
        }
    }
}

namespace Start
{
    public static partial class Popups
    {
        /// <summary>
        /// The three run popups, added to the full list in this order.
        /// </summary>
        static IEnumerable<BasePopup> RunPopups() => new BasePopup[] { Revive(), Pause(), RateUs() };

        static BasePopup Revive()
        {
            var p = Ui.Popup<RevivePopup>(PopupType.Revive);
            var t = p.transform;
            Ui.Text(t, "Title", "Revive?");
            p.currentGemsLabel = Ui.Text(t, "Tokens");
            p.timeBar = Ui.Image(t, "TimeBar");
            p.gemReviveBtn = Ui.Button(t, p, "OnButtonRevive");
            // The cost and price labels sit on their buttons, so each moves and hides with its
            // button.
            p.currentCostLabel = Ui.Text(p.gemReviveBtn.transform, "Cost");
            p.iapReviveBtn = Ui.Button(t, p, "OnButtonReviveWithIAP");
            p.iapCostLabel = Ui.Text(p.iapReviveBtn.transform, "Price");
            p.sptiteGemFullBtn = Ui.Sprite("revive_tokens_full");
            p.sptiteIapFullBtn = Ui.Sprite("revive_iap_full");
            Ui.Button(t, p, "OnButtonCancelRevive");
            p.gameOverVoices = new[] { V.GameOver_1, V.GameOver_2, V.GameOver_3, V.GameOver_4 };
            return p;
        }

        static BasePopup Pause()
        {
            var p = Ui.Popup<PausePopup>(PopupType.Pause);
            p.popupBody = Ui.Obj("Body", p.transform);
            Ui.Text(p.popupBody.transform, "Title", "Paused");
            Ui.Button(p.popupBody.transform, p, "OnResumeBtnClicked");
            Ui.Button(p.popupBody.transform, p, "OnButtonGoToMenuClicked");
            // The counter starts inactive, outside the popup body.
            p.counterObject = Scene1.Inactive(Ui.Obj("Counter", p.transform));
            p.counterLabel = Ui.Text(p.counterObject.transform, "Count");
            return p;
        }

        static BasePopup RateUs()
        {
            var p = Ui.Popup<RateUsPopup>(PopupType.RateUs);
            Ui.Text(p.transform, "Title", "Do you like the game? Rate it!");
            // Three buttons, each calling the handler of that name on the popup.
            foreach (var method in new[] { "OnBtnRate", "OnButtonLater", "OnBtnClose" })
                Ui.Button(p.transform, p, method);
            return p;
        }
    }
}
