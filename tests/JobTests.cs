/*
 * Drives one xUnit play-through of the game through the shared Harness. Every read or write of
 * game objects happens inside h.Do or an h.Until condition, so it runs on the game thread between
 * frames, and input comes from the virtual pad. Tests run in ordinal name order and the game is
 * never restarted, so each test starts where the earlier ones left it. For example, T10a expects
 * no hammer before T11 collects it, T19 expects T18 to leave the player on Cronus with the ice
 * orb, and T22 expects the relics from T11, T18, T20 and T21. Parallel runs are off for the
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using TechCraftEngine.WorldEngine;
using com.obmefen.axe;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AvatarGalaxy
{
    /// <summary>Runs a class's tests in the order of their names, so the jobs follow one play-through.</summary>
    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            // Ordinal comparison puts T10_ before T10a_ ('_' sorts before 'a') and T10a_ before
            // T11_ ('0' before '1'). The two-digit numbers keep the order of play.
            return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// One play-through of the game started as Program.Main starts it, driven with the virtual
    /// gamepad; each test is one job.
    /// </summary>
    [Collection("Game")]
    [TestCaseOrderer("AvatarGalaxy.ByName", "Tests")]
    public class JobTests
    {
        /// <summary>
        /// xUnit makes a new JobTests for each test, but all share the one Harness and game; the
        /// first test to run starts the game here.
        /// </summary>
        Harness h = Harness.Instance;

        /// <summary>
        /// Read through h.Game every time, so it must only be used inside steps that run on the
        /// game thread.
        /// </summary>
        Player Me { get { return h.Game.controllingPlayer; } }

        /// <summary>Waits for the planet's enemies to hurt the player standing among them.</summary>
        void HurtBy(Planet planet, Func<Enemy, Vector3> standAt)
        {
            byte health = h.Do(() => Me.Health);
            // Each try, once per frame, moves the player to standAt of the first active enemy and
            // stops it, so the enemy's movement does not leave the player behind. First throws if
            // no enemy is active, which ends the wait with an error rather than retrying.
            h.Until(() =>
            {
                Enemy enemy = planet.enemies.First(e => e.isActive);
                Me.Position = standAt(enemy);
                Me.Velocity = Vector3.Zero;
                return Me.Health < health;
            }, 30);
        }

        [Fact]
        public void T01_StartShowsTheStudioLogoThenTheTitleOverTheHomePlanet()
        {
            // Waits up to 60 s because the studio logo plays before the title reaches PressStart.
            h.Until(() => h.Game.gameManager.gameState == GameState.PressStart, 60);
            Assert.Same(AssetLibrary.homePlanet, h.Do(() => h.Game.gameManager.currentPlanet));
            Assert.Equal(CameraState.Orbit, h.Do(() => h.Game.gameManager.cameraManager.cameraState));
            Assert.Same(h.Game.mainMenuScreen, h.Top());
            Assert.Equal(SongType.Intro, h.Do(() => h.Game.musicManager.currentSong));
        }

        [Fact]
        public void T02_StartWithTheProfileZoomsToTheAvatarAndOpensTheMainMenu()
        {
            h.ToMainMenu();
            // The signed-in profile's gamertag keys the players dictionary, which must map it to
            // the controlling player.
            string tag = h.Do(() => Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
            Assert.Same(h.Do(() => h.Game.players[tag]), h.Do(() => Me));
            Assert.NotNull(h.Do(() => Me.avatarRenderer));
            h.Until(() => h.Game.gameManager.cameraManager.cameraState == CameraState.AutoAdjust);
        }

        [Fact]
        public void T03_MainMenuMovesWithThePadIntoSettingsAndCredits()
        {
            h.ToMainMenu();
            MainMenuScreen menu = h.Game.mainMenuScreen;
            // Entry 1 opens the options and entry 2 the credits; B leaves the first and A the
            // second.
            h.Choose(menu, 1);
            Assert.IsType<GlobalOptionsScreen>(h.Top());
            h.Tap(Buttons.B);
            h.UntilTop(s => s == menu);
            h.Choose(menu, 2);
            Assert.IsType<CreditScreen>(h.Top());
            h.Tap(Buttons.A);
            h.UntilTop(s => s == menu);
            // Two presses of up from the entry last chosen must end on entry 0.
            h.Tap(Buttons.DPadUp);
            h.Tap(Buttons.DPadUp);
            Assert.Equal(0, h.Do(() => menu.selectedEntry));
        }

        [Fact]
        public void T04_PlayWritesANewSaveAndEntersPlayOnTheHomePlanet()
        {
            h.ToMainMenu();
            h.Choose(h.Game.mainMenuScreen, 0);
            h.UntilTop(s => s is InitSaveSuccessScreen);
            // The saves are only found here when STORAGE_ROOT was unset when the harness started.
            string container = Path.Combine(Harness.StorageRoot, "AvatarGalaxy");
            Assert.True(File.Exists(Path.Combine(container, "AvatarGalaxy.dat")));
            Assert.True(File.Exists(Path.Combine(container, "AvatarGalaxyLevel.dat")));
            // A dismisses the save-success screen, and then play starts.
            h.Tap(Buttons.A);
            h.Until(() => h.Game.gameManager.gameState == GameState.GamePlay);
            Assert.Same(AssetLibrary.homePlanet, h.Do(() => h.Game.gameManager.currentPlanet));
            h.Until(() => h.Game.musicManager.currentSong == SongType.Home);
        }

        [Fact]
        public void T05_LeftStickWalksWithFootstepsAndAJumps()
        {
            h.ToGamePlay();
            Vector3 start = h.Do(() => Me.Position);
            // Axis 1 at 1 holds the left stick up for 30 frames.
            h.Axis(1, 1);
            h.Frames(30);
            // canPlay returning false for the walking sound is taken as footsteps having played
            // during the walk.
            Assert.False(h.Do(() => h.Game.galaxyAudio.canPlay(RepeatableSounds.WalkingSound)));
            h.Axis(1, 0);
            Vector3 walked = h.Do(() => Me.Position);
            Assert.True(Vector3.Distance(start, walked) > 1, "walked " + start + " to " + walked);
            // Y must match to two decimal places, so the walk stays at one height.
            Assert.Equal(start.Y, walked.Y, 2);

            // A is held for 20 frames. The jump must rise more than half a unit above where the
            // walk ended, then land exactly back at that height.
            h.Set(Buttons.A, true);
            h.Frames(20);
            Assert.True(h.Do(() => Me.Position.Y) > walked.Y + 0.5f);
            h.Set(Buttons.A, false);
            h.Until(() => Me.Position.Y == walked.Y && !Me.isJumping);
        }

        [Fact]
        public void T06_RightStickTurnsTheCameraAsTheAxisSettingSays()
        {
            h.ToGamePlay();
            float yaw = h.Do(() => h.Game.gameManager.cameraManager.getCurrentCamera().Yaw);
            h.Axis(2, 1);
            h.Frames(10);
            h.Axis(2, 0);
            float turned = h.Do(() => h.Game.gameManager.cameraManager.getCurrentCamera().Yaw) - yaw;
            Assert.True(turned > 0);

            // xzControl = -1 inverts the horizontal turn. It is set back to 1 before the assert,
            // so a failing check still leaves the default for later tests.
            h.Do(() => Settings.xzControl = -1);
            yaw = h.Do(() => h.Game.gameManager.cameraManager.getCurrentCamera().Yaw);
            h.Axis(2, 1);
            h.Frames(10);
            h.Axis(2, 0);
            h.Do(() => Settings.xzControl = 1);
            Assert.True(h.Do(() => h.Game.gameManager.cameraManager.getCurrentCamera().Yaw) < yaw);
        }

        [Fact]
        public void T07_CoinIsCollectedWithTheScoreSlidingIn()
        {
            h.ToGamePlay();
            // Takes the coin at height 10.5 and stands under it at height 10; the score must rise
            // by exactly its Value.
            BlockCoin coin = h.Do(() => AssetLibrary.homePlanet.blockCoins.First(c => c.Position.Y == 10.5f));
            int score = h.Do(() => h.Game.progressData.Score);
            h.Teleport(new Vector3(coin.Position.X, 10, coin.Position.Z));
            Assert.Equal(score + coin.Value, h.Do(() => h.Game.progressData.Score));
        }

        [Fact]
        public void T08_NpcOffersAAndPagesThroughItsLines()
        {
            h.ToGamePlay();
            Npc riley = h.HomeNpc<Riley>();
            // One unit along +x from Riley, the dialog must be offered.
            h.Teleport(h.Do(() => riley.Position + new Vector3(1, 0, 0)));
            Assert.Equal(DialogState.Available, h.Do(() => riley.dialogState));
            h.Tap(Buttons.A);
            Assert.True(h.Do(() => Me.inDialog));
            int lines = h.Do(() => riley.dialogStack.Length);
            // Each further A advances dialogCounter by one. With 3 lines, two taps make it 1 then
            // 2, and the next A ends the dialog.
            for (int i = 1; i < lines; i++)
            {
                h.Tap(Buttons.A);
                Assert.Equal(i, h.Do(() => riley.dialogCounter));
            }
            h.Tap(Buttons.A);
            Assert.False(h.Do(() => Me.inDialog));
            // Leaves the player away from Riley before later tests.
            h.Teleport(new Vector3(30, 10, 30));
        }

        [Fact]
        public void T09_FallingStarHurts()
        {
            h.ToGamePlay();
            byte health = h.Do(() => Me.Health);
            // The star is taken from the first projectile pool, set up and placed 3 units above
            // the player in one step, so the game never updates it half set up.
            h.Do(() =>
            {
                Projectile star = h.Game.ProjectilePool[0].alloc();
                star.Init(new GameTime(), null);
                star.Position = Me.Position + new Vector3(0, 3, 0);
                h.Game.projectileManager.Add(star);
            });
            h.Until(() => Me.Health < health, 10);
        }

        [Fact]
        public void T10_FallingOffTheWorldFaintsAndRespawns()
        {
            h.ToGamePlay();
            // This point lies off the world's edge, so the player falls until fragged.
            h.Teleport(new Vector3(120, 20, 126.5f));
            h.Until(() => Me.fragged, 30);
            Tween faint = h.Do(() => Me.uninteruptableAnimations[(int)PlayerAnimationType.Faint]);
            float start = h.Do(() => faint.Time);
            h.Frames(30);
            // Bounds how far the faint tween advances over 30 frames, checking that it follows the
            // game's time.
            Assert.True(h.Do(() => faint.Time) - start < 0.8f, "the faint runs at the game's pace");
            h.Until(() => !Me.fragged && Me.Health == Player.MAX_HEALTH, 30);
            // Respawn is at one of the home start positions, matched on x and z, at height exactly
            // 10.
            h.Until(() => AssetLibrary.homePlanet.startPositions.Any(p => p.X == Me.Position.X && p.Z == Me.Position.Z) && Me.Position.Y == 10, 30);
        }
            [Fact]
        public void T10a_YWithoutTheHammerEquipsNothing()
        {
            // Runs before T11, so the hammer is not yet collected and Y must leave nothing
            // equipped.
            h.ToGamePlay();
            h.Tap(Buttons.Y);
            Assert.Equal(PlayerEquipState.None, h.Do(() => Me.currentEquipState));
        }

        [Fact]
        public void T11_WalkingIntoARelicCollectsItWithTheFanfareAndTheRelicScreen()
        {
            h.ToGamePlay();
            Relic hammer = h.Game.gameManager.relicManager.hammer;
            Bound3f box = h.Do(() => hammer.collectBox);
            // Centre of the collect box in x and z, half a unit below box.b.
            h.Teleport(new Vector3((box.l + box.r) / 2, box.b - 0.5f, (box.n + box.f) / 2));
            PauseMenuScreen pause = h.Game.mainMenuScreen.pauseMenuScreen;
            h.Until(() => pause.pauseMenuState == PauseMenuState.Relics);
            Assert.True(h.Do(() => h.Game.progressData.acquiredHammer && !hammer.isActive));
            Assert.Equal(GameState.Paused, h.State());
            Assert.Equal(0, h.Do(() => pause.relicScreen.selectedRelic));
            // playingVictory is private to the music manager and is read through Flow.Field.
            Assert.True(h.Do(() => Flow.Field<bool>(h.Game.musicManager, "playingVictory")));
            h.Frames(40);
            h.Tap(Buttons.B);
            Assert.Equal(PauseMenuState.BaseMenu, h.Do(() => pause.pauseMenuState));

            h.Tap(Buttons.Start);
            // Pause entry 1 reopens the relic screen, which must show only the first of the six
            // relics as acquired.
            h.Choose(pause, 1);
            Assert.Equal(PauseMenuState.Relics, h.Do(() => pause.pauseMenuState));
            h.Frames(2);
            Assert.Equal(new[] { true, false, false, false, false, false }, h.Do(() => pause.relicScreen.relicsAcquired.ToArray()));
            h.Frames(40);
            // Down from relic 0 lands on 5, the last of the six, and up returns to 0.
            h.Tap(Buttons.DPadDown);
            Assert.Equal(5, h.Do(() => pause.relicScreen.selectedRelic));
            h.Tap(Buttons.DPadUp);
            Assert.Equal(0, h.Do(() => pause.relicScreen.selectedRelic));
            h.Tap(Buttons.B);
            Assert.Equal(GameState.GamePlay, h.State());
        }

        [Fact]
        public void T12_HammerShowsWhereTheBlockGoesAndBuildsOnTheStairs()
        {
            h.ToGamePlay();
            // At (47.5, 15, 21.5) the builder must find a buildable cell whose block is still Air.
            h.Teleport(new Vector3(47.5f, 15, 21.5f));
            h.Tap(Buttons.Y);
            Assert.Equal(PlayerEquipState.Build, h.Do(() => Me.currentEquipState));
            h.Until(() => Me.builder.blockInBuildableArea);
            Assert.Equal(BlockType.Air, h.Do(() => AssetLibrary.homePlanet.world.BlockAtPoint(Me.builder.blockPrevious)));
            Vector3 cell = h.Build();
            Assert.Equal(BlockType.SimpleBuild, h.Do(() => AssetLibrary.homePlanet.world.BlockAtPoint(cell)));
            // The built block must also appear in homeBlocks, the saved blocks of the home planet.
            Assert.Contains(h.Do(() => h.Game.levelSaveData.homeBlocks), b => b.Position == cell);

            int built = h.Do(() => h.Game.levelSaveData.homeBlocks.Count);
            // At (30.5, 10, 30.5) nothing is buildable, so pressing Y and waiting 60 frames must
            // leave homeBlocks unchanged. LeftShoulder then unequips the hammer.
            h.Teleport(new Vector3(30.5f, 10, 30.5f));
            Assert.False(h.Do(() => Me.builder.blockInBuildableArea));
            h.Tap(Buttons.Y);
            h.Frames(60);
            Assert.Equal(built, h.Do(() => h.Game.levelSaveData.homeBlocks.Count));
            h.Tap(Buttons.LeftShoulder);
            Assert.Equal(PlayerEquipState.None, h.Do(() => Me.currentEquipState));
        }

        [Fact]
        public void T13_PauseMenuRestrictsOnlinePlayInTheTrialAndBGoesBack()
        {
            h.ToGamePlay();
            h.Tap(Buttons.Start);
            PauseMenuScreen pause = h.Game.mainMenuScreen.pauseMenuScreen;
            Assert.Same(pause, h.Top());
            // The pause menu has six entries. In trial mode, entry 2 opens the online-restricted
            // notice instead of the network options.
            Assert.Equal(6, h.Do(() => pause.MenuEntries.Count));
            h.Choose(pause, 2);
            Assert.Same(ScreenConstants.screenMap[Screens.DemoOnlinePlayRestricted], h.Top());
            h.Tap(Buttons.A);
            h.UntilTop(s => s == pause);
            h.Tap(Buttons.B);
            Assert.Equal(GameState.GamePlay, h.State());
        }

        [Fact]
        public void T14_ExitGameNoGoesBackToThePauseMenu()
        {
            h.ToGamePlay();
            h.Tap(Buttons.Start);
            PauseMenuScreen pause = h.Game.mainMenuScreen.pauseMenuScreen;
            // Entry 5 asks to exit, and B answers no.
            h.Choose(pause, 5);
            Assert.IsType<ExitConfirmScreen>(h.Top());
            h.Tap(Buttons.B);
            h.UntilTop(s => s == pause);
            h.Tap(Buttons.B);
            Assert.Equal(GameState.GamePlay, h.State());
        }

        [Fact]
        public void T15_SettingsStepTheMusicVolumeShowTheControlsAndFlipTheAxes()
        {
            h.ToGamePlay();
            h.Tap(Buttons.Start);
            h.Choose(h.Game.mainMenuScreen.pauseMenuScreen, 3);
            GlobalOptionsScreen options = Assert.IsType<GlobalOptionsScreen>(h.Top());
            // Step is set to 9, so choosing entry 0 steps it to 10, at volume 0.5, and the next A
            // wraps it to 0, at volume 0.
            h.Do(() => h.Game.musicManager.Step = 9);
            h.Choose(options, 0);
            Assert.Equal(10, h.Do(() => h.Game.musicManager.Step));
            h.Until(() => Math.Abs(MusicManager.CurrentMusicInstance.Volume - 0.5f) < 0.001f);
            h.Tap(Buttons.A);
            Assert.Equal(0, h.Do(() => h.Game.musicManager.Step));
            h.Until(() => MusicManager.CurrentMusicInstance.Volume == 0);
            h.Do(() => h.Game.musicManager.Step = 7);
            h.Tap(Buttons.A);
            h.Choose(options, 1);
            Assert.IsType<ControlsScreen>(h.Top());
            h.Tap(Buttons.B);
            h.UntilTop(s => s == options);
            h.Choose(options, 2);
            // The y setting must be -1 here, and A flips it to 1.
            Assert.Equal(-1, h.Do(() => Settings.yControl));
            h.Tap(Buttons.A);
            Assert.Equal(1, h.Do(() => Settings.yControl));
            h.Tap(Buttons.B);
            h.UntilTop(s => s is PauseMenuScreen);

            // Entry 4 of the pause menu opens the credits, and the final B resumes play.
            h.Choose(h.Game.mainMenuScreen.pauseMenuScreen, 4);
            Assert.IsType<CreditScreen>(h.Top());
            h.Tap(Buttons.B);
            h.UntilTop(s => s is PauseMenuScreen);
            h.Tap(Buttons.B);
        }

        [Fact]
        public void T16_GetFullVersionIsAnsweredUnpaid()
        {
            h.ToGamePlay();
            h.Tap(Buttons.Start);
            // Y in the pause menu asks for the full version. The game must stay in trial mode with
            // the pause menu still on top.
            h.Tap(Buttons.Y);
            Assert.True(h.Do(() => Guide.IsTrialMode));
            Assert.IsType<PauseMenuScreen>(h.Top());
            h.Tap(Buttons.B);
        }

        [Fact]
        public void T17_LaptopInTheTrialKeepsTransportDisabled()
        {
            h.ToGamePlay();
            // With trial mode on, the laptop must not move the player: after 120 frames the planet
            // is still home, and Y opens no dialog.
            h.UseLaptop(PlanetType.Cronus);
            h.Frames(120);
            Assert.Same(AssetLibrary.homePlanet, h.Do(() => h.Game.gameManager.currentPlanet));
            h.Tap(Buttons.Y);
            Assert.False(h.Do(() => Me.inDialog));
            Assert.True(h.Do(() => Guide.IsTrialMode));
        }

        [Fact]
        public void T18_LaptopTakesThePlayerToCronusWhereHeartsShowAndPenguinsHurt()
        {
            h.ToGamePlay();
            // Trial mode stays off through T21, and T22 turns it back on.
            h.Do(() => Guide.SimulateTrialMode = false);
            h.UseLaptop(PlanetType.Cronus);
            Assert.True(h.Do(() => h.Game.gameManager.transitionManager.pendingTransition));
            h.Arrive(AssetLibrary.cronusPlanet);
            h.Until(() => h.Game.musicManager.currentSong == SongType.Cronus);
            HurtBy(AssetLibrary.cronusPlanet, e => e.Position);
            h.Collect(h.Game.gameManager.relicManager.heart);
            // The heart raises Player.MAX_HEALTH to 40, the value later respawns refill to.
            Assert.Equal(40, h.Do(() => Player.MAX_HEALTH));
            h.Collect(h.Game.gameManager.relicManager.iceOrb);
        }

        [Fact]
        public void T19_ThrownOrbHomesInOnAnEnemyAndKillsIt()
        {
            // Starts where T18 ended, on Cronus holding the ice orb. B must not equip the fire
            // orb, which is only collected in T20.
            Planet cronus = AssetLibrary.cronusPlanet;
            Assert.Same(cronus, h.Do(() => h.Game.gameManager.currentPlanet));
            h.Tap(Buttons.B);
            Assert.NotEqual(PlayerEquipState.FireOrb, h.Do(() => Me.currentEquipState));
            h.Tap(Buttons.X);
            Assert.Equal(PlayerEquipState.IceOrb, h.Do(() => Me.currentEquipState));
            Enemy penguin = h.Do(() => cronus.enemies.First(e => e.isActive));
            // Returns true at once, so this is a single step placing the player 3 units along +z
            // from the penguin with AvatarYaw 0.
            h.Until(() =>
            {
                Me.Position = penguin.Position + new Vector3(0, 0, 3);
                Me.AvatarYaw = 0;
                return true;
            });
            h.Tap(Buttons.X);
            // After X throws the orb, the player is kept beside the penguin each frame until the
            // penguin is inactive, within 10 s.
            h.Until(() =>
            {
                Me.Position = penguin.Position + new Vector3(0, 0, 3);
                return !penguin.isActive;
            }, 10);
        }

        [Fact]
        public void T20_NuskuEyeballsShootAndTheFireOrbTakesB()
        {
            // Travels by the laptop with trial mode still off since T18.
            h.ReturnHome();
            h.UseLaptop(PlanetType.Nusku);
            h.Arrive(AssetLibrary.nuskuPlanet);
            h.Until(() => h.Game.musicManager.currentSong == SongType.Nusku);
            // The eyeballs must hurt a player standing 4 units along x and 1 unit below them.
            HurtBy(AssetLibrary.nuskuPlanet, e => e.Position + new Vector3(4, -1, 0));
            h.Collect(h.Game.gameManager.relicManager.wings);
            h.Collect(h.Game.gameManager.relicManager.fireOrb);
            h.Tap(Buttons.B);
            Assert.Equal(PlayerEquipState.FireOrb, h.Do(() => Me.currentEquipState));
        }

        [Fact]
        public void T21_AntumSharksThrowSkullsAndLosingTheHeartsFaints()
        {
            h.ReturnHome();
            h.UseLaptop(PlanetType.Antum);
            h.Arrive(AssetLibrary.antumPlanet);
            h.Until(() => h.Game.musicManager.currentSong == SongType.Antum);

            // A shark that sees the player as it turns at a waypoint faces the player at once, and
            // once the player is gone it turns back to where it walks.
            DesertShark shark = h.Do(() => AssetLibrary.antumPlanet.enemies.OfType<DesertShark>().First(e => e.isActive && e.Velocity != Vector3.Zero));
            // Keeps the shark's walking velocity; a change in it marks a turn at a waypoint, the
            // moment the player is placed 6 units along +x.
            Vector3 leg = h.Do(() => shark.Velocity);
            h.Until(() =>
            {
                if (shark.Velocity == leg)
                {
                    return false;
                }
                Me.Position = shark.Position + new Vector3(6, 0, 0);
                Me.Velocity = Vector3.Zero;
                return true;
            }, 20);
            h.Until(() => shark.state == EnemyState.Attack, 5);
            // The expected yaw is Atan2 of shark minus player, x then z. With the player 6 along
            // +x, that is Atan2(-6, 0), about -1.57, compared to two decimals.
            Assert.Equal(0, h.Do(() => shark.Yaw - Math.Atan2(shark.Position.X - Me.Position.X, shark.Position.Z - Me.Position.Z)), 2);
            h.Teleport(AssetLibrary.antumPlanet.startPositions[0]);
            h.Until(() => shark.state == EnemyState.Sentry, 5);
            h.Frames(30);
            // Back in Sentry, the yaw must match Atan2 of the negated velocity, the same rule
            // applied to its walking direction.
            Assert.Equal(0, h.Do(() => shark.Yaw - Math.Atan2(-shark.Velocity.X, -shark.Velocity.Z)), 2);

            // Starting from health 5, the hits must faint the player, who then respawns at full
            // health on Antum rather than at home.
            h.Do(() => Me.Health = 5);
            HurtBy(AssetLibrary.antumPlanet, e => e.Position + new Vector3(6, 0, 0));
            h.Until(() => Me.fragged, 10);
            h.Until(() => !Me.fragged && Me.Health == Player.MAX_HEALTH, 30);
            Assert.Same(AssetLibrary.antumPlanet, h.Do(() => h.Game.gameManager.currentPlanet));
            h.Collect(h.Game.gameManager.relicManager.tablet);
        }

        [Fact]
        public void T22_ReturningHomeWithAllRelicsPlaysTheEndingTheme()
        {
            // By now T11, T18, T20 and T21 have collected six relics between them.
            Assert.True(h.Do(() => h.Game.AllRelicsFound()));
            h.ReturnHome();
            h.Until(() => h.Game.musicManager.currentSong == SongType.GameOver);
            h.Do(() => Guide.SimulateTrialMode = true);
        }

        [Fact]
        public void T23_OnlineTwoCopiesSeeEachOtherMoveAndBuildUntilTheHostEndsTheSession()
        {
            h.ToGamePlay();
            h.Do(() => Guide.SimulateTrialMode = false);
            // Binds port 0 on loopback to learn a free port number, then releases it. SESSION_PORT
            // and HOST_GAMERTAG are set in this process's environment before the peer starts.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Environment.SetEnvironmentVariable("SESSION_PORT", ((IPEndPoint)probe.LocalEndpoint).Port.ToString());
            probe.Stop();
            string me = h.Do(() => Me.gamer.Gamertag);
            Environment.SetEnvironmentVariable("HOST_GAMERTAG", me);

            // Pause, Network Options and its first entry: Host Game offline, End Online Session online.
            Action firstNetworkOption = () =>
            {
                h.Tap(Buttons.Start);
                h.Choose(h.Game.mainMenuScreen.pauseMenuScreen, 2);
                h.Choose(Assert.IsType<MultiPlayerSelectScreen>(h.Top()), 0);
            };
            Action host = () =>
            {
                firstNetworkOption();
                h.Choose(Assert.IsType<HostGameScreen>(h.Top()), 1);
                Assert.NotNull(h.Do(() => h.Game.networkSession));
                h.ToGamePlay();
            };
            host();

            using (Process peer = Peer.Start("JoinSession", Path.Combine(Harness.StorageRoot, "peer"), "Peer"))
            {
                string output = "";
                Action<string> readUntil = word =>
                {
                    // Searches all output read so far, including lines read elsewhere in this
                    // test. A null line means the peer's output closed, and the test fails showing
                    // everything it printed.
                    while (output.IndexOf(word) < 0)
                    {
                        string read = peer.StandardOutput.ReadLine();
                        Assert.True(read != null, "the second copy stopped:\n" + output);
                        output += read + "\n";
                    }
                };
                // After LISTED, the session is ended here and ENDED is sent. The test then waits
                // for REFUSED before hosting again and sending HOSTED.
                readUntil("LISTED");
                firstNetworkOption();
                Assert.Null(h.Do(() => h.Game.networkSession));
                peer.StandardInput.WriteLine("ENDED");
                readUntil("REFUSED");
                h.ToGamePlay();
                host();
                peer.StandardInput.WriteLine("HOSTED");

                // The join shows as a notification whose text is the peer's gamertag followed by
                // NotifyQueue.join; after that, the peer's avatar must load.
                h.Until(() => h.Game.gameManager.notifications.notifications.Any(n => n.message.ToString() == "Peer" + NotifyQueue.join), 60);
                h.Until(() => h.Game.players.ContainsKey("Peer") && h.Game.players["Peer"].avatarRenderer != null, 30);
                Vector3 seen = h.Do(() => h.Game.players["Peer"].Position);
                peer.StandardInput.WriteLine("GO");
                // After GO, the peer's player must move more than one unit from where it was seen.
                h.Until(() => Vector3.Distance(h.Game.players["Peer"].Position, seen) > 1, 60);
                // Reads the peer's lines until two BUILT x y z lines have come, and each such cell
                // must turn SimpleBuild in the home world within 10 s. Other lines are only kept
                // in output.
                for (int built = 0; built < 2; )
                {
                    string read = peer.StandardOutput.ReadLine();
                    Assert.True(read != null, "the second copy stopped:\n" + output);
                    output += read + "\n";
                    string[] line = read.Split(' ');
                    if (line[0] == "BUILT")
                    {
                        Vector3 cell = new Vector3(float.Parse(line[1]), float.Parse(line[2]), float.Parse(line[3]));
                        h.Until(() => AssetLibrary.homePlanet.world.BlockAtPoint(cell) == BlockType.SimpleBuild, 10);
                        built++;
                    }
                }

                // The hammer is collected first when earlier tests have not done so, such as when
                // this test runs alone.
                if (!h.Do(() => h.Game.progressData.acquiredHammer))
                {
                    h.Collect(h.Game.gameManager.relicManager.hammer);
                }
                Vector3 mine = h.Build();
                // The cell built here is sent as BLOCK x y z, and the test waits for the peer to
                // answer SAW.
                peer.StandardInput.WriteLine("BLOCK " + mine.X + " " + mine.Y + " " + mine.Z);
                readUntil("SAW");

                // Online, the first network option ends the session. The peer is then read to the
                // end, must exit, and must have printed SCRIPT OK.
                firstNetworkOption();
                Assert.Null(h.Do(() => h.Game.networkSession));
                output += peer.StandardOutput.ReadToEnd();
                peer.WaitForExit();
                Assert.Contains("SCRIPT OK", output);
            }
            // Returns to play and restores trial mode, as the tests before T18 had it.
            h.ToGamePlay();
            h.Do(() => Guide.SimulateTrialMode = true);
        }
    }
}
