/*
 * Central store of game settings: tuning values, player and match limits, world bounds, screen
 * layout and byte codes, plus lookup tables of grid offsets. Most values are compile-time
 * constants, but the vectors, tables, rectangle and random generator are static fields shared by
 * the whole program. Init must run before any table is read, since until then every entry is a
 * zero vector. Init fills Offsets with random jitter and builds the neighbour tables for a cell in
 * a block grid, then joins the top, bottom and side layers into boundingGrid.
 */
using System;
using Microsoft.Xna.Framework;

namespace AvatarGalaxy
{
    public class Constants
    {
        /// <summary>
        /// A value less than this height causes the player to die
        /// </summary>
		public const float Y_THRESHHOLD = -5;
        /// <summary>
        /// Evaluates to -5 - 55 = -60, a height 55 units below the death threshold.
        /// </summary>
        public const float Y_THRESHHOLD_RESET = Y_THRESHHOLD - 55;
        public const float POS_LIMIT = 0.8f;
        /// <summary>
        /// Half of pi, a quarter turn in radians, computed in double and narrowed to float.
        /// </summary>
        public const float PIOV2 = (float)Math.PI / 2;
        /// <summary>
        /// Vector, Rectangle and Random values cannot be const in C#, so these are static fields,
        /// and any code can assign them.
        /// </summary>
        public static Vector3 Vec3Zero = Vector3.Zero;


        //UI
        public static Vector2 yBtnDemoPosition = new Vector2(80, 580);
        public static Vector2 demoTxtPosition = new Vector2(140, 590);

        //HOME WORLD CAM
        public static Vector3 HOME_WORLD_LOOK_POS = new Vector3(50, 30, 40);

        /// <summary>
        /// The maximum number of players that a session can have.
        /// </summary>
        public const int MAX_PLAYERS = 4;

        public const int MAP_NAME_MAX_LENGTH = 64;

        /// <summary>
        /// The minimum number of network gamers that the game supports
        /// </summary>
        public const int MIN_NETWORK_GAMERS = 2;

        /// <summary>
        /// The maximum number of local gamers that the game supports
        /// </summary>
        public const int MAX_LOCAL_GAMERS = 1;

        /// <summary>
        /// The maximum number of network gamers that the game supports
        /// </summary>
        public const int MAX_NETWORK_GAMERS = 4;

        /// <summary>
        /// The minimum number of computer controlled bots in the game.
        /// </summary>
        public const int MIN_BOTS = 0;

        /// <summary>
        /// The maximum number of computer controlled bots in the game.
        /// </summary>
        public const int MAX_BOTS = 4;
        public const int DEFAULT_BOTS = 4;
        public const int DEFAULT_PLAYERS = 4;

        /// <summary>
        /// Time limits are in seconds, so a time-limit game may be set between 120 and 8640 and
        /// defaults to 300.
        /// </summary>
        public const int DEFAULT_TIME_LIMIT = 300;      // 5 minutes
        public const int DEFAULT_FRAG_COUNT = 10;

        public const int MIN_TIME_LIMIT = 120;          //  2 minutes
        public const int MAX_TIME_LIMIT = 8640;

        public const int MIN_FRAG_COUNT = 1;
        public const int MAX_FRAG_COUNT = 100;

        /// <summary>
        /// The max length of the description in an avatar.
        /// </summary>
        public const int AVATAR_DESCRIPTION_LENGTH = 1021;

        public const float JUMP_SPEED = 0.07f;
        public const float GRAVITY = -0.0073f;
        public const float TERMINAL_VELOCITY = -1.2f;

        public const float FALL_INJURE_TIME = 1500;

        public const float MAX_POSITION_ERROR_DISTANCE = 1.50f;

        public const byte POSITION_SEND_FREQ = 100;
        /// <summary>
        /// Evaluates to 1200.
        /// </summary>
        public const int SCORE_SEND_FREQ = 20 * 60;

        // Limit the number of block updates sent per packet.
        public const int MAX_BLOCK_CHANGE_PER_PACKET = 8;
        
        /// <summary>
        /// Explicit values keep each game type's integer fixed if members are reordered.
        /// </summary>
        public enum GameType
        {
            TimeLimit = 0,
            FragCount = 1,
        }

        /// <summary>
        /// Every byte code here is distinct; a new one should avoid 1, 2, 4 to 9, 11, 14, 15, 20 to
        /// 23 and 70.
        /// </summary>
        public const byte AVATAR_DESC = 1;
        public const byte HOST_MAP_INFO = 2;
        public const byte BLOCK_WORLD_SEED_REQUEST = 4;
        public const byte BLOCK_WORLD_SEED = 5;
        public const byte BLOCK_WORLD_BUILD = 6;
        public const byte BLOCK_WORLD_DESTRUCT = 7;
        public const byte BLOCK_WORLD_SYNC = 8;
        public const byte AVATAR_REQUESTED = 9;
        public const byte PLAYER_WORLD = 11;
        public const byte PLAYER_HIT = 14;
        public const byte PLAYER_SCORE = 15;
        /// <summary>
        /// A float, not a byte code; it evaluates to 5.75.
        /// </summary>
        public const float ALT_CONST = 7.5f - 1.75f;

        public const byte STATE_PLAY_RESUMED = 20;
        public const byte STATE_PLAY_ENDED = 21;
        public const byte STATE_HOST_PAUSED = 22;
        public const byte INFO_PLAYER_PAUSED = 23;
        public const byte PLAYER_FRAGGED = 70;

        #region World Constants

        /// <summary>
        /// The world limits run from -32 to 160 on X and Z, wider than the build range of 0 to 127
        /// below.
        /// </summary>
        public const int WORLD_MAX_Y = 85;
        public const int WORLD_WARN_Y = 60;
        public const int WORLD_MAX_XZ = 160;
        public const int WORLD_MIN_XZ = -32;

        public const int PROJ_MAX = 200;
        /// <summary>
        /// Evaluates to -200, making the range symmetric about zero.
        /// </summary>
        public const int PROJ_MIN = -PROJ_MAX;

        public const int WORLD_BUILD_MAX_Y = 56;
        public const int WORLD_BUILD_MAX_XZ = 127;
        public const int WORLD_BUILD_MIN_XYZ = 0;

        #endregion

        public const float LOADING_TIMEOUT_MILLIS = 70000f;

        public static Vector3 WORLD_CENTER = new Vector3(64, 0, 64);

        /// <summary>
        /// One generator shared by every caller, so Init draws its jitter from the same sequence as
        /// any other code that uses it.
        /// </summary>
        public static Random rnd = new Random();
        public const float OFFSET_CONST = 3.0f;
        /// <summary>
        /// Holds 25 vectors, each component in [0, 3) once Init has run.
        /// </summary>
        public static Vector3[] Offsets = new Vector3[5 * 5];
        public static Vector3[] topGridOffsets = new Vector3[9];
        public static Vector3[] bottomGridOffsets = new Vector3[9];
        public static Vector3[] surroundingGridOffsets = new Vector3[8];
        public static Vector3[] adjecentOffsets = new Vector3[4];
        public static Vector3[] adjecentBelowOffsets = new Vector3[4];
        /// <summary>
        /// Sized by BOUNDING_BLOCK_COUNT, a const, so declaring it on the next line still gives the
        /// array its 26 slots.
        /// </summary>
        public static Vector3[] boundingGrid = new Vector3[BOUNDING_BLOCK_COUNT];
        /// <summary>
        /// Equals 9 + 9 + 8, the cells around one grid cell in a 3 by 3 by 3 block, minus the
        /// centre.
        /// </summary>
        public const int BOUNDING_BLOCK_COUNT = 26;
        public static int MAX_ENEMIES = 32;
        public static Rectangle SCREEN_RECT = new Rectangle(0, 0, 1280, 720);
        /// <summary>
        /// Fills every table in place; calling it again draws new random Offsets but writes the
        /// same grid vectors.
        /// </summary>
        public static void Init()
        {
            for (int i = 0; i < Offsets.Length; i++)
            {
                // NextDouble returns [0, 1), so a draw of 0.5 gives a component of 1.5.
                Offsets[i] = new Vector3((float)rnd.NextDouble() * OFFSET_CONST, (float)rnd.NextDouble() * OFFSET_CONST, (float)rnd.NextDouble() * OFFSET_CONST);
            }

            // The layer one cell below: the eight cells of a 3 by 3 ring, with the cell straight
            // below stored last at index 8.
            bottomGridOffsets[0] = new Vector3(-1.0f, -1.0f, -1.0f);
            bottomGridOffsets[1] = new Vector3(0.0f, -1.0f, -1.0f);
            bottomGridOffsets[2] = new Vector3(1.0f, -1.0f, -1.0f);
            bottomGridOffsets[3] = new Vector3(-1.0f, -1.0f, 0.0f);
            bottomGridOffsets[4] = new Vector3(1.0f, -1.0f, 0.0f);
            bottomGridOffsets[5] = new Vector3(-1.0f, -1.0f, 1.0f);
            bottomGridOffsets[6] = new Vector3(0.0f, -1.0f, 1.0f);
            bottomGridOffsets[7] = new Vector3(1.0f, -1.0f, 1.0f);
            bottomGridOffsets[8] = new Vector3(0.0f, -1.0f, 0.0f);
            // The same layout one cell above, again with the centre last.
            topGridOffsets[0] = new Vector3(-1.0f, 1.0f, -1.0f);
            topGridOffsets[1] = new Vector3(0.0f, 1.0f, -1.0f);
            topGridOffsets[2] = new Vector3(1.0f, 1.0f, -1.0f);
            topGridOffsets[3] = new Vector3(-1.0f, 1.0f, 0.0f);
            topGridOffsets[4] = new Vector3(1.0f, 1.0f, 0.0f);
            topGridOffsets[5] = new Vector3(-1.0f, 1.0f, 1.0f);
            topGridOffsets[6] = new Vector3(0.0f, 1.0f, 1.0f);
            topGridOffsets[7] = new Vector3(1.0f, 1.0f, 1.0f);
            topGridOffsets[8] = new Vector3(0.0f, 1.0f, 0.0f);
            // The eight cells at the same height; the centre is left out.
            surroundingGridOffsets[0] = new Vector3(-1.0f, 0.0f, -1.0f);
            surroundingGridOffsets[1] = new Vector3(-1.0f, 0.0f, 0.0f);
            surroundingGridOffsets[2] = new Vector3(-1.0f, 0.0f, 1.0f);
            surroundingGridOffsets[3] = new Vector3(1.0f, 0.0f, -1.0f);
            surroundingGridOffsets[4] = new Vector3(1.0f, 0.0f, 0.0f);
            surroundingGridOffsets[5] = new Vector3(1.0f, 0.0f, 1.0f);
            surroundingGridOffsets[6] = new Vector3(0.0f, 0.0f, -1.0f);
            surroundingGridOffsets[7] = new Vector3(0.0f, 0.0f, 1.0f);

            // Picks (-1,0,0), (1,0,0), (0,0,-1) and (0,0,1), the four side neighbours that share a
            // face.
            adjecentOffsets[0] = surroundingGridOffsets[1];
            adjecentOffsets[1] = surroundingGridOffsets[4];
            adjecentOffsets[2] = surroundingGridOffsets[6];
            adjecentOffsets[3] = surroundingGridOffsets[7];

            // Picks (-1,0,0), (1,0,-1), (1,0,0) and (0,0,-1), all at Y = 0.
            adjecentBelowOffsets[0] = surroundingGridOffsets[1];
            adjecentBelowOffsets[1] = surroundingGridOffsets[3];
            adjecentBelowOffsets[2] = surroundingGridOffsets[4];
            adjecentBelowOffsets[3] = surroundingGridOffsets[6];

            // Indices 0 to 8 take the top layer, 9 to 17 the bottom layer and 18 to 25 the eight
            // side cells; the i < 8 check stops at the side table's end.
            for (int i = 0; i < topGridOffsets.Length; i++)
            {
                boundingGrid[i] = topGridOffsets[i];
                boundingGrid[i + 9] = bottomGridOffsets[i];
                if (i < 8)
                    boundingGrid[i + 18] = surroundingGridOffsets[i];
            }
        }
    }
}
