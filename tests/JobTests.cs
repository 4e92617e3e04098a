using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using TechCraftEngine.WorldEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace AvatarGalaxy
{
    /// <summary>Runs a class's tests in the order of their names, so the jobs follow one play-through.</summary>
    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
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
        Harness h = Harness.Instance;

        Player Me { get { return h.Game.controllingPlayer; } }

        void Teleport(Vector3 position)
        {
            h.Do(() => { Me.Position = position; Me.Velocity = Vector3.Zero; });
            h.Frames(20);
        }

        [Fact]
        public void T01_StartShowsTheStudioLogoThenTheTitleOverTheHomePlanet()
        {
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
            h.Choose(menu, 1);
            Assert.IsType<GlobalOptionsScreen>(h.Top());
            h.Tap(Buttons.B);
            h.Until(() => h.Game.screenManager.GetScreens().Last() == menu);
            h.Choose(menu, 2);
            Assert.IsType<CreditScreen>(h.Top());
            h.Tap(Buttons.A);
            h.Until(() => h.Game.screenManager.GetScreens().Last() == menu);
            h.Tap(Buttons.DPadUp);
            h.Tap(Buttons.DPadUp);
            Assert.Equal(0, h.Do(() => menu.selectedEntry));
        }

        [Fact]
        public void T04_PlayWritesANewSaveAndEntersPlayOnTheHomePlanet()
        {
            h.ToMainMenu();
            h.Choose(h.Game.mainMenuScreen, 0);
            h.Until(() => h.Game.screenManager.GetScreens().Last() is InitSaveSuccessScreen);
            string container = Path.Combine(Harness.StorageRoot, "AvatarGalaxy");
            Assert.True(File.Exists(Path.Combine(container, "AvatarGalaxy.dat")));
            Assert.True(File.Exists(Path.Combine(container, "AvatarGalaxyLevel.dat")));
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
            h.Axis(1, 1);
            h.Frames(30);
            Assert.False(h.Do(() => h.Game.galaxyAudio.canPlay(RepeatableSounds.WalkingSound)));
            h.Axis(1, 0);
            Vector3 walked = h.Do(() => Me.Position);
            Assert.True(Vector3.Distance(start, walked) > 1, "walked " + start + " to " + walked);
            Assert.Equal(start.Y, walked.Y, 2);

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
            BlockCoin coin = h.Do(() => AssetLibrary.homePlanet.blockCoins.First(c => c.Position.Y == 10.5f));
            int score = h.Do(() => h.Game.progressData.Score);
            Teleport(new Vector3(coin.Position.X, 10, coin.Position.Z));
            Assert.Equal(score + coin.Value, h.Do(() => h.Game.progressData.Score));
        }

        [Fact]
        public void T08_NpcOffersAAndPagesThroughItsLines()
        {
            h.ToGamePlay();
            Npc riley = h.Do(() => ((NpcManager)typeof(HomePlanet).GetField("npcManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(AssetLibrary.homePlanet)).OfType<Riley>().First());
            Teleport(h.Do(() => riley.Position + new Vector3(1, 0, 0)));
            Assert.Equal(DialogState.Available, h.Do(() => riley.dialogState));
            h.Tap(Buttons.A);
            Assert.True(h.Do(() => Me.inDialog));
            int lines = h.Do(() => riley.dialogStack.Length);
            for (int i = 1; i < lines; i++)
            {
                h.Tap(Buttons.A);
                Assert.Equal(i, h.Do(() => riley.dialogCounter));
            }
            h.Tap(Buttons.A);
            Assert.False(h.Do(() => Me.inDialog));
            Teleport(new Vector3(30, 10, 30));
        }

        [Fact]
        public void T09_FallingStarHurts()
        {
            h.ToGamePlay();
            byte health = h.Do(() => Me.Health);
            h.Do(() =>
            {
                Projectile star = h.Game.ProjectilePool[0].alloc();
                star.Init(new GameTime(), (Player)null);
                star.Position = Me.Position + new Vector3(0, 3, 0);
                h.Game.projectileManager.Add(star);
            });
            h.Until(() => Me.Health < health, 10);
        }

        [Fact]
        public void T10_FallingOffTheWorldFaintsAndRespawns()
        {
            h.ToGamePlay();
            Teleport(new Vector3(120, 20, 126.5f));
            h.Until(() => Me.fragged, 30);
            h.Until(() => !Me.fragged && Me.Health == Player.MAX_HEALTH, 30);
            h.Until(() => AssetLibrary.homePlanet.startPositions.Any(p => p.X == Me.Position.X && p.Z == Me.Position.Z) && Me.Position.Y == 10, 30);
        }
    }
}
