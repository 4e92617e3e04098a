/*
 * Shows the player's score as a HUD panel that slides in from off-screen right with a bounce and
 * fades in. It then holds for SCORE_SHOW_TIME milliseconds, slides back out and fades away.
 * ShowScore starts or extends the display, and DrawScore has to be called every frame to advance
 * the tweens and draw. The showScore, transOut and scoreShowCounter fields carry the current phase
 * between the two methods.
 */
namespace AvatarGalaxy {
    using com.obmefen.axe;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Text;
    
    
    public class ScoreView {
        
        public Tween slideInTween;
        
        public Tween slideOutTween;
        
        public Tween scaleTween;
        
        public Tween fadeInTween;
        
        public Tween fadeOutTween;
        
        public Color colorWhite;
        
        public Color colorBlack;
        
        public float scoreShowCounter;
        
        public bool showScore;
        
        public bool transOut;
        
        private float Scale;
        
        private Vector2 scorePosition;
        
        private Vector2 CUBE_MARKER_OFFSET;
        
        /// <summary>
        /// This is the off-screen X where the panel starts and ends; the slide tweens move between
        /// it and 1080.
        /// </summary>
        public static float outX = 1300f;
        
        /// <summary>
        /// The hold time is in milliseconds, compared against elapsed frame milliseconds
        /// accumulated in DrawScore.
        /// </summary>
        public static float SCORE_SHOW_TIME = 1500f;
        
        private System.Text.StringBuilder score;
        
        public ScoreView() {
            this.slideInTween = new Tween(outX, 1080f, 0.4f, new Function(Function.Bounce));
            this.slideOutTween = new Tween(1080f, outX, 0.3f);
            this.scaleTween = new Tween(0.8f, 1f, 0.4f, new Function(Function.Bounce));
            this.fadeInTween = new Tween(0f, 255f, 0.4f);
            this.fadeOutTween = new Tween(255f, 0f, 0.3f);
            // Both colours start with alpha 0, so nothing is visible until the fade-in tween
            // raises it.
            this.colorWhite = new Color(255, 255, 255, 0);
            this.colorBlack = new Color(0, 0, 0, 0);
            this.scoreShowCounter = 0f;
            this.showScore = false;
            this.transOut = false;
            this.Scale = 0.8f;
            this.scorePosition = new Vector2(outX, 95f);
            this.CUBE_MARKER_OFFSET = new Vector2(-42f, 5f);
            // Capacity and maximum capacity are both 64, so appending past 64 characters throws;
            // the builder is cleared and reused every frame.
            this.score = new StringBuilder(64, 64);
        }
        
        /// <summary>
        /// Calling this while the panel is showing restarts the hold timer and replays the scale
        /// bounce. The slide and fade tweens restart only if the panel is hidden or sliding out, so
        /// a visible panel does not jump back off-screen.
        /// </summary>
        public void ShowScore() {
            this.scoreShowCounter = 0f;
            this.scaleTween.Reset();
            if (((this.showScore == false) 
                        || (this.transOut == true))) {
                this.showScore = true;
                this.slideInTween.Reset();
                this.slideOutTween.Reset();
                this.fadeInTween.Reset();
                this.fadeOutTween.Reset();
            }
        }
        
        public void DrawScore(GameTime gameTime) {
            if ((this.showScore == true)) {
                // The scale bounce runs alongside the other phases, not gated by them.
                if ((this.scaleTween.IsComplete() == false)) {
                    this.scaleTween.Update(gameTime);
                    this.Scale = this.scaleTween.Value;
                }
                // The fade-in and slide-in tweens both last 0.4 seconds, so fadeInTween's
                // completion also marks the end of the slide-in.
                if ((this.fadeInTween.IsComplete() == false)) {
                    this.slideInTween.Update(gameTime);
                    this.fadeInTween.Update(gameTime);
                    this.scorePosition.X = this.slideInTween.Value;
                    this.colorWhite.A = ((byte)(this.fadeInTween.Value));
                    this.colorBlack.A = ((byte)(this.fadeInTween.Value));
                }
                else {
                    // Hold phase: at about 16 ms per frame, roughly 94 frames pass before 1500 ms
                    // is exceeded.
                    this.scoreShowCounter = (this.scoreShowCounter + gameTime.ElapsedGameTime.Milliseconds);
                    if ((this.scoreShowCounter > SCORE_SHOW_TIME)) {
                        if ((this.fadeOutTween.IsComplete() == false)) {
                            // transOut marks the slide-out, so a ShowScore call during it restarts
                            // the slide-in.
                            this.transOut = true;
                            this.fadeOutTween.Update(gameTime);
                            this.slideOutTween.Update(gameTime);
                            this.colorWhite.A = ((byte)(this.fadeOutTween.Value));
                            this.colorBlack.A = ((byte)(this.fadeOutTween.Value));
                            this.scorePosition.X = this.slideOutTween.Value;
                        }
                        else {
                            // Once the fade-out ends, the panel is hidden and parked at outX; this
                            // frame still draws, with alpha 0.
                            this.transOut = false;
                            this.showScore = false;
                            this.scoreShowCounter = 0f;
                            this.scorePosition.X = outX;
                        }
                    }
                }
                SpriteBatch batch = GalaxyGame.getInstance().screenManager.SpriteBatch;
                this.score.Length = 0;
                this.score.Append(GalaxyGame.getInstance().progressData.Score);
                batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                // The coin marker is drawn at Scale - 0.5, which is 0.3 to 0.5 during the bounce,
                // offset left of the text.
                batch.Draw(AssetLibrary.CubeCoinMarker, (this.scorePosition + this.CUBE_MARKER_OFFSET), null, this.colorWhite, 0f, Microsoft.Xna.Framework.Vector2.Zero, (this.Scale - 0.5f), SpriteEffects.None, 1f);
                // The black outline is drawn first so the white text drawn next sits on top of it.
                Fonts.DrawTextOutline(batch, Fonts.Impact24, this.score.ToString(), this.scorePosition, this.colorBlack, this.Scale, 1.4f);
                batch.DrawString(Fonts.Impact24, this.score, this.scorePosition, this.colorWhite, 0f, Microsoft.Xna.Framework.Vector2.Zero, this.Scale, SpriteEffects.None, 1f);
                batch.End();
            }
        }
    }
}
