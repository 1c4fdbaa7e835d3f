/*
 * Builds and drives the game's on-screen HUD as one scene node that owns all its sprites, labels
 * and buttons, including the health, oxygen and lives displays, the score and multiplier labels,
 * the menu buttons and a pause overlay. The constructor creates every element with the bars parked
 * off-screen and the pause items transparent, then registers the node with the scheduler so Update
 * runs each frame. Per-frame callers step the bars in or out with SetToNormalPositions or
 * SetToHiddenPositions, and game events feed removeHealth, AddScore, pickupCollected and the
 * oxygen methods. Update mirrors the stored counters into the labels and fades the pause overlay.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PSMGameJam2012Advent
{
	public class UserInterface : Node
	{
		
		// Background Stuff
        public SpriteUV healthBarBG;
		public SpriteUV healthBarFG;
		public SpriteUV healthBarShadow;
		public Vector2 healthBarShowPos;
		public Vector2 healthBarHidePos;
		
		public SpriteUV oxBarBG;
		public SpriteUV oxBarFG;
		public SpriteUV oxBarShadow;
		public Vector2 oxBarHidePos;
		
		public TextureInfo heart;
		public SpriteUV[] hearts;
		public Label healthLabel;
		public Label score;
		
		/// <summary>
		/// Score label Y coordinates; hidden is higher on screen than shown, so showing moves it
		/// down and hiding moves it up.
		/// </summary>
		float topLabelHidePos;
		float topLabelShowPos;
		
        public int oxLevel;
        public int maxOxLevel;

        public int oxWidth;
        /// <summary>
        /// Calls to oxygenNotUsed since oxygen was last used or regained; sets the delay before
        /// recovery from empty.
        /// </summary>
        int oxCount;
        /// <summary>
        /// Set when oxygen reaches zero, so recovery waits for oxCount to pass 20 before refilling.
        /// </summary>
        bool wasZeroLast;
		
		public float playerHealth;
		public float maxHealth;
		
		public float playerGround;
		public float maxGround;
		
		public int livesC = 0;
		
		public int scoreC;
		
		public SpriteUV pauseBack;
		public Label pauseLabel;
		
		/// <summary>
		/// Keeps SetToNormalPositions from re-showing hearts on every call, which would bring back
		/// hearts hidden after a lost life.
		/// </summary>
		bool hasResetHearts = false;
		
		public Label multiplier;
		
		/// <summary>
		/// Multiplies each AddScore amount; never falls below 1 through reduceMultiplyerOnDeath.
		/// </summary>
		public int amountToMultiplyBy = 1;
		
		public Button cross;
		public Button circle;
		public Button triangle;
		
		public Label about;
		
		public SpriteUV bottomHUD;
		public SpriteUV topHUD;
		
		public Button pauseTriangle;
		public Label quitLabel;
		
		// All this shit runs when the game is initialized
		public UserInterface() : base()
		{
			cross = new Button("Cross");
			cross.Position = new Vector2(390.0f,292.0f);
			cross.SetAnimated(true);
			AddChild(cross);
			
			circle = new Button("Circle");
			circle.Position = new Vector2(390.0f,192.0f);
			circle.SetAnimated(true);
			AddChild(circle);
			
			triangle = new Button("Triangle");
			triangle.Position = new Vector2(390.0f,92.0f);
			triangle.SetAnimated(true);
			AddChild(triangle);
			
			maxOxLevel = 200;
            oxLevel = maxOxLevel;
			oxWidth = 200;
			
			healthBarShowPos = new Vector2(550,17);
			healthBarHidePos = new Vector2(550,-50);
			oxBarHidePos = new Vector2(245,-50);
			topLabelHidePos = 550;
			topLabelShowPos = 510;
			
			// Background Stuff
			// The vector positions given set the anchor of the node pivot point. The 0,0 set is the bottom left
			bottomHUD = new SpriteUV();
			// The texture is a single pixel, so Scale sets the drawn size in pixels, here a 965 by
			// 45 strip.
			bottomHUD.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/blackPX.png" ,false));
			bottomHUD.Scale = new Vector2(965,45);
			bottomHUD.Color.A = 0.0f;
			bottomHUD.Position = new Vector2(0,0);
			AddChild(bottomHUD);
			
			
			topHUD = new SpriteUV();
			topHUD.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/blackPX.png" ,false));
			topHUD.Scale = new Vector2(100,45);
			topHUD.Position = new Vector2(0,500);
			topHUD.Color.A = 0.0f;
			AddChild(topHUD);
			
			healthBarShadow = new SpriteUV();
			healthBarShadow.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/blackPX.png" ,false));
			healthBarShadow.Scale = new Vector2(200,20);
			// The shadow sits 3 units right of the bar it backs.
			healthBarShadow.Position = new Vector2(healthBarHidePos.X+3,healthBarHidePos.Y);
			AddChild(healthBarShadow);
			
			healthBarBG = new SpriteUV();
			healthBarBG.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/healthBG.png" ,false));
			healthBarBG.Scale = new Vector2(200,20);
			healthBarBG.Position = healthBarHidePos;
			AddChild(healthBarBG);
			
			healthBarFG = new SpriteUV();
			healthBarFG.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/healthFG.png" ,false));
			healthBarFG.Scale = new Vector2(200,20);
			healthBarFG.Position = healthBarHidePos;
			AddChild(healthBarFG);
			
			oxBarShadow = new SpriteUV();
			oxBarShadow.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/blackPX.png" ,false));
			oxBarShadow.Scale = new Vector2(200,20);
			oxBarShadow.Position = new Vector2(oxBarHidePos.X+3,oxBarHidePos.Y);
			AddChild(oxBarShadow);
			
			oxBarBG = new SpriteUV();
			oxBarBG.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/blackPX.png" ,false));
			oxBarBG.Scale = new Vector2(200,20);
			oxBarBG.Position = oxBarHidePos;
			AddChild(oxBarBG);
			
			oxBarFG = new SpriteUV();
			oxBarFG.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/bluePX.png" ,false));
			oxBarFG.Scale = new Vector2(200,20);
			oxBarFG.Position = oxBarHidePos;
			AddChild(oxBarFG);
			
			heart = new TextureInfo(new Texture2D("/Application/Resources/FloatingHudHead.png",false));
			
			hearts = new SpriteUV[3];
			for(int h = 0;h<3;h++)
			{
				hearts[h] = new SpriteUV();
				hearts[h].TextureInfo = heart;
				hearts[h].Scale = heart.TextureSizef;
				// Hearts sit in a row from X 458 with a 5-unit gap; hearts[2] is the rightmost and
				// is the first one hidden by removeHealth.
				hearts[h].Position = new Vector2(458+(heart.TextureSizef.X+5)*h,15);
				AddChild(hearts[h]);
				
			}
			
			healthLabel = new Label("100%");
			
			healthLabel.Scale = healthLabel.Scale*1.5f;
			
			// With the bar at its hide position this is (550 + 200/2.5, -50 + 3) = (630, -47); the
			// label is not moved afterwards.
			healthLabel.Position = new Vector2(healthBarBG.Position.X + healthBarBG.Scale.X/2.5f,healthBarBG.Position.Y+3);
			
			AddChild(healthLabel);
			
			score = new Label("0");
			
			
			
			score.Scale = score.Scale*3;
			
			score.Position = new Vector2(10,topLabelHidePos);
			
			AddChild(score);
			
			pauseBack = new SpriteUV();
			pauseBack.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/blackPX.png" ,false));
			pauseBack.Scale = new Vector2(960,544);
			pauseBack.Position = new Vector2(0,0);
			AddChild(pauseBack);
			
			pauseLabel = new Label("P A U S E D");
			
			pauseLabel.Scale = pauseLabel.Scale*12;
			
			pauseLabel.Position = new Vector2(0,250);
			
			AddChild(pauseLabel);
			
			pauseTriangle = new Button("Triangle");
			pauseTriangle.Position = new Vector2(390.0f,92.0f);
			pauseTriangle.SetAnimated(true);
			AddChild(pauseTriangle);
			
			quitLabel = new Label("Quit");
			quitLabel.Position = new Vector2(440,100);
			quitLabel.Scale = quitLabel.Scale*4;
			AddChild(quitLabel);
			
			multiplier = new Label("x1");
			
			multiplier.Scale = multiplier.Scale*4;
			
			multiplier.Position = new Vector2(10,5);
			
			AddChild(multiplier);
			
			
			
			pauseBack.Color.A = 0;
			pauseLabel.Color.A = 0;
			quitLabel.Color.A = 0;
			pauseTriangle.Color.A = 0;
			maxHealth = 5;
			playerHealth = 5;
			maxGround = 1000;
			playerGround = 1000;
			
			// Registers this node with the scheduler so Update is called.
			Scheduler.Instance.ScheduleUpdateForTarget(this,0,false);
			
			livesC = 3;
			scoreC = 0;
			multiplier.Color.A = 0;
		}
		
		// update method for the UserInterfaceysss
		public override void Update (float dt)
		{
			
			// Widens the score backdrop by 20 per character, e.g. "1234" gives 110; it reads the
			// text set on the previous frame, since score.Text is refreshed below.
			topHUD.Scale = new Vector2(30+score.Text.Length*20,topHUD.Scale.Y);
			
			// Rewrites the multiplier text every frame, replacing text written by
			// reduceMultiplyerOnDeath.
			multiplier.Text = amountToMultiplyBy.ToString() + "X";
			
			// Each health point is 40 wide, so full health of 5 fills the 200-wide background; 3
			// points gives 120.
			healthBarFG.Scale = new Vector2(40*playerHealth,20.0f);
			
			score.Text = scoreC + "";
			
			if(Game.Instance.gameState.paused)
			{
				// Steps the overlay up by 0.05 per frame to about 0.7, roughly 14 frames.
				if(pauseBack.Color.A < 0.7f)
				{
					pauseBack.Color.A += 0.05f;
				}
				
				// Labels and the quit button switch fully on in one step instead of fading.
				if(pauseLabel.Color.A < 1)
				{
					pauseTriangle.Color.A +=1;
					quitLabel.Color.A +=1;
					pauseLabel.Color.A +=1;
				}
			}
			else
			{
				
				if(pauseBack.Color.A > 0)
				{
					pauseBack.Color.A -= 0.05f;
				}
				
				if(pauseLabel.Color.A > 0)
				{
					pauseTriangle.Color.A -=1;
					quitLabel.Color.A -=1;
					pauseLabel.Color.A -=1;
				}
				
			}
			
		} // end Update
		
		/// <summary>
		/// Sets the multiplier's X to the given value rather than adding to it.
		/// </summary>
		public void MoveMultiplyerBy(int offset)
		{
			multiplier.Position = new Vector2(offset,multiplier.Position.Y);
		}
		
		public void SetGroundUsage(int ground)
		{
		}
		
		public void AddScore(int s)
		{
			// For example, s = 10 with a multiplier of 3 adds 30.
			scoreC += s*amountToMultiplyBy;
		}
		
		public void ShowMenu()
		{
			cross.Color.A = 1;
			cross.SetAnimated(true);
			circle.Color.A = 1;
			circle.SetAnimated(true);
			triangle.SetAnimated(true);
			triangle.Color.A =1;
		}
		
		public void HideMenu()
		{
			cross.SetAnimated(false);
			cross.Color.A = 0f;
			circle.SetAnimated(false);
			circle.Color.A = 0f;
			triangle.SetAnimated(false);
			triangle.Color.A =0f;
		}
		
		/// <summary>
		/// Called repeatedly; each call moves every bar and the score 2 units toward its shown
		/// position until it arrives, e.g. the score needs 20 calls from 550 to 510.
		/// </summary>
		public void SetToNormalPositions()
		{
			topHUD.Color.A = 0.5f;
			bottomHUD.Color.A = 0.5f;
			if(hasResetHearts == false)
			{
				for(int h = 0;h<3;h++)
				{
					hasResetHearts = true;
					hearts[h].Color.A = 1;
					
				}
			}
			
			if(healthBarBG.Position.Y < healthBarShowPos.Y)
			{
				healthBarBG.Position = new Vector2(healthBarBG.Position.X,healthBarBG.Position.Y+2);
			}
			
			if(healthBarFG.Position.Y < healthBarShowPos.Y)
			{
				// The foreground takes its X and Y from the background bar after that bar has
				// already stepped, rather than stepping its own position.
				healthBarFG.Position = new Vector2(healthBarBG.Position.X,healthBarBG.Position.Y+2);	
			}
			
			if(healthBarShadow.Position.Y < healthBarShowPos.Y-3)
			{
				healthBarShadow.Position = new Vector2(healthBarShadow.Position.X,healthBarShadow.Position.Y+2);	
			}
			
			if(score.Position.Y > topLabelShowPos)
			{
				score.Position = new Vector2(score.Position.X,score.Position.Y-2);
			}
			
			// The oxygen bar uses the health bar's shown Y as its target, so both rows end level.
			if(oxBarBG.Position.Y < healthBarShowPos.Y)
			{
				oxBarBG.Position = new Vector2(oxBarBG.Position.X,oxBarBG.Position.Y+2);
			}
			
			if(oxBarFG.Position.Y < healthBarShowPos.Y)
			{
				oxBarFG.Position = new Vector2(oxBarFG.Position.X,oxBarFG.Position.Y+2);
			}
			
			if(oxBarShadow.Position.Y < healthBarShowPos.Y-3)
			{
				oxBarShadow.Position = new Vector2(oxBarShadow.Position.X,oxBarFG.Position.Y+2);
			}
			multiplier.Color.A = 1;
			
		}
		
		/// <summary>
		/// Fades hide at once, while the bars and score slide back 2 units per call.
		/// </summary>
		public void SetToHiddenPositions()
		{
			topHUD.Color.A = 0.0f;
			bottomHUD.Color.A = 0.0f;
			multiplier.Color.A = 0;
			// Lets the next SetToNormalPositions show the hearts again.
			hasResetHearts = false;
			for(int h = 0;h<3;h++)
			{
				hearts[h].Color.A = 0;	
			}
			
			if(healthBarBG.Position.Y > healthBarHidePos.Y)
			{
				healthBarBG.Position = new Vector2(healthBarBG.Position.X,healthBarBG.Position.Y-2);
			}
			
			if(healthBarFG.Position.Y > healthBarHidePos.Y)
			{
				healthBarFG.Position = new Vector2(healthBarBG.Position.X,healthBarBG.Position.Y-2);
			}
			
			if(healthBarShadow.Position.Y > healthBarHidePos.Y-3)
			{
				healthBarShadow.Position = new Vector2(healthBarShadow.Position.X,healthBarShadow.Position.Y-2);
			}
			
			if(score.Position.Y < topLabelHidePos)
			{
				score.Position = new Vector2(score.Position.X,score.Position.Y+2);
			}
			
			
			if(oxBarFG.Position.Y > healthBarHidePos.Y)
			{
				oxBarFG.Position = new Vector2(oxBarFG.Position.X,oxBarFG.Position.Y-2);
			}
			
			if(oxBarBG.Position.Y > healthBarHidePos.Y)
			{
				oxBarBG.Position = new Vector2(oxBarBG.Position.X,oxBarBG.Position.Y-2);
			}
			
			if(oxBarShadow.Position.Y > healthBarHidePos.Y)
			{
				oxBarShadow.Position = new Vector2(oxBarShadow.Position.X,oxBarShadow.Position.Y-2);
			}
		}
		
		/// <summary>
		/// Health drops by one per hit; a hit at 1 health costs a life instead, refilling health
		/// and oxygen.
		/// </summary>
		public void removeHealth()
		{
			if(playerHealth > 1)
			{
				playerHealth-=1;	
			}
			else
			{
				resetOxygen();
				
				playerHealth = maxHealth;
				
				// With 3 starting lives the player survives three such deaths, and the fourth ends
				// the game.
				if(livesC > 0)
				{
					Game.Instance.gameState.particles.AddParticlesBurstBig(true,100,Game.Instance.gameState.player.Position,new Vector2(1,1),new Vector4(100,0,0,1),1,1);
					
					Game.Instance.gameState.player.isAlive = false;
					
					livesC-=1;
					
					reduceMultiplyerOnDeath();
					
					// Uses the count after decrementing, so going from 3 to 2 lives hides
					// hearts[2].
					hearts[livesC].Color.A = 0;
				}
				else
				{
					Game.Instance.setGameOver();
					Game.Instance.gameState.particles.AddParticlesBurstBig(true,100,Game.Instance.gameState.player.Position,new Vector2(1,1),new Vector4(100,0,0,1),1,1);
					
					Game.Instance.gameState.player.isAlive = false;
				}
				
				
			}
			
			
		}
		
		private void resetOxygen()
		{
			oxLevel = maxOxLevel;
			wasZeroLast = false;
            updateOxygenBar();
		}
		
		private void reduceMultiplyerOnDeath()
		{
			// Lowers the multiplier by up to 5 steps but not below 1, e.g. 7 becomes 2 and 3
			// becomes 1.
			for(int s = 0;s<5;s++)
			{
				if(amountToMultiplyBy > 1)
	            {
	                amountToMultiplyBy--;
					multiplier.Text = amountToMultiplyBy.ToString();
	            }	
			}
		}
		
		// called when player is using ox
		public void oxygenUsed()
		{
			if (oxLevel > 0)
            {
                // Resets the recovery counter so regaining oxygen restarts after any use.
                oxLevel--;
                oxCount = 0;
            }

            if (oxLevel == 0)
            {
                wasZeroLast = true;
            }

            updateOxygenBar();
		}

        // called when player is not using ox
        public void oxygenNotUsed()
		{
			if (oxLevel < maxOxLevel)
            {
                if (wasZeroLast)
                {
                    // After emptying, the first 21 calls after oxygen was last used give nothing
                    // and the 22nd regains one unit; later calls regain one per call.
                    if (oxCount > 20)
                    {
                        oxLevel++;
                        wasZeroLast = false;
                    }
                }
                else
                {
                    oxLevel++;
                    oxCount = 0;
                }
            }

            // Still counts up while full or while waiting, which is what eventually passes the
            // threshold above.
            oxCount++;
            updateOxygenBar();
		}

        // updates the ox bar on the HUD
        private void updateOxygenBar()
		{
			// Integer division: 200 / 200 gives 1 pixel per unit, so the bar width equals oxLevel;
			// a maxOxLevel larger than oxWidth would give 0 and an empty bar.
			int widthOnePercent = oxWidth / maxOxLevel;
			
			oxBarFG.Scale = new Vector2(widthOnePercent * oxLevel, 20.0f);
		}
		
		public void	pickupCollected()
		{
			// Each pickup adds one to the score multiplier shown in the HUD.
			amountToMultiplyBy+=1;
			multiplier.Text = amountToMultiplyBy + "X";
		}
	}
}
