/*
 * Builds the run's content through Ui.Prefab builder delegates: four scenery blocks registered as
 * resources, the balance's level blocks parsed from compact spec strings, the prefabs the
 * placeholders name, one pool per PullType with low- and high-quality variants, and one avatar per
 * skin. Each spec token becomes a child of a DynamicBlock. It carries either a PlaceHolder typed
 * through the Letters table or a TutorialStep trigger. BuildDynamics maps those same
 * PlaceHolderType values to prefabs in a DynamicsManager. GameContent.FillRun creates the balance
 * object, sets its speed values, then hands it to FillLevel and fills the skin list from SkinData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using V = E_SfxVoiceType;
using T = PlaceHolderType;
using A = ActiveAbilityType;

namespace Start
{
    /// <summary>
    /// The level of a run: the blocks of the balance, the objects their placeholders name, the
    /// pools, the scenery, the skins' avatars and the sound manager.
    /// </summary>
    public static partial class Scene1
    {
        /// <summary>Resources of the run: the scenery blocks.</summary>
        public static void RegisterRunAssets()
        {
            // Registers four blocks, named "Enviro/Block0" to "Enviro/Block3".
            for (int i = 0; i < 4; i++)
            {
                // The copy gives each lambda its own value: a for loop shares one variable across
                // iterations, so lambdas run after the loop would all see 4.
                int n = i;
                Resources.Register("Enviro/Block" + n, Ui.Prefab(() => Enviro(n)));
            }
        }

        /// <summary>
        /// Three buildings per block, at x = 20 * i + 5 * n, with sprite index (n + i) % 5. For n =
        /// 3 this places building_3, building_4 and building_0 at x 15, 35 and 55.
        /// </summary>
        static GameObject Enviro(int n)
        {
            var block = Ui.Obj("Enviro" + n).AddComponent<EnviroBlock>();
            for (int i = 0; i < 3; i++)
                At(Ui.Obj("Building", block.transform), 20 * i + 5 * n, 0).AddComponent<SpriteRenderer>().sprite = Ui.Sprite("building_" + (n + i) % 5);
            // Decoration that low-quality devices leave out.
            var birds = At(Ui.Obj("Birds", block.transform), 30, 8);
            birds.AddComponent<ParticleSystem>();
            birds.AddComponent<QualityProfiledActovator>();
            return block.gameObject;
        }

        /// <summary>
        /// The balance's blocks, 60 units long. A spec lists "Kx:y:n": placeholder letter K at x, y
        /// (n of them 1.5 apart); "!Sx" is the tutorial step S.
        /// </summary>
        static readonly Dictionary<char, T> Letters = new Dictionary<char, T>
        {
            ['c'] = T.Coin, ['a'] = T.Laser_A, ['R'] = T.RageModeItem, ['X'] = T.BoostItem, ['b'] = T.Laser_B,
            ['l'] = T.Laser_C, ['h'] = T.NpcHumanA, ['p'] = T.NpcPlaneSmall, ['r'] = T.Rocket, ['z'] = T.Laser_Horizontal,
            ['d'] = T.Laser_Diagonal_A, ['e'] = T.Laser_Diagonal_B, ['B'] = T.NpcCarBig, ['P'] = T.NpcPlaneBig, ['s'] = T.NpcCarSmall,
        };

        /// <summary>
        /// The tutorial gets one block; every other difficulty gets two blocks through Blocks,
        /// which are named with suffixes _1 and _2.
        /// </summary>
        internal static void FillLevel(GameBalanceScriptable b)
        {
            // Traced example: "c3:1:4" places four coins at y 1 and x 3, 4.5, 6 and 7.5. "!A10"
            // places tutorial step A at x 10, y 0. "l28.5:1.4" places one Laser_C at x 28.5, y
            // 1.4.
            b.tutorialBlock = Block("Tutorial", "c3:1:4 !A10 a13 c16:1:4 !B25 l28.5:1.4 c32:1:2 !C36 b39 c43:1:2 !D46 a52 !E57");
            b.superEasy = Blocks("SuperEasy", "c4:1:6 h14 c20:1:6 X30:1 h36 s42 c48:1:5 R56:1", "c3:1:5 s12 c18:1:8 R32:1 h38 p44:3 c50:1:5 X57:1");
            b.easy = Blocks("Easy", "c4:1:5 a16 c22:1:5 h30 a40 c46:1:5 X53:1", "c4:1:5 a14 s24 c30:1:5 l40:1.4 R50:1");
            b.medium = Blocks("Medium", "c4:1:5 b14 p24:3 R29:1 l34:1.4 c40:1:5 z50:1.4", "r6 c10:1:5 a22 R27:1 d32 e42 X52:1");
            b.hard = Blocks("Hard", "a8 l16:1.4 b24 r30 a40 P48:3.5 l54:1.4", "d8 e16 z24:1.4 a32 b40 c44:1:4 R52:1");
        }

        /// <summary>
        /// Select's index is zero-based, so the second spec of "Easy" becomes "Easy_2".
        /// </summary>
        static List<GameObject> Blocks(string name, params string[] specs) => specs.Select((s, i) => Block(name + "_" + (i + 1), s)).ToList();

        static GameObject Block(string name, string spec) => Ui.Prefab(() =>
        {
            var block = Ui.Obj(name).AddComponent<DynamicBlock>();
            // Each block carries one tall trigger, sized 0.2 by 8 with offset 0, 4, that holds the
            // block's name as patternID.
            var info = Ui.Obj("PetternInfo", block.transform, "Interactive");
            Box(info, 0.2f, 8, 0, 4);
            info.AddComponent<PetternInfo>().patternID = name;
            foreach (string token in spec.Split(' '))
            {
                // A step token has '!' then the step letter, so its numbers start at index 2; a
                // placeholder token's numbers start right after its letter.
                bool step = token[0] == '!';
                // InvariantCulture makes "28.5" parse with a dot whatever the device's locale is.
                float[] n = token.Substring(step ? 2 : 1).Split(':').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                // The count is the third number, or 1 when absent. Because i is compared with a
                // float, a count of 2.5 would still yield three objects (i = 0, 1, 2).
                for (int i = 0; i < (n.Length > 2 ? n[2] : 1); i++)
                {
                    // Each object is named after its whole token. The missing y defaults to 0, and
                    // repeated objects step 1.5 along x.
                    var g = At(Ui.Obj(token, block.transform), n[0] + 1.5f * i, n.Length > 1 ? n[1] : 0);
                    // The letter must be a key of Letters, or the indexer throws
                    // KeyNotFoundException while the block is built.
                    if (!step) g.AddComponent<PlaceHolder>().objectType = Letters[token[0]];
                    else
                    {
                        Box(g, 0.5f, 8, 0, 4);
                        // The step letter's offset from 'A' is cast to TutorialStepType: 'A' gives
                        // 0 and 'E' gives 4.
                        g.AddComponent<TutorialStep>().type = (TutorialStepType)(token[1] - 'A');
                    }
                }
            }
            return block.gameObject;
        });

        /// <summary>
        /// Creates a parentless object, passing "Interactive" to Ui.Obj; the pooled coin and meat
        /// set that same string as their tag.
        /// </summary>
        static GameObject Interactive(string name) => Ui.Obj(name, null, "Interactive");

        /// <summary>
        /// Returns the same GameObject so calls can nest, as in
        /// With&lt;PulledCoin&gt;(With&lt;Coin&gt;(g)).
        /// </summary>
        static GameObject With<C>(GameObject g) where C : Component
        {
            g.AddComponent<C>();
            return g;
        }

        static GameObject Laser(string name, float w, float h, float ox, float oy)
        {
            var g = Interactive(name);
            Box(g, w, h, ox, oy);
            return With<ObstacleLaser>(g);
        }

        /// <summary>
        /// The box has no x offset; only its size and vertical offset vary per NPC.
        /// </summary>
        static GameObject Npc<C>(string name, float w, float h, float oy) where C : Destructible
        {
            var g = Interactive(name);
            Box(g, w, h, 0, oy);
            return With<C>(g);
        }

        static GameObject Pickup<C>(string name) where C : Collectable
        {
            var g = Interactive(name);
            Circle(g, 0.5f);
            return With<C>(g);
        }

        /// <summary>The objects the placeholders name, with the collectables the blocks may add.</summary>
        static DynamicsManager BuildDynamics()
        {
            var d = Ui.Obj("DynamicsManager").AddComponent<DynamicsManager>();
            // Pairs a PlaceHolderType with its prefab in d.prefabs. The R and X letters get no
            // entry here; the boosters and rage parts are set separately below.
            void Add(T type, Func<GameObject> build) => d.prefabs.Add(new DynamicObjects { type = type, prefab = Ui.Prefab(build) });
            Add(T.Coin, () =>
            {
                var coin = Interactive("Coin");
                Circle(coin, 0.4f);
                return With<Coin>(coin);
            });
            Add(T.Laser_A, () => Laser("LaserA", 0.6f, 1.2f, 0, 0.6f));
            Add(T.Laser_B, () => Laser("LaserB", 0.6f, 2.5f, 0, 1.25f));
            Add(T.Laser_C, () => Laser("LaserC", 0.6f, 1, 0, 0.5f));
            Add(T.Laser_Horizontal, () => Laser("LaserHorizontal", 3, 0.4f, 0, 0.2f));
            // The two diagonal lasers differ only in the sign of their x offset, +1 and -1.
            Add(T.Laser_Diagonal_A, () => Laser("LaserDiagonalA", 1, 1.5f, 1, 0.75f));
            Add(T.Laser_Diagonal_B, () => Laser("LaserDiagonalB", 1, 1.5f, -1, 0.75f));
            Add(T.NpcHumanA, Human);
            Add(T.NpcPlaneSmall, () => Npc<PlaneSmall>("PlaneSmall", 2, 0.8f, 0));
            Add(T.NpcPlaneBig, () => Npc<PlaneBig>("PlaneBig", 3, 1, 0));
            Add(T.NpcCarBig, () => Npc<BusBig>("Bus", 4, 2, 1));
            Add(T.NpcCarSmall, () => Npc<CarSmall>("CarSmall", 2, 1, 0.5f));
            Add(T.Rocket, () =>
            {
                // The controller's box is 30 by 5 with offset 15, 2. Its three missiles sit at x
                // 30 and heights 0.5, 1.6 and 3, and each one gets a "Sound" child with the
                // missile events component.
                var rocket = Ui.Obj("Rocket").AddComponent<ObstacleRocketController>();
                Box(rocket.gameObject, 30, 5, 15, 2);
                foreach (float y in new[] { 0.5f, 1.6f, 3f })
                {
                    var missile = At(Interactive("Missile"), 30, y);
                    Box(missile, 1.2f, 0.6f);
                    rocket.missles.Add(missile.AddComponent<ObstacleRocketMissle>());
                    Ui.Obj("Sound", missile.transform).AddComponent<ObstacleRocketMissleEvents>();
                }
                return rocket.gameObject;
            });
            // Three booster prefabs, each a Pickup with a circle of 0.5.
            d.randomBoosters = new[]
            {
                Ui.Prefab(() => Pickup<CollectableRandomBoost>("RandomBoost")),
                Ui.Prefab(() => Pickup<CollectableMagnet>("Magnet")),
                Ui.Prefab(() => Pickup<CollectableDoubleScore>("DoubleScore")),
            };
            // One rage part per RageModePowerupType value, named e.g. "RagePart" + type. Each
            // Select call has its own type parameter, so each builder sets its own type.
            d.rageModeCollectables = Enum.GetValues(typeof(RageModePowerupType)).Cast<RageModePowerupType>().Select(type => Ui.Prefab(() =>
            {
                var part = Pickup<CollectableRagePart>("RagePart" + type);
                part.GetComponent<CollectableRagePart>().type = type;
                return part;
            })).ToArray();
            return d;
        }

        static GameObject Human()
        {
            var human = Npc<NpcHuman_A>("Human", 0.8f, 1.6f, 0.8f).GetComponent<NpcHuman_A>();
            // Five sprite-renderer children, body, two arms and two legs, each handed to Ui.Set
            // under its part name.
            foreach (var part in new[] { "body", "armL", "armR", "legL", "legR" })
                Ui.Set(human, part, Ui.Add<SpriteRenderer>(part, human.transform));
            // Two NPC skins, built from the sprite sets with suffixes 1 and 2.
            human.skins = new[] { 1, 2 }.Select(i => new NpcASkin { body = Ui.Sprite("human_body_" + i), hand = Ui.Sprite("human_hand_" + i), leg = Ui.Sprite("human_leg_" + i) }).ToArray();
            // The blood spawn point is a child at 0, 1.
            human.bloodSpawnPoint = At(Ui.Obj("Blood", human.transform), 0, 1).transform;
            return human.gameObject;
        }

        /// <summary>A pool per PullType, each with its low- and high-quality prefab.</summary>
        static void BuildPools()
        {
            var manager = Ui.Obj("PullManager").AddComponent<PullManager>();
            // One SimplePuller per PullType value, each registered in manager.pullers with its
            // type.
            foreach (PullType type in Enum.GetValues(typeof(PullType)))
            {
                var puller = Ui.Add<SimplePuller>("Pull" + type, manager.transform);
                // The foreach variable is fresh in each iteration, so each pair of builder lambdas
                // sees its own type.
                puller.LowPrefab = Ui.Prefab(() => Pulled(type, false));
                puller.HighPrefab = Ui.Prefab(() => Pulled(type, true));
                // Each type gets its own x: type 0 gives -400 and type 2 gives -420.
                puller.xPullPosition = -400 - 10 * (int)type;
                manager.pullers.Add(new PullData { type = type, puller = puller });
            }
        }

        /// <summary>
        /// Objects are named e.g. "Coin_High" or "Coin_Low". The switch builds the type's parts,
        /// and only the high variant also gets a "Sparks" particle child.
        /// </summary>
        static GameObject Pulled(PullType type, bool high)
        {
            var g = Ui.Obj(type + (high ? "_High" : "_Low"));
            switch (type)
            {
                case PullType.HumanBloodFx:
                    var blood = g.AddComponent<HumanBloodFX>();
                    blood.groundSprite = Ui.Add<SpriteRenderer>("GroundBlood", g.transform);
                    blood.groundBlood = new[] { Ui.Sprite("blood_1"), Ui.Sprite("blood_2") };
                    blood.bonesFx = Particles("Bones", g.transform);
                    blood.bloodFx = Particles("Blood", g.transform);
                    Bursts(blood.bloodFx.gameObject);
                    break;
                case PullType.GroundCrackFx:
                    With<GroundCrackFx>(With<SpriteRenderer>(g));
                    break;
                case PullType.TextFx:
                    var text = g.AddComponent<TextFx>();
                    text.renderer = g.AddComponent<Renderer>();
                    text.textMesh = g.AddComponent<TextMesh>();
                    text.animator = g.AddComponent<Animator>();
                    break;
                case PullType.RandomMeat:
                    g.tag = "Interactive";
                    var rb = g.AddComponent<Rigidbody2D>();
                    rb.simulated = false;
                    Box(g, 0.6f, 0.6f, 0, 0.3f, false);
                    var meat = g.AddComponent<RandomMeat>();
                    meat.spriteRenderer = Ui.Add<SpriteRenderer>("Meat", g.transform);
                    meat.sprites = new[] { Ui.Sprite("steak"), Ui.Sprite("drumstick") };
                    meat.randomVoice = new[] { V.RandomMeat_1, V.RandomMeat_2, V.RandomMeat_3 };
                    g.AddComponent<PulledMeat>();
                    break;
                case PullType.Coin:
                    g.tag = "Interactive";
                    Circle(g, 0.4f);
                    // The pooled coin is created inactive.
                    With<PulledCoin>(With<Coin>(g)).SetActive(false);
                    break;
                // Every PullType without its own case becomes a particle system driven by
                // DefaultPulledParticles with the standard burst ranges.
                default:
                    g.AddComponent<DefaultPulledParticles>().particle = g.AddComponent<ParticleSystem>();
                    Bursts(g);
                    break;
            }
            if (high) Particles("Sparks", g.transform);
            return g;
        }

        /// <summary>
        /// Bursts of 2 to 4 particles in the low profile and 10 to 20 in the high one.
        /// </summary>
        static void Bursts(GameObject g)
        {
            var q = g.AddComponent<QualityProfiledParticle>();
            q.burstLow = new Vector2(2, 4);
            q.burstHigh = new Vector2(10, 20);
        }

        static readonly (SkinCode code, SkinType type, A ability)[] Skins =
        {
            (SkinCode._SKIN_DEFAULT, SkinType.Default, A.EquipGrabber),
            (SkinCode._SKIN_REX_01, SkinType.VirtualGoods, A.AtomicBreath),
            (SkinCode._SKIN_WINNER, SkinType.Special, A.Winner),
            (SkinCode._SKIN_REX_02, SkinType.VirtualGoods, A.FireBall),
            (SkinCode._SKIN_REX_03, SkinType.VirtualGoods, A.GoldenBullet),
            (SkinCode._SKIN_REX_04, SkinType.VirtualGoods, A.PartyBlast),
            (SkinCode._SKIN_REX_05, SkinType.VirtualGoods, A.GoldenBullet),
            (SkinCode._SKIN_REX_06, SkinType.VirtualGoods, A.FrozenBreath),
            (SkinCode._SKIN_REX_07, SkinType.VirtualGoods, A.FireBall),
            (SkinCode._SKIN_REX_08, SkinType.VirtualGoods, A.RainbowBlast),
            (SkinCode._SKIN_REX_09, SkinType.VirtualGoods, A.SquashRacket),
            (SkinCode._SKIN_REX_10, SkinType.VirtualGoods, A.AtomicBreath),
        };

        /// <summary>
        /// Twelve Skin entries, one per row of Skins, in table order. Abilities repeat across
        /// skins; for example, REX_03 and REX_05 both use GoldenBullet.
        /// </summary>
        internal static List<Skin> SkinData() => Skins.Select(s => new Skin
        {
            shortCode = s.code, type = s.type, abilityType = s.ability, prefab = Ui.Prefab(() => Avatar(s.code))
        }).ToList();

        /// <summary>The avatar of a skin, with the parts the abilities and power-ups use.</summary>
        static GameObject Avatar(SkinCode code)
        {
            var holder = Ui.Obj("Avatar" + code).AddComponent<AvatarReferenceHolder>();
            holder.mainAnimator = holder.gameObject.AddComponent<Animator>();
            holder.body = Ui.Add<SpriteRenderer>("Body", holder.transform).transform;
            holder.headPivot = At(Ui.Obj("HeadPivot", holder.transform), 0.8f, 1.8f).transform;
            // The goggles hang under the head pivot and start inactive.
            holder.laserGoogle = Inactive(Ui.Obj("LaserGoggles", holder.headPivot));
            foreach (float x in new[] { -1.5f, 1.5f })
            {
                // Two inactive grabbers at x -1.5 and 1.5, y 1. Each has a 2 by 2 box, and each
                // GraberTrigger is added to holder.graberTrigers.
                var grabber = Inactive(At(Ui.Obj("Grabber", holder.transform), x, 1));
                Box(grabber, 2, 2);
                holder.graberTrigers.Add(grabber.AddComponent<GraberTrigger>());
            }
            return holder.gameObject;
        }

    }

    public static partial class GameContent
    {
        /// <summary>The balance with its level blocks, and the skins with their avatars.</summary>
        static void FillRun(GameData data)
        {
            // The new balance becomes data.currentBalance before FillLevel fills its block lists.
            // gameSpeed is set to (9.5, 16), and the super-easy pattern range to 0.06.
            var balance = data.currentBalance = ScriptableObject.CreateInstance<GameBalanceScriptable>();
            balance.name = "Balance";
            balance.gameSpeed = new Vector2(9.5f, 16f);
            balance.patternSuperEasyRange = 0.06f;
            Scene1.FillLevel(balance);
            data.skinManagement.skinData = Scene1.SkinData();
        }
    }
}
