/*
 * Plays a timed logo intro: two cloud layers slide sideways, the sky and background scale up, and
 * the logo scales in with a bounce. Update advances every tween and copies the cloud tween values
 * into the cloud X positions. Draw renders all layers centred on their positions. A caller loads
 * content first, then polls IsComplete to know when the intro is done.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Color = Microsoft.Xna.Framework.Color;
using com.obmefen.axe;
namespace AvatarGalaxy
{
    class DWLogoScreen : Drawable
    {
        /// <summary>
        /// Slide time is 1 in DEBUG_MODE, otherwise 5.
        /// </summary>
        static float duration = GalaxyGame.DEBUG_MODE ? 1: 5;
        Tween skyMoveLeftTween = new Tween(440, 740, duration);
        Tween skyMoveRightTween = new Tween(840, 540, duration);
        Tween logoScaleTween = new Tween(.4f, 1.0f, 1, new Function(Function.TinyBounce));

        Tween backgroundScaleTween = new Tween(1f, 1.3f, 5);

        Texture2D sky;
        Vector2 skyOrigin;
        Vector2 cloudsLeftPosition = new Vector2(440, 320);
        Vector2 cloudsRightPosition = new Vector2(840, 320);
        Texture2D clouds;
        Vector2 cloudsOrigin;
        Texture2D logo;
        Vector2 logoOrigin;
        Texture2D background;
        Vector2 backgroundOrigin;
        public DWLogoScreen()
        {

        }

        /// <summary>
        /// Judged by the left cloud tween alone; the logo and background tweens are not consulted.
        /// </summary>
        public bool IsComplete()
        {
            return skyMoveLeftTween.IsComplete();
        }

        public void LoadContent(ContentManager content)
        {
            logo = content.Load<Texture2D>("DWLogo\\Logo");
            // Centring each origin makes the texture draw centred on its position and scale about
            // its centre. Integer division drops half a pixel on odd sizes.
            logoOrigin = new Vector2(logo.Width / 2, logo.Height / 2);

            clouds = content.Load<Texture2D>("DWLogo\\Clouds");
            cloudsOrigin = new Vector2(clouds.Width / 2, clouds.Height / 2);

            sky = content.Load<Texture2D>("DWLogo\\Sky");
            skyOrigin = new Vector2(sky.Width / 2, sky.Height / 2);

            background = content.Load<Texture2D>("DWLogo\\Black");
            backgroundOrigin = new Vector2(background.Width / 2, background.Height / 2);
        }

        public void Update(GameTime gameTime)
        {
            skyMoveLeftTween.Update(gameTime);
            skyMoveRightTween.Update(gameTime);
            logoScaleTween.Update(gameTime);
            backgroundScaleTween.Update(gameTime);
            // Only X is animated; both cloud layers keep Y at 320.
            cloudsLeftPosition.X = skyMoveLeftTween.Value;
            cloudsRightPosition.X = skyMoveRightTween.Value;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Begin() with no arguments keeps call order, so with equal layer depth each layer
            // below is drawn over the one before it, and the logo ends on top.
            spriteBatch.Begin();
            spriteBatch.Draw(sky, GameProperties.ScreenCenterPoint,
                    null, Color.White, 0, skyOrigin,
                    backgroundScaleTween.Value,
                    SpriteEffects.None, 1);

            spriteBatch.Draw(clouds, cloudsLeftPosition,
                    null, Color.White, 0, cloudsOrigin,
                    backgroundScaleTween.Value,
                    SpriteEffects.None, 1);

            spriteBatch.Draw(clouds, cloudsRightPosition,
                    null, Color.White, 0, cloudsOrigin,
                    backgroundScaleTween.Value,
                    SpriteEffects.None, 1);

            spriteBatch.Draw(background, GameProperties.ScreenCenterPoint,
                    null, Color.White, 0, backgroundOrigin,
                    backgroundScaleTween.Value,
                    SpriteEffects.None, 1);

            spriteBatch.Draw(logo, GameProperties.ScreenCenterPoint,
                    null, Color.White, 0, logoOrigin,
                    logoScaleTween.Value,
                    SpriteEffects.None, 1);

            spriteBatch.End();
        }

    }
}
