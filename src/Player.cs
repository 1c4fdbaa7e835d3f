/*
 * Drives the nun the player controls. Each update reads the gamepad, moves her left and right
 * within the screen, lets her sink below ground while Down is held and oxygen remains, and
 * advances her sprite animation. While isAlive is false she instead plays an entry drop from above
 * the screen and lands with a sound and a screen shake. Oxygen, sounds, shaking and lives all go
 * through Game.Instance and its game state. Hits arrive in CollisionRecieved, which lowers health
 * and picks a hurt or death sound.
 */
using System;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace PSMGameJam2012Advent
{
	public class Player : GameObject
	{
		/// <summary>
		/// Restarted at the start of each entry drop; its seconds are written to the console on
		/// landing.
		/// </summary>
		private Timer time = new Timer();
		
		public int groundTimeUsed;
		/// <summary>
		/// Count of remaining updates that shake the screen. Landing sets it to 25; at zero, each
		/// update restores the default screen.
		/// </summary>
		private int amountToShake;
		private int animationPosition;
		private int frameCount;
        public bool isUnderground;
		
		private TextureInfo[] runningTextures;
		public enum Stance {left, right, up};
		private TextureInfo[] undergroundTextures;
        private TextureInfo[] shootingUpTextures;
        /// <summary>
        /// Depth counter for sinking. It rises by 2 on each descending update and falls by 2 on
        /// each rising one, so it stays between 0 and 16.
        /// </summary>
        public float goingDown;
			
		/// <summary>
		/// Not changed in this class. Up selects the shooting-up frames, and left or right sets the
		/// horizontal flip.
		/// </summary>
		public Stance direction = Stance.right;
        public bool isAlive;
        public bool playerHasBeenReset;
		
		public Player()
		{
			animationPosition = 0;
			
			runningTextures = new TextureInfo[6];
			undergroundTextures = new TextureInfo[1];
			
			runningTextures[0] = new TextureInfo(new Texture2D("/Application/Resources/nun/0.PNG", false));
			runningTextures[1] = new TextureInfo(new Texture2D("/Application/Resources/nun/1.PNG", false));
			runningTextures[2] = new TextureInfo(new Texture2D("/Application/Resources/nun/2.PNG", false));
			runningTextures[3] = new TextureInfo(new Texture2D("/Application/Resources/nun/3.PNG", false));
			runningTextures[4] = new TextureInfo(new Texture2D("/Application/Resources/nun/4.PNG", false));	
			runningTextures[5] = new TextureInfo(new Texture2D("/Application/Resources/nun/5.PNG", false));
			
			undergroundTextures[0] = new TextureInfo(new Texture2D("/Application/Resources/nun/down-0.png", false));
            shootingUpTextures = new TextureInfo[6];
            shootingUpTextures[0] = new TextureInfo(new Texture2D("/Application/Resources/nun/Running/0.png", false));
            shootingUpTextures[1] = new TextureInfo(new Texture2D("/Application/Resources/nun/Running/1.png", false));
            shootingUpTextures[2] = new TextureInfo(new Texture2D("/Application/Resources/nun/Running/2.png", false));
            shootingUpTextures[3] = new TextureInfo(new Texture2D("/Application/Resources/nun/Running/3.png", false));
            shootingUpTextures[4] = new TextureInfo(new Texture2D("/Application/Resources/nun/Running/4.png", false));
            shootingUpTextures[5] = new TextureInfo(new Texture2D("/Application/Resources/nun/Running/5.png", false));
			
			
			TextureInfo = runningTextures[animationPosition];
			
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);

			Scale = TextureInfo.TextureSizef;
		
			
			// Y 96 is the ground line, the same height the entry drop lands on.
			Position = new Vector2(400.0f, 96.0f);
			//set up our collision data

            goingDown = 0;

            var collisionData = new Collider.CollisionEntry { 
                type = Collider.CollisionEntityType.Player, 
                owner = this, 
                collider = this,
                center = () => GetCollisionCenter(this), 
                radius = () => 16.0f };

            this.CollisionDatas.Add(collisionData);
			isAlive = true;
			frameCount = 0;
		}
		
		public override void Update(float dt)
		{
            dt = AppMain.deltaTime;

            // Collision entries are sent to the collider again on every update, not only once at
            // construction.
            this.AddCollisionDatas();

            // While the game is not running nothing here happens, animation included.
            if (Game.Instance.isRunning)
            {

                if (amountToShake > 0)
                {
                    amountToShake--;
                    Game.Instance.gameState.ShakeScreen();
                }
                else {
                    Game.Instance.gameState.SetScreenBackToDefault();
                }

                if (isAlive)
                {
                    // Velocity is rebuilt from input on every update, so releasing a button stops
                    // movement at once.
                    velocity.X = 0.0f;
                    velocity.Y = 0.0f;
                    if (!Game.Instance.gameState.paused)
                    {
                        // Holding Down from goingDown 0 moves her down 6 units on each of 8
                        // updates (0, 2 … 14 pass the < 15 test, ending at 16), 48 units in all.
                        // Once Down is released, or oxygen runs out, the else branch raises her 6
                        // units on each of 8 updates back to goingDown 0, returning her to her
                        // starting height.
                        if ((GamePad.GetData(0).Buttons & GamePadButtons.Down) == GamePadButtons.Down && Game.Instance.gameState.display.oxLevel > 0)
                        {
                            if (goingDown < 15)
                            {
                                Color.A = 0.5f;
                                goingDown += 2f;
                                velocity.Y = -6.0f;
                                isUnderground = true;
                            }

                        }
                        else {
                            if (goingDown > 0)
                            {
                                Color.A = 1;
                                isUnderground = false;
                                goingDown -= 2f;
                                velocity.Y = 6f;
                            }
                        }
                    }
                    // Oxygen drains on each unpaused update while underground and otherwise
                    // recovers through oxygenNotUsed.
                    if (isUnderground && !Game.Instance.gameState.paused)
                    {
                        Game.Instance.gameState.display.oxygenUsed();

                    }
                    else {
                        if (!Game.Instance.gameState.paused)
                            Game.Instance.gameState.display.oxygenNotUsed();
                    }
                    if ((GamePad.GetData(0).Buttons & GamePadButtons.Left) == GamePadButtons.Left)
                    {
                        // Horizontal speed scales with the frame time. The 0 and 920 limits are
                        // tested against a fixed 4-unit step, not the actual move.
                        if (Position.X - 4.0f > 0.0f)
                            velocity.X = -4.0f * dt;
                    }
                    if ((GamePad.GetData(0).Buttons & GamePadButtons.Right) == GamePadButtons.Right)
                    {
                        if (Position.X + 4.0f < 920.0f)
                            velocity.X = 4.0f * dt;
                    }
                    // Sideways movement is cancelled while underground, so she only moves
                    // vertically there.
                    if (isUnderground)
                    {
                        velocity.X *= 0;
                    }


                    if (!Game.Instance.gameState.paused)
                    {
                        // While paused, velocity is still computed from input but is not applied.
                        Position = new Vector2(Position.X + velocity.X, Position.Y + velocity.Y);
                    }

                }
                else {

                    if (!Game.Instance.gameState.paused)
                    {
                        performIntroAnimation(dt);
                    }

                }
                if (!Game.Instance.gameState.paused)
                    HandlePlayerAnimation();
            }
		}
		
		/// <summary>
		/// frameCount counts 0 to 4, so the frame changes on every fifth unpaused update. While she
		/// moves, animationPosition cycles 0, 1, 2, 3, 4 and back to 0; standing still resets it to
		/// 0. Underground she shows the single down frame. The flip is set only for left and right,
		/// so facing up keeps the last flip.
		/// </summary>
		public void HandlePlayerAnimation()
		{
			if(frameCount == 4)
			{
			if(!isUnderground)
			{
			if(velocity.X == 0)
			{
				animationPosition = 0;
			} else {
				if(animationPosition < 4)
				{
					animationPosition++;
				} else {
					animationPosition = 0;
				}
			}
			
			if(direction != Stance.up)
			{
				TextureInfo = runningTextures[animationPosition];
			} else {
				TextureInfo = shootingUpTextures[animationPosition];
			}
			} else {
				TextureInfo = undergroundTextures[0];
			}
			
			frameCount = 0;
			
			if(direction == Stance.right)
			{
				FlipU = false;
			}
			if(direction == Stance.left)
			{
				FlipU = true;
			}
			
			} else {
				frameCount++;
			}
		}

       

        public void performIntroAnimation(float dt) {
            //Player is at the top of the screen. Bring him down, 
            velocity = new Vector2(0.0f, 0.0f);
            // The first call of a drop does the setup: Y 610 above the screen, full opacity, a
            // restarted timer and a sound. Later calls lower her by 8*dt per update until Y
            // reaches 96.
            if(!playerHasBeenReset)
            {
                time = new Timer();
                Game.Instance.gameState.playHark();
                Position = new Vector2(Position.X, 610);
                Color.A = 1;
                playerHasBeenReset = true;
            }
            else {

                if(this.Position.Y > 96.0f)
                {
                    Position = new Vector2(Position.X, Position.Y - 8 * dt);
                }else
                {
                    // On landing, Y snaps to 96, isAlive ends the drop, the underground state is
                    // cleared and a 25-update shake begins. Setting playerHasBeenReset back to
                    // false makes the next drop run its setup again.
                    Game.Instance.gameState.PlayBoom();
                    Console.Write(time.Seconds());
                    Position = new Vector2(Position.X, 96.0f);
                    playerHasBeenReset = false;
                    isAlive = true;
                    goingDown = 0;
                    isUnderground = false;
                    amountToShake = 25;
                }
            }

            // Sideways control also works during the drop, with the same limits as normal
            // movement.
            if ((GamePad.GetData(0).Buttons & GamePadButtons.Left) == GamePadButtons.Left)
            {
                if (Position.X - 4.0f > 0.0f)
                    velocity.X = -4.0f * dt;
            }
            if ((GamePad.GetData(0).Buttons & GamePadButtons.Right) == GamePadButtons.Right)
            {
                if (Position.X + 4.0f < 920.0f)
                    velocity.X = 4.0f * dt;
            }
            Position = new Vector2(Position.X + velocity.X, Position.Y + velocity.Y);
        }


        public override void CollisionRecieved(Collider.CollisionEntityType collisionType)
        {
            // Pickups never cost health, and hits are ignored while isAlive is false.
            if (collisionType != Collider.CollisionEntityType.Pickup)
            {
                if (this.isAlive)
                {
                    // Lives are read before and after lowerHealth. If livesC stays at 3, the hurt
                    // sound plays; if it drops from 3 to 2, the death sound plays.
                    int numberOfLives = Game.Instance.gameState.display.livesC;
                    Game.Instance.lowerHealth();
                    if (numberOfLives == Game.Instance.gameState.display.livesC)
                    {
                        Game.Instance.gameState.playNunHurt();
                    }
                    else {
                        Game.Instance.gameState.PlayPlayerDie();
                    }
                }

            }
        }
	
    }

	
}
