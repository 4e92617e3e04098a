// The scripts that Peer runs in a second copy of the game.
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy
{
    static class Scripts
    {
        static void Smoke()
        {
            Harness.Instance.ToMainMenu();
        }

        static void Dev()
        {
            Harness h = Harness.Instance;
            h.ToGamePlay();
            Console.WriteLine("in play " + h.Do(() => h.Game.controllingPlayer.Position));
            h.Do(() => { h.Game.progressData.acquiredHammer = true; h.Game.controllingPlayer.Position = new Vector3(47.5f, 15, 21.5f); h.Game.controllingPlayer.AvatarYaw = MathHelper.Pi; });
            h.Frames(60);
            h.Tap(Buttons.Y);
            for (int i = 0; i < 20; i++)
            {
                h.Frames(10);
                Console.WriteLine(h.Do(() => { var p = h.Game.controllingPlayer; var c = h.Game.gameManager.cameraManager.getCurrentCamera(); return p.Position + " eq " + p.currentEquipState + " prev " + p.builder.blockPrevious + " ok " + p.builder.blockInBuildableArea + " cam " + c.Position + " dir " + c.Direction + " yaw " + c.Yaw; }));
            }
            h.Do(() => { var gd = h.Game.GraphicsDevice; var data = new Color[1280*720]; gd.GetBackBufferData(data); var t = new Microsoft.Xna.Framework.Graphics.Texture2D(gd, 1280, 720); t.SetData(data); using (var f = System.IO.File.Create("/tmp/coord/dev2.png")) t.SaveAsPng(f, 1280, 720); });
            Console.WriteLine("SHOT"); Thread.Sleep(4000);
        }
    }
}
