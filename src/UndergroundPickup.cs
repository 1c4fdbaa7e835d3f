/*
 * Runs a collectible that falls from far above the screen, lands, stays in the ground until
 * touched, and then drops again. Its state is kept in flags: with neither inGround nor falling set
 * it is hidden and waiting, falling means it is dropping, and inGround means it has landed and can
 * be collected. The update checks inGround first, then falling. A collision clears inGround, so
 * the next update takes the hidden branch, which starts a new fall while the game is running; game
 * over hides it and clears inGround.
 */
using System;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;

namespace PSMGameJam2012Advent
{
    public class UndergroundPickup : GameObject
    {
        private bool inGround;
        private bool falling;
        private bool wasPreviouslyFalling;
        private int amountToShake;
        private TextureInfo[] textures;
        private int frameCount;
        private int animationPos;

        public UndergroundPickup()
	    {
            textures = new TextureInfo[5];

		    // Four frames are loaded, matching the positions 0 to 3 that AnimateFrames cycles
		    // through.
		    for(int i = 0; i < 4; i++)
		    {
			    textures[i] = new TextureInfo(new Sce.PlayStation.Core.Graphics.Texture2D("/Application/Resources/snack/" + i +".png", false));
		    }
            TextureInfo = textures[0];
		    Scale = TextureInfo.TileSizeInPixelsf;
    		
            Position = new Vector2(0, 0);
    		
		    inGround = false;
		    falling = false;

                    var collisionData = new Collider.CollisionEntry { 
                        type = Collider.CollisionEntityType.Pickup, 
                        owner = this, 
                        collider = this,
                        center = () => GetCollisionCenter(this),
                        radius = () => 30.0f };

                    this.CollisionDatas.Add(collisionData);
			
            CenterSprite();		
    		
            Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
    	
        }

        public override void Update(float dt)
        {

            // While paused nothing changes, animation included.
            if ( !Game.Instance.gameState.paused )
            {
                this.AnimateFrames();

                if (!Game.Instance.gameState.gameOver)
                {
                    Color.A = 1.0f;
                    if (amountToShake > 0)
                    {
                        amountToShake--;
                        Game.Instance.gameState.ShakeScreen();
                    }
                    // Collision entries are sent to the collider on each update while landed, and
                    // not from the falling or hidden branches.
                    if (inGround == true)
                    {
                        this.AddCollisionDatas();
                        falling = false;
                    }
                    else if (falling == true)
                    {
                        Color.A = 1f;

                        this.fallingMethod();

                    }
                    else {


                        // Hidden at the origin with zero alpha. Clearing wasPreviouslyFalling
                        // makes the next fall pick a new spot.
                        Color.A = 0;
                        Position = new Vector2(0, 0);
                        if (Game.Instance.isRunning)
                        {
                            wasPreviouslyFalling = false;
                            falling = true;
                        }
                    }
                }
                else {
                    Color.A = 0;
                    inGround = false;
                }
            }
        }

        void fallingMethod()
        {

            // Each new drop starts at a random X from 10 to 899 and Y 5000.
            if (!wasPreviouslyFalling)
            {
                SetRandomPositionAboveSky();
                wasPreviouslyFalling = true;
            }

            // Drops 10 units per update, regardless of frame time. From 5000 this takes 494
            // updates: the last step moves it from 70 to 60, and 60 fails the 66 test, so it
            // lands.
            if (Position.Y > 66.0f)
            {
                Rotate(0.09f);
                Position = new Vector2(Position.X, Position.Y - 10);
            }
            else
            {
                inGround = true;
                amountToShake = 25;
                Game.Instance.gameState.PlayBoom();
            }
        }

        void AnimateFrames()
        {

            // The frame advances on every fifth call and cycles through positions 0 to 3.
            if (frameCount < 4)
            {
                frameCount++;
            }
            else
            {
                if (animationPos < 3)
                {

                    animationPos++;
                }
                else
                {
                    animationPos = 0;
                }
                frameCount = 0;


            }

            TextureInfo = textures[animationPos];
        }

        public void SetRandomPositionAboveSky()
        {
            falling = true;
            Random rnd = new Random();
            Position = new Vector2(rnd.Next(10, 900), 5000);
        }

        public override void CollisionRecieved(Collider.CollisionEntityType type)
        {
            Game.Instance.gameState.display.pickupCollected();
            Game.Instance.gameState.playChip();
            // Clearing inGround lets the next update hide it and start a new drop.
            inGround = false;
        }
    }
}
