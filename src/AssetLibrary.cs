/*
 * Loads and holds the game's shared assets as static fields, so screens and entities can read them
 * without a reference to the loader. The four planets are constructed when the class is first
 * used. Everything else, including the planets' own content, is filled in by LoadContent. It takes
 * a ContentManager and loads models, particle effects, texture packs, planets, UI textures, the
 * skybox and HUD textures, in that order. It also registers each planet in planetMap by PlanetType
 * and finishes by asking the controlling player to create its items.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using com.obmefen.axe;

namespace AvatarGalaxy {
    /// <summary>
    /// Static holder for every shared model, texture, particle effect and planet. The models,
    /// textures and particle effects are null until LoadContent has run once at startup.
    /// </summary>
    public class AssetLibrary
    {
        #region Fields

        /// <summary>
        /// Built from a content path in LoadContent rather than through content.Load, and given a
        /// size of 300 there.
        /// </summary>
        public static Skybox noiseSkyBox;
        public static Texture2D CronusCubes, NuskuCubes, AntumCubes, Controls, LaptopScreen,
            AntumMarker, CronusMarker, NuskuMarker, Circle, CubeCoinMarker, RelicsBG;
        
        /// <summary>
        /// Half the width and height of RelicsBG in pixels; it only holds a useful value after
        /// LoadContent has loaded that texture.
        /// </summary>
        public static Vector2 RelicsOrigin;

        public static Texture2D HeartMarker, WingMarker, HammerMarker,
            IceOrbMarker, FireOrbMarker, TabletMarker, RelicMenuCursor;

        public static Model hammer, heart, tablet, wings, 
            iceOrb, fireOrb,
            Penguin, Eyeball, Skull, Laptop, Torch, SilverBlockCoin, GoldBlockCoin, PlatinumBlockCoin;
        /// <summary>
        /// One shared particle effect object per effect type, each created and initialized in
        /// LoadContent.
        /// </summary>
        public static TorchFire torchFire;
        public static FallingStar fallingStar;
        public static Aura aura;
        public static AuraSmall auraSmall;
        public static AuraLarge auraLarge;
        public static IceAura iceAura;
        public static FireAura fireAura;
        public static Snow snow;
        public static TreadSmoke treadSmoke;
        public static TreadSnow treadSnow;
        public static WingDust wingDust;
        public static BuildingFragments buildingFragments;
        public static SkullSmoke skullSmoke;
        public static EnemyEther enemyEther;

        /// <summary>
        /// Planets exist from type initialization, before LoadContent runs, but their content and
        /// block coins are only set up inside LoadContent, so anything needing either must wait
        /// until then.
        /// </summary>
        public static HomePlanet homePlanet = new HomePlanet();
        public static Cronus cronusPlanet = new Cronus();
        public static Nusku nuskuPlanet = new Nusku();
        public static Antum antumPlanet = new Antum();

        /// <summary>
        /// Filled by LoadContent with the four planets above; a lookup before then finds nothing.
        /// </summary>
        public static Dictionary<PlanetType, Planet> planetMap = new Dictionary<PlanetType, Planet>();

        public static Texture2D cloud1 = null, cloud2 = null;
        public static Texture2D DialogPane = null, Darkness = null, Square = null;
        /// <summary>
        /// White tint at .85 alpha; InitSaveSuccessScreen uses it to draw its darkness overlay
        /// partly see-through.
        /// </summary>
        public static Color transparent1 = new Color(1f, 1f, 1f, .85f);

        //New Menu Background Textures
        public static Texture2D menuBGSandbox, menuBGAlien;

        //HUD
        public static Texture2D Heart, HeartEmpty;

        #endregion

        #region Method for Loading Content

        /// <summary>
        /// Must run only once, after the game instance exists, since each particle effect is built
        /// with GalaxyGame.getInstance(). A second call would throw at planetMap.Add because the
        /// four keys would already be present.
        /// </summary>
        public static void LoadContent(ContentManager content)
        {
            ////Textures

            Controls = content.Load<Texture2D>("UI\\Controls");
            Laptop = content.Load<Model>("Models/Laptop/Laptop");
            Torch = content.Load<Model>("Models/Torch");
            hammer = content.Load<Model>("Models/Relics/Hammer/hammer_fbx");
            heart = content.Load<Model>("Models/Relics/Heart/heart");
            tablet = content.Load<Model>("Models/Relics/Tablet/tablet");
            wings = content.Load<Model>("Models/Relics/Wings/wings");
            iceOrb = content.Load<Model>("Models/Relics/Orbs/IceOrb");
            fireOrb = content.Load<Model>("Models/Relics/Orbs/FireOrb");
            Penguin = content.Load<Model>("Models/Enemies/Penguin/Penguin");
            Eyeball = content.Load<Model>("Models/Enemies/Eye/Eyeball");
            Skull = content.Load<Model>("Models/Skull");
            SilverBlockCoin = content.Load<Model>("Models/BlockCoins/SilverBlockCoin");
            GoldBlockCoin = content.Load<Model>("Models/BlockCoins/GoldBlockCoin");
            PlatinumBlockCoin = content.Load<Model>("Models/BlockCoins/PlatinumBlockCoin");
            // Each effect is constructed with the game instance and this content manager, then
            // initialized straight away, so all effects are set up before any planet content
            // loads.
            torchFire = new TorchFire(GalaxyGame.getInstance(), content);
            torchFire.Initialize();
            fallingStar = new FallingStar(GalaxyGame.getInstance(), content);
            fallingStar.Initialize();
            aura = new Aura(GalaxyGame.getInstance(), content);
            aura.Initialize();
            auraSmall = new AuraSmall(GalaxyGame.getInstance(), content);
            auraSmall.Initialize();
            auraLarge = new AuraLarge(GalaxyGame.getInstance(), content);
            auraLarge.Initialize();
            iceAura = new IceAura(GalaxyGame.getInstance(), content);
            iceAura.Initialize();
            fireAura = new FireAura(GalaxyGame.getInstance(), content);
            fireAura.Initialize();
            snow = new Snow(GalaxyGame.getInstance(), content);
            snow.Initialize();
            buildingFragments = new BuildingFragments(GalaxyGame.getInstance(), content);
            buildingFragments.Initialize();
            treadSmoke = new TreadSmoke(GalaxyGame.getInstance(), content);
            treadSmoke.Initialize();
            treadSnow = new TreadSnow(GalaxyGame.getInstance(), content);
            treadSnow.Initialize();
            wingDust = new WingDust(GalaxyGame.getInstance(), content);
            wingDust.Initialize();
            enemyEther = new EnemyEther(GalaxyGame.getInstance(), content);
            enemyEther.Initialize();
            skullSmoke = new SkullSmoke(GalaxyGame.getInstance(), content);
            skullSmoke.Initialize();
            
            CronusCubes = content.Load<Texture2D>("Textures\\Packs\\Cronus");
            NuskuCubes = content.Load<Texture2D>("Textures\\Packs\\Nusku");
            AntumCubes = content.Load<Texture2D>("Textures\\Packs\\Antum");
            
            //LOAD PLANET CONTENT
            homePlanet.LoadContent(content);
            // Block coins are initialized right after each planet's own content, and the block
            // coin models loaded above are already assigned by this point.
            homePlanet.InitializeBlockCoins();
            cronusPlanet.LoadContent(content);
            cronusPlanet.InitializeBlockCoins();
            nuskuPlanet.LoadContent(content);
            nuskuPlanet.InitializeBlockCoins();
            antumPlanet.LoadContent(content);
            antumPlanet.InitializeBlockCoins();

            // Dictionary.Add rejects duplicate keys, so each PlanetType must appear here exactly
            // once.
            planetMap.Add(PlanetType.HomeWorld, homePlanet);
            planetMap.Add(PlanetType.Cronus, cronusPlanet);
            planetMap.Add(PlanetType.Nusku, nuskuPlanet);
            planetMap.Add(PlanetType.Antum, antumPlanet);
            
            cloud1 = content.Load<Texture2D>("Skyboxes\\Cloud1");
            cloud2 = content.Load<Texture2D>("Skyboxes\\Cloud2");
            DialogPane = content.Load<Texture2D>("UI\\DialogPane");
            Darkness = content.Load<Texture2D>("UI\\darkness");
            Square = content.Load<Texture2D>("UI\\square");
            LaptopScreen = content.Load<Texture2D>("UI\\LaptopScreen");
            CubeCoinMarker = content.Load<Texture2D>("UI\\CubeCoinMarker");
            AntumMarker = content.Load<Texture2D>("UI\\PlanetMarkers\\AntumDesertPlanetMarker");
            CronusMarker = content.Load<Texture2D>("UI\\PlanetMarkers\\CronusIcePlanetMarker");
            NuskuMarker = content.Load<Texture2D>("UI\\PlanetMarkers\\NuskuFirePlanetMarker");
            RelicsBG = content.Load<Texture2D>("UI\\RelicsBG");
            // Integer division halves the size before conversion, so an 801 by 600 texture gives
            // (400, 300); this line must follow the RelicsBG load.
            RelicsOrigin = new Vector2(RelicsBG.Width / 2, RelicsBG.Height / 2);
            HeartMarker = content.Load<Texture2D>("UI\\RelicMarkers\\HeartMarker");
            WingMarker = content.Load<Texture2D>("UI\\RelicMarkers\\WingMarker");
            HammerMarker = content.Load<Texture2D>("UI\\RelicMarkers\\HammerMarker");
            IceOrbMarker = content.Load<Texture2D>("UI\\RelicMarkers\\IceOrbMarker");
            FireOrbMarker = content.Load<Texture2D>("UI\\RelicMarkers\\FireOrbMarker");
            TabletMarker = content.Load<Texture2D>("UI\\RelicMarkers\\TabletMarker");
            RelicMenuCursor = content.Load<Texture2D>("UI\\RelicMenuCursor");

            // The skybox is built from its content path, then sized to 300.
            noiseSkyBox = new Skybox("Skyboxes/Noise", content);
            noiseSkyBox.size = 300.0f;

            Heart = content.Load<Texture2D>("UI/Hud/Heart");
            HeartEmpty = content.Load<Texture2D>("UI/Hud/HeartEmpty");

            // Runs last, after all the loads above, so item creation can use any asset assigned
            // here.
            GalaxyGame.getInstance().controllingPlayer.CreateItems();
        }
        #endregion
    }
}
