// Stand-in for the game's image content: plain Texture2D, TextureCube and particle placeholders.
using System;

/// <summary>
/// Builds each image from a filled rectangle with shapes painted over it in call order, then writes
/// it as a Texture2D or TextureCube content file through Xnb.Write.
/// </summary>
static class Textures
{
    /// <summary>
    /// Reader type names passed to Xnb.Write with each file, one for flat textures and one for cube
    /// textures.
    /// </summary>
    const string Texture2DReader = "Microsoft.Xna.Framework.Content.Texture2DReader";
    const string TextureCubeReader = "Microsoft.Xna.Framework.Content.TextureCubeReader";
    /// <summary>
    /// Written first in every texture; it goes with the four bytes a pixel that Premultiplied
    /// produces.
    /// </summary>
    const int SurfaceFormatColor = 0;

    /// <summary>
    /// All four channels are zero, so the pixel is transparent and Premultiplied turns it into four
    /// zero bytes.
    /// </summary>
    static readonly uint Clear = 0x00000000;

    /// <summary>
    /// Each call writes one named file under contentDir; in the nested calls the innermost Fill
    /// runs first and every outer call paints over it, so the outermost shape ends on top.
    /// </summary>
    public static void Write(string contentDir)
    {
        // Screens and menus.
        Texture(contentDir, "UI/SplashScreen", Ellipse(Fill(1280, 720, Rgb(20, 24, 60)), 0.5f, Rgb(240, 150, 50)));
        // A full-size white ellipse under a purple one at 0.9 leaves a white ring: on 800x300 the
        // radii drop from 400 and 150 to 360 and 135, so the ring is 40 pixels wide at the sides
        // and 15 at top and bottom.
        Texture(contentDir, "UI/Menu/AvatarGalaxyLogo", Ellipse(Ellipse(Fill(800, 300, Clear), 1, Rgb(250, 250, 255)), 0.9f, Rgb(120, 60, 200)));
        Texture(contentDir, "UI/Menu/screenBG", Frame(Fill(256, 256, Rgba(20, 30, 70, 200)), 4, Rgb(200, 200, 240)));
        Texture(contentDir, "UI/Menu/pressStart", Frame(Fill(512, 64, Rgb(250, 210, 60)), 4, Rgb(150, 80, 20)));
        Texture(contentDir, "UI/Menu/selectedOver", Frame(Fill(64, 16, Rgba(250, 230, 120, 160)), 2, Rgb(250, 250, 200)));
        Texture(contentDir, "UI/Buttons/AButton", Button(Rgb(60, 180, 60)));
        Texture(contentDir, "UI/Buttons/BButton", Button(Rgb(200, 50, 50)));
        Texture(contentDir, "UI/Buttons/XButton", Button(Rgb(50, 100, 220)));
        Texture(contentDir, "UI/Buttons/YButton", Button(Rgb(230, 200, 40)));
        Texture(contentDir, "UI/Controls", Frame(Fill(1280, 720, Rgb(40, 40, 48)), 40, Rgb(90, 90, 110)));
        Texture(contentDir, "UI/DialogPane", Frame(Fill(800, 250, Rgba(30, 30, 60, 220)), 4, Rgb(240, 240, 255)));
        Texture(contentDir, "UI/darkness", Fill(8, 8, Rgb(0, 0, 0)));
        Texture(contentDir, "UI/square", Fill(8, 8, Rgb(255, 255, 255)));
        Texture(contentDir, "UI/LaptopScreen", Frame(Fill(1280, 720, Rgb(10, 24, 12)), 60, Rgb(70, 70, 80)));
        Texture(contentDir, "UI/CubeCoinMarker", Frame(Fill(64, 64, Rgb(240, 200, 60)), 6, Rgb(160, 120, 20)));
        Texture(contentDir, "UI/PlanetMarkers/AntumDesertPlanetMarker", Planet(Rgb(220, 180, 110)));
        Texture(contentDir, "UI/PlanetMarkers/CronusIcePlanetMarker", Planet(Rgb(170, 210, 240)));
        Texture(contentDir, "UI/PlanetMarkers/NuskuFirePlanetMarker", Planet(Rgb(220, 80, 40)));
        Texture(contentDir, "UI/RelicsBG", Frame(Fill(640, 440, Rgba(40, 30, 70, 230)), 6, Rgb(200, 180, 120)));
        Texture(contentDir, "UI/RelicMarkers/HammerMarker", Marker(Rgb(150, 120, 90)));
        Texture(contentDir, "UI/RelicMarkers/WingMarker", Marker(Rgb(235, 235, 245)));
        Texture(contentDir, "UI/RelicMarkers/HeartMarker", Marker(Rgb(220, 40, 60)));
        Texture(contentDir, "UI/RelicMarkers/IceOrbMarker", Marker(Rgb(120, 220, 250)));
        Texture(contentDir, "UI/RelicMarkers/FireOrbMarker", Marker(Rgb(250, 130, 30)));
        Texture(contentDir, "UI/RelicMarkers/TabletMarker", Marker(Rgb(110, 150, 110)));
        Texture(contentDir, "UI/RelicMenuCursor", Frame(Fill(168, 104, Clear), 6, Rgb(255, 230, 60)));
        Texture(contentDir, "UI/Hud/Heart", Ellipse(Fill(32, 32, Clear), 1, Rgb(220, 30, 50)));
        // The same ring method on 32x32: a light full disc under a dark one at 0.7 leaves a rim
        // about 5 pixels wide.
        Texture(contentDir, "UI/Hud/HeartEmpty", Ellipse(Ellipse(Fill(32, 32, Clear), 1, Rgb(200, 200, 200)), 0.7f, Rgb(60, 60, 60)));

        // Studio logo screen.
        Texture(contentDir, "DWLogo/Logo", Frame(Fill(512, 256, Rgb(245, 245, 245)), 12, Rgb(40, 90, 200)));
        Texture(contentDir, "DWLogo/Clouds", Ellipse(Fill(800, 400, Clear), 1, Rgba(255, 255, 255, 220)));
        Texture(contentDir, "DWLogo/Sky", Fill(1280, 720, Rgb(110, 170, 230)));
        // Paints the rows from about 70% of the height down to the bottom black and leaves the
        // rows above transparent.
        Texture(contentDir, "DWLogo/Black", Band(Fill(1280, 720, Clear), 0.7f, 1, Rgb(0, 0, 0)));

        // World textures: block atlases and the two cloud billboards of the home sky.
        Texture(contentDir, "Textures/Packs/Cronus", Frame(Fill(64, 64, Rgb(190, 225, 245)), 4, Rgb(120, 170, 210)));
        Texture(contentDir, "Textures/Packs/Nusku", Frame(Fill(64, 64, Rgb(170, 60, 40)), 4, Rgb(90, 30, 20)));
        Texture(contentDir, "Textures/Packs/Antum", Frame(Fill(64, 64, Rgb(225, 200, 140)), 4, Rgb(170, 140, 90)));
        Texture(contentDir, "Skyboxes/Cloud1", Ellipse(Fill(256, 128, Clear), 1, Rgba(255, 255, 255, 200)));
        Texture(contentDir, "Skyboxes/Cloud2", Ellipse(Fill(256, 128, Clear), 1, Rgba(235, 235, 250, 200)));

        // Particle textures, loaded by the engine under bare names.
        Texture(contentDir, "aura", Blob(Rgb(255, 255, 220)));
        Texture(contentDir, "fire", Blob(Rgb(255, 150, 50)));
        Texture(contentDir, "snowflake", Blob(Rgb(255, 255, 255)));
        Texture(contentDir, "smoke", Blob(Rgb(140, 140, 140)));
        Texture(contentDir, "snow", Blob(Rgb(240, 240, 255)));
        Texture(contentDir, "spark", Blob(Rgb(255, 240, 150)));
        Texture(contentDir, "bricks", Frame(Fill(32, 32, Rgb(160, 90, 60)), 3, Rgb(90, 50, 30)));

        // Sky layers: opaque outer skies; the inner layers drawn over them are mostly transparent.
        Cube(contentDir, "Skyboxes/Space/Space", Stars(Rgb(10, 10, 30), Rgb(230, 230, 255), 40));
        // Inner sky layers keep transparent top and bottom faces and paint only a horizontal band
        // on the four sides, so the outer sky shows through the rest.
        Cube(contentDir, "Skyboxes/Space/FloatingIslands", Sides(Band(Fill(64, 64, Clear), 0.55f, 0.7f, Rgb(90, 120, 60)), Clear, Clear));
        Cube(contentDir, "Skyboxes/Space/Clouds", Sides(Band(Fill(64, 64, Clear), 0.45f, 0.6f, Rgba(255, 255, 255, 100)), Clear, Clear));
        Cube(contentDir, "Skyboxes/Noise", Stars(Clear, Rgba(255, 255, 255, 60), 60));
        Cube(contentDir, "Skyboxes/Antum/Sky", Sides(Band(Fill(64, 64, Rgb(240, 190, 120)), 0.5f, 1, Rgb(200, 160, 100)), Rgb(240, 190, 120), Rgb(200, 160, 100)));
        Cube(contentDir, "Skyboxes/Cronus/Sky", Sides(Band(Fill(64, 64, Rgb(180, 210, 240)), 0.5f, 1, Rgb(225, 238, 250)), Rgb(180, 210, 240), Rgb(225, 238, 250)));
        Cube(contentDir, "Skyboxes/Nusku/Sky", Sides(Band(Fill(64, 64, Rgb(110, 30, 30)), 0.5f, 1, Rgb(60, 15, 10)), Rgb(110, 30, 30), Rgb(60, 15, 10)));
        Cube(contentDir, "Skyboxes/Nusku/Clouds", Sides(Band(Fill(64, 64, Clear), 0.4f, 0.6f, Rgba(120, 70, 60, 90)), Clear, Clear));
    }

    /// <summary>An image: width, height and one packed RGBA colour (R in the low byte) a pixel.</summary>
    class Image
    {
        public int Width;
        public int Height;
        public uint[] Pixels;
    }

    /// <summary>
    /// Packs R into the low byte and A into the high one: Rgb(240, 150, 50) gives 0xFF3296F0.
    /// Nothing limits the inputs, so a value above 255 spills into the next channel.
    /// </summary>
    static uint Rgba(int r, int g, int b, int a)
    {
        return (uint)(r | g << 8 | b << 16 | a << 24);
    }

    static uint Rgb(int r, int g, int b)
    {
        return Rgba(r, g, b, 255);
    }

    static Image Fill(int width, int height, uint color)
    {
        var image = new Image { Width = width, Height = height, Pixels = new uint[width * height] };
        Array.Fill(image.Pixels, color);
        return image;
    }

    /// <summary>Paints a border of the given width around the edge.</summary>
    static Image Frame(Image image, int width, uint color)
    {
        for (int y = 0; y < image.Height; y++)
        {
            for (int x = 0; x < image.Width; x++)
            {
                // A pixel is border when it lies within width of any edge: for Marker's 128x96
                // image and width 4, that is columns 0-3 and 124-127 and rows 0-3 and 92-95. A
                // width of half the smaller side or more paints the whole image.
                if (x < width || y < width || x >= image.Width - width || y >= image.Height - width)
                {
                    image.Pixels[y * image.Width + x] = color;
                }
            }
        }
        return image;
    }

    /// <summary>Paints the centred ellipse filling the given fraction of the image.</summary>
    static Image Ellipse(Image image, float fraction, uint color)
    {
        // Radii are half the image size times fraction, so 1 touches all four edges and 0.5 spans
        // the middle half.
        float rx = image.Width * fraction / 2, ry = image.Height * fraction / 2;
        for (int y = 0; y < image.Height; y++)
        {
            for (int x = 0; x < image.Width; x++)
            {
                // Distances are taken from pixel centres and divided by the radii, so dx*dx +
                // dy*dy <= 1 is the unit circle stretched to the ellipse.
                float dx = (x + 0.5f - image.Width / 2f) / rx, dy = (y + 0.5f - image.Height / 2f) / ry;
                if (dx * dx + dy * dy <= 1)
                {
                    image.Pixels[y * image.Width + x] = color;
                }
            }
        }
        return image;
    }

    /// <summary>Paints the rows from fraction top to fraction bottom of the height.</summary>
    static Image Band(Image image, float top, float bottom, uint color)
    {
        // Rows run from Height*top truncated up to, but not including, Height*bottom truncated; on
        // the 64-pixel sky faces a band from 0.5 to 1 paints rows 32 to 63, the lower half, since
        // row 0 is the top.
        for (int y = (int)(image.Height * top); y < (int)(image.Height * bottom); y++)
        {
            Array.Fill(image.Pixels, color, y * image.Width, image.Width);
        }
        return image;
    }

    static Image Button(uint color)
    {
        // A dark full disc under a coloured disc at 0.8 leaves a dark rim about 5 pixels wide
        // around the 48x48 button.
        return Ellipse(Ellipse(Fill(48, 48, Clear), 1, Rgb(30, 30, 30)), 0.8f, color);
    }

    static Image Planet(uint color)
    {
        // A white disc at 0.9 under a coloured disc at 0.8 leaves a white ring about 13 pixels
        // wide around the planet.
        return Ellipse(Ellipse(Fill(256, 256, Clear), 0.9f, Rgb(250, 250, 250)), 0.8f, color);
    }

    static Image Marker(uint color)
    {
        return Frame(Fill(128, 96, color), 4, Rgb(40, 40, 40));
    }

    /// <summary>A 32x32 round spot fading to transparent at its rim.</summary>
    static Image Blob(uint color)
    {
        var image = Fill(32, 32, Clear);
        for (int y = 0; y < 32; y++)
        {
            for (int x = 0; x < 32; x++)
            {
                float dx = (x + 0.5f - 16) / 16, dy = (y + 0.5f - 16) / 16;
                // Alpha falls linearly from near 1 at the centre to 0 at the 16-pixel radius and
                // is clamped at 0 beyond it, so the corners stay transparent; the centre pixel
                // (16, 16) is about 0.044 out and gets alpha 243.
                float alpha = Math.Max(0, 1 - (float)Math.Sqrt(dx * dx + dy * dy));
                // Keeps the colour's R, G and B and replaces its alpha with the computed one.
                image.Pixels[y * 32 + x] = Rgba((int)(color & 0xFF), (int)(color >> 8 & 0xFF), (int)(color >> 16 & 0xFF), (int)(alpha * 255));
            }
        }
        return image;
    }

    /// <summary>Six 64x64 faces (+X, -X, +Y, -Y, +Z, -Z): the same side image and plain top and bottom.</summary>
    static Image[] Sides(Image side, uint top, uint bottom)
    {
        // The same side instance fills four slots, so a change to one would show on all four; Cube
        // reads the edge size from the first face, so side must be 64x64 as well.
        return new[] { side, side, Fill(64, 64, top), Fill(64, 64, bottom), side, side };
    }

    /// <summary>Six 64x64 faces of one colour with a fixed scatter of single-pixel dots.</summary>
    static Image[] Stars(uint sky, uint star, int count)
    {
        // Seeded with count, so the same count gives the same dots; one generator runs through all
        // six faces, so each face gets its own scatter. Dots may land on the same pixel, leaving
        // fewer than count visible.
        var random = new Random(count);
        var faces = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            faces[i] = Fill(64, 64, sky);
            for (int n = 0; n < count; n++)
            {
                faces[i].Pixels[random.Next(64 * 64)] = star;
            }
        }
        return faces;
    }

    /// <summary>The pixel bytes as the content pipeline stores them: RGBA, alpha premultiplied.</summary>
    static byte[] Premultiplied(Image image)
    {
        var bytes = new byte[image.Pixels.Length * 4];
        for (int i = 0; i < image.Pixels.Length; i++)
        {
            uint p = image.Pixels[i];
            // Each channel is scaled by alpha/255 in integer maths, truncating: Rgba(20, 30, 70,
            // 200) becomes bytes 15, 23, 54, 200, and fully opaque pixels pass unchanged.
            uint a = p >> 24;
            bytes[i * 4] = (byte)((p & 0xFF) * a / 255);
            bytes[i * 4 + 1] = (byte)((p >> 8 & 0xFF) * a / 255);
            bytes[i * 4 + 2] = (byte)((p >> 16 & 0xFF) * a / 255);
            bytes[i * 4 + 3] = (byte)a;
        }
        return bytes;
    }

    static void Texture(string contentDir, string name, Image image)
    {
        Xnb.Write(contentDir, name, new[] { Texture2DReader }, w =>
        {
            // Fields go in this order: format, width, height, a level count of 1, then that one
            // level as a byte count followed by its premultiplied bytes.
            w.Write(SurfaceFormatColor);
            w.Write(image.Width);
            w.Write(image.Height);
            w.Write(1);
            byte[] bytes = Premultiplied(image);
            w.Write(bytes.Length);
            w.Write(bytes);
        });
    }

    static void Cube(string contentDir, string name, Image[] faces)
    {
        Xnb.Write(contentDir, name, new[] { TextureCubeReader }, w =>
        {
            w.Write(SurfaceFormatColor);
            // One edge size serves all faces and is taken from the first, so every face must be
            // square and that size.
            w.Write(faces[0].Width);
            w.Write(1);
            // Faces are written in array order, so their position in the array from Sides or Stars
            // decides which direction each one faces.
            foreach (Image face in faces)
            {
                byte[] bytes = Premultiplied(face);
                w.Write(bytes.Length);
                w.Write(bytes);
            }
        });
    }
}
