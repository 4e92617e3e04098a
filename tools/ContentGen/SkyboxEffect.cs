// Stand-in for the compiled skybox shader: an MGFX effect (MonoGame OpenGL profile) drawing a cube from a cube map.
using System.IO;
using System.Text;

static class SkyboxEffect
{
    // Parameters: 0 World, 1 View, 2 Projection (in vs_uniforms_vec4 rows 0-3, 4-7, 8-11), 3 SkyBoxTexture,
    // 4 CameraPosition (row 12). Matrices are stored transposed, so row i dotted with a position gives
    // its i-th coordinate.
    const string VertexShader = @"#ifdef GL_ES
precision highp float;
precision mediump int;
#endif
uniform vec4 vs_uniforms_vec4[13];
uniform vec4 posFixup;
attribute vec4 vs_v0;
varying vec4 vTexCoord0;
void main()
{
    vec4 world = vec4(dot(vs_v0, vs_uniforms_vec4[0]), dot(vs_v0, vs_uniforms_vec4[1]), dot(vs_v0, vs_uniforms_vec4[2]), dot(vs_v0, vs_uniforms_vec4[3]));
    vec4 view = vec4(dot(world, vs_uniforms_vec4[4]), dot(world, vs_uniforms_vec4[5]), dot(world, vs_uniforms_vec4[6]), dot(world, vs_uniforms_vec4[7]));
    gl_Position = vec4(dot(view, vs_uniforms_vec4[8]), dot(view, vs_uniforms_vec4[9]), dot(view, vs_uniforms_vec4[10]), dot(view, vs_uniforms_vec4[11]));
    vTexCoord0 = vec4(world.xyz - vs_uniforms_vec4[12].xyz, 1.0);
    gl_Position.y = gl_Position.y * posFixup.y;
    gl_Position.xy += posFixup.zw * gl_Position.ww;
    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
";

    const string PixelShader = @"#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif
uniform samplerCube ps_s0;
varying vec4 vTexCoord0;
void main()
{
    gl_FragColor = textureCube(ps_s0, vTexCoord0.xyz);
}
";

    public static void Write(string contentDir)
    {
        byte[] mgfx = Mgfx();
        Xnb.Write(contentDir, "Skyboxes/SkyboxEffect", new[] { "Microsoft.Xna.Framework.Content.EffectReader" }, w =>
        {
            w.Write(mgfx.Length);
            w.Write(mgfx);
        });
    }

    static byte[] Mgfx()
    {
        var stream = new MemoryStream();
        using (var w = new BinaryWriter(stream))
        {
            // Header: signature, version 10, profile 0 (OpenGL), effect key.
            w.Write(Encoding.ASCII.GetBytes("MGFX"));
            w.Write((byte)10);
            w.Write((byte)0);
            w.Write(0x5B0C5E01);

            // One constant buffer: 208 bytes holding parameters 0, 1, 2, 4.
            w.Write(1);
            w.Write("vs_uniforms_vec4");
            w.Write((short)208);
            w.Write(4);
            foreach (int[] entry in new[] { new[] { 0, 0 }, new[] { 1, 64 }, new[] { 2, 128 }, new[] { 4, 192 } })
            {
                w.Write(entry[0]);
                w.Write((ushort)entry[1]);
            }

            // Shaders: 0 vertex, 1 pixel.
            w.Write(2);
            WriteShader(w, true, VertexShader);
            w.Write((byte)0);
            w.Write((byte)1);
            w.Write((byte)0);
            w.Write((byte)1);
            w.Write("vs_v0");
            w.Write((byte)0);
            w.Write((byte)0);
            w.Write((short)0);

            WriteShader(w, false, PixelShader);
            // One sampler: cube, texture and sampler slot 0, uniform ps_s0, parameter 3. Its state clamps
            // (so face edges do not blend with the opposite edge) with linear filtering.
            w.Write((byte)1);
            w.Write((byte)1);
            w.Write((byte)0);
            w.Write((byte)0);
            w.Write(true);
            w.Write((byte)1);
            w.Write((byte)1);
            w.Write((byte)1);
            w.Write(new byte[4]);
            w.Write((byte)0);
            w.Write(4);
            w.Write(0);
            w.Write(0f);
            w.Write("ps_s0");
            w.Write((byte)3);
            w.Write((byte)0);
            w.Write((byte)0);

            // Parameters: class (2 Matrix, 1 Vector, 3 Object), type (3 Single, 9 TextureCube), name, semantic,
            // annotations, rows, columns, elements, members, initial values.
            w.Write(5);
            WriteParameter(w, 2, 3, "World", 4, 4);
            WriteParameter(w, 2, 3, "View", 4, 4);
            WriteParameter(w, 2, 3, "Projection", 4, 4);
            WriteParameter(w, 3, 9, "SkyBoxTexture", 0, 0);
            WriteParameter(w, 1, 3, "CameraPosition", 1, 3);

            // One technique with one pass using shaders 0 and 1. The pass turns depth testing and writing
            // off, so the layers stay behind everything drawn after them (the planets reset it after the sky).
            w.Write(1);
            w.Write("Skybox");
            w.Write(0);
            w.Write(1);
            w.Write("Pass1");
            w.Write(0);
            w.Write(0);
            w.Write(1);
            w.Write(false);
            w.Write(true);
            w.Write(new byte[4]);
            w.Write(false);
            w.Write((byte)3);
            w.Write(false);
            w.Write(0);
            w.Write((byte)0);
            w.Write(false);
            w.Write((byte)0);
            w.Write((byte)0);
            w.Write(-1);
            w.Write((byte)0);
            w.Write(-1);
            w.Write(false);
            w.Write(false);

            w.Write(Encoding.ASCII.GetBytes("MGFX"));
        }
        return stream.ToArray();
    }

    static void WriteShader(BinaryWriter w, bool vertex, string glsl)
    {
        byte[] code = Encoding.ASCII.GetBytes(glsl);
        w.Write(vertex);
        w.Write(code.Length);
        w.Write(code);
    }

    static void WriteParameter(BinaryWriter w, int parameterClass, int type, string name, int rows, int columns)
    {
        w.Write((byte)parameterClass);
        w.Write((byte)type);
        w.Write(name);
        w.Write("");
        w.Write(0);
        w.Write((byte)rows);
        w.Write((byte)columns);
        w.Write(0);
        w.Write(0);
        for (int i = 0; i < rows * columns; i++)
        {
            w.Write(0f);
        }
    }
}
