// Steps that bring the game to a place the way a player does, shared by the tests and scripts.
using System;
using System.Linq;
using System.Reflection;
using com.obmefen.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy
{
    static class Flow
    {
        public static GameState State(this Harness h)
        {
            return h.Do(() => h.Game.gameManager.gameState);
        }

        public static GameScreen Top(this Harness h)
        {
            return h.Do(() => h.Game.screenManager.GetScreens().LastOrDefault());
        }

        /// <summary>Waits until the screen on top of the stack is the one asked for.</summary>
        public static void UntilTop(this Harness h, Func<GameScreen, bool> isTop)
        {
            h.Until(() => isTop(h.Game.screenManager.GetScreens().LastOrDefault()));
        }

        /// <summary>Waits out the studio logo; from the title, Start brings the main menu.</summary>
        public static void ToMainMenu(this Harness h)
        {
            h.Until(() => h.Game.gameManager.gameState != GameState.DWLogo, 60);
            if (h.State() == GameState.PressStart)
            {
                h.Tap(Buttons.Start);
                h.Until(() => h.Game.gameManager.gameState == GameState.MainMenu);
            }
        }

        /// <summary>Moves the menu cursor with the D-pad until the entry is selected, then presses A.</summary>
        public static void Choose(this Harness h, MenuScreen menu, int entry)
        {
            while (h.Do(() => menu.selectedEntry) != entry)
            {
                h.Tap(Buttons.DPadDown);
            }
            h.Tap(Buttons.A);
        }

        /// <summary>
        /// From the title or the main menu: Play, then A on the save prompt, into play; waits out
        /// the input delay that follows a menu.
        /// </summary>
        public static void ToGamePlay(this Harness h)
        {
            if (h.State() == GameState.Paused)
            {
                h.Tap(Buttons.Start);
            }
            if (h.State() != GameState.GamePlay)
            {
                h.ToMainMenu();
                h.Choose(h.Do(() => h.Game.mainMenuScreen), 0);
                h.UntilTop(s => s is InitSaveSuccessScreen);
                h.Tap(Buttons.A);
            }
            h.Until(() => h.Game.gameManager.gameState == GameState.GamePlay);
            h.Frames(25);
        }

        public static void Teleport(this Harness h, Vector3 position)
        {
            h.Do(() => { h.Game.controllingPlayer.Position = position; h.Game.controllingPlayer.Velocity = Vector3.Zero; });
            h.Frames(20);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static Npc HomeNpc<T>(this Harness h)
        {
            return h.Do(() => Field<NpcManager>(AssetLibrary.homePlanet, "npcManager").OfType<T>().Cast<Npc>().First());
        }

        /// <summary>Stands in the relic's collect box, waits for the relic screen it opens and closes it.</summary>
        public static void Collect(this Harness h, Relic relic)
        {
            Bound3f box = h.Do(() => relic.collectBox);
            h.Teleport(new Vector3((box.l + box.r) / 2, box.b - 0.5f, (box.n + box.f) / 2));
            h.Until(() => h.Game.mainMenuScreen.pauseMenuScreen.pauseMenuState == PauseMenuState.Relics);
            h.Frames(40);
            h.Tap(Buttons.B);
            h.Until(() => h.Game.mainMenuScreen.pauseMenuScreen.pauseMenuState == PauseMenuState.BaseMenu);
            h.ToGamePlay();
        }

        /// <summary>On the stairs' landing with the hammer: Y equips, Y builds where the outline is; returns the cell.</summary>
        public static Vector3 Build(this Harness h)
        {
            Player me = h.Game.controllingPlayer;
            h.Teleport(new Vector3(47.5f, 15, 21.5f));
            if (h.Do(() => me.currentEquipState) != PlayerEquipState.Build)
            {
                h.Tap(Buttons.Y);
            }
            h.Until(() => me.builder.blockInBuildableArea);
            Vector3 cell = h.Do(() => me.builder.blockPrevious);
            h.Tap(Buttons.Y);
            h.Frames(60);
            return cell;
        }

        /// <summary>At the laptop's platform: A opens the terminal, the D-pad picks the planet, A confirms.</summary>
        public static void UseLaptop(this Harness h, PlanetType planet)
        {
            Npc laptop = h.HomeNpc<Laptop>();
            if (h.Do(() => laptop.dialogState) != DialogState.Active)
            {
                h.Teleport(new Vector3(52.9f, 25, 46.5f));
                h.Tap(Buttons.A);
                h.Until(() => laptop.dialogState == DialogState.Active);
            }
            while (h.Do(() => Field<PlanetType>(laptop, "selectedPlanet")) != planet)
            {
                h.Tap(Buttons.DPadUp);
            }
            h.Tap(Buttons.A);
        }

        public static void Arrive(this Harness h, Planet planet)
        {
            h.Until(() => h.Game.gameManager.currentPlanet == planet, 10);
            h.Until(() => h.Game.controllingPlayer.Velocity.Y == 0 && h.Game.controllingPlayer.Position.Y < 39, 20);
        }

        public static void ReturnHome(this Harness h)
        {
            h.Tap(Buttons.Start);
            h.Choose(h.Game.mainMenuScreen.pauseMenuScreen, 0);
            h.Arrive(AssetLibrary.homePlanet);
        }
    }
}
