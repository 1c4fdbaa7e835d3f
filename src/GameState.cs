/*
 * The single game scene: the constructor shows only a loading picture, and Init then loads every
 * sound, the music and the sprites, registers Update with the scheduler and removes the loading
 * picture. Update runs once per frame and does nothing until Init has set init.
 * Game.Instance.isRunning chooses between the title menu and play, and gameOver chooses between
 * normal play and the high-score and name-entry screen. During play, CheckForPaused,
 * checkPlayerBulletInputs and DecideWhetherToAddEnemy handle pausing, shooting, enemy spawns and
 * the boss timer. The remaining public methods add enemy bullets within a shared cap, play sounds,
 * and shake or reset the camera; the camera methods need SetUpCamera to have run first.
 */
using System;
using System.Diagnostics;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PSMGameJam2012Advent
{
	public class GameState : Scene
	{
		public Player player;
		
		/// <summary>
		/// Set only at the end of Init, so Update ignores every frame until the whole scene has
		/// been built.
		/// </summary>
		public bool init = false;
		
		//ground
		public SpriteUV ground;
		
		/// <summary>
		/// The texture is replaced on each call to ChangeBackgroundAndFloorToRandomValue; the
		/// sprite sits 95 units up, above the ground strip.
		/// </summary>
		public SpriteUV background;
		
		/// <summary>
		/// A black pixel stretched over the 960x544 screen, used as a dimming layer by changing
		/// only its alpha.
		/// </summary>
		public SpriteUV gameOverScreen;
		
		/// <summary>
		/// Added at z-order 10 so it draws above the gameplay children; this class reads and writes
		/// its score, lives, health and multiplier.
		/// </summary>
		public UserInterface display;
		
		/// <summary>
		/// Shown from the constructor until the last step of Init removes it.
		/// </summary>
		SpriteUV loading;
		
		/// <summary>
		/// Checks wether the player pressed a key last frame, so that two bullets won't be added at once
		/// </summary>
		public bool wasPressedLastTime = false;
		
		/// <summary>
		/// The time pass since last bullet, is being passed over each frame.
		/// </summary>
		Timer timePassSinceLastBullet;
		
		/// <summary>
		/// The splash screen...
		/// </summary>
		public SpriteUV splash;
		
		/// <summary>
		/// The number of enemies in scene
		/// </summary>
		public int numberOfEnemies;
		
		/// <summary>
		/// The max enemies, so for each ten seconds increases by one until 23.
		/// </summary>
		int maxEnemies = 5;
		
		/// <summary>
		/// Checks if setup for the music has already been done.
		/// </summary>
		private bool setup = false;
		
		/// <summary>
		/// Track how long passed since last enemy, depending on difficulty.
		/// </summary>
		Stopwatch enemyAdd;
		
		/// <summary>
		/// The particles when player explodes.
		/// </summary>
		public PixelLevel particles;
		
		private int frameCount;
		public int FrameCount
		{
			get { return frameCount; }
			set { frameCount = value; }
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is game over.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is game over; otherwise, <c>false</c>.
		/// </value>
		public bool gameOver;
		
		/// <summary>
		/// The maximum bullets for the scene as a whole... limited for memory performance.
		/// </summary>
		int maxNumberOfBullets = 25;
		
		/// <summary>
		/// So the second and last boss doesn't fuck up
		/// </summary>
		int difficulty = 3;
		
		/// <summary>
		/// The standard bullet speed.
		/// </summary>
		float bulletSpeed = 1.0f;
		
		/// <summary>
		/// The gc - every 500 frames is collected
		/// </summary>
		private int gccount = 0;
		
		/// <summary>
		/// Static menu music and the one shared music player. Each Start*Song method stops and
		/// disposes the current player before making a new one, and DecideWhetherToAddEnemy fades
		/// its volume.
		/// </summary>
		static Bgm bgm;
		static BgmPlayer bgmPlayer;
		
		/// <summary>
		/// angelPlayer is shared by playHark and PlayBoom; whichever runs disposes the other's
		/// player.
		/// </summary>
		Sound angelSound;
		SoundPlayer angelPlayer;
		
		Sound boom;
		
		/// <summary>
		/// The light under the player, when he is dead.
		/// </summary>
		SpriteUV light;
		
		//the camera
		Camera2D camera;
		
		/// <summary>
		/// The standard camera center
		/// </summary>
		private Vector2 standardCameraCenter;
		
		/// <summary>
		/// is game paused ?
		/// </summary>
		public bool paused = false;
		
		/// <summary>
		/// If start button was pushed last time.
		/// </summary>
		bool selectPressedLastFrame = false;
		/// <summary>
		/// A child only during game over; highScoreBoardAdded records whether it is currently
		/// added, so it is not added twice.
		/// </summary>
		HighScoreBoard highScoreBoard;
		bool highScoreBoardAdded = false;
		
		/// <summary>
		/// The pickup that appears in the loading phase of the game.
		/// </summary>
		UndergroundPickup singlePickup;
		
		/// <summary>
		/// Makes the score qualification check run once per game over; it is cleared in Init and
		/// when the title menu removes the board.
		/// </summary>
		bool highScoreBoardChecked = false;
		
		/// <summary>
		/// Created only when the score qualifies. keyboardAdded records whether it is a child, and
		/// keyboardDismissed records that name entry is finished or was never needed; only then
		/// does Start return to the menu.
		/// </summary>
		Keyboard keyboard;
		bool keyboardAdded = false;
		bool keyboardDismissed = false;
		
		/// <summary>
		/// Wether the start button was pressed in the last frame.
		/// </summary>
		bool startPressedPreviously = false;
		
		public SpriteUV billboard;
		
		/// <summary>
		/// Set to true when the player has to start running and jumping
		/// </summary>
		public bool fleeing;
		
		/// <summary>
		/// Has the boss already been added ?
		/// </summary>
		bool bossAdded = false;
		
		/// <summary>
		/// Counts until 40 seconds...
		/// </summary>
		Stopwatch bossAdd;
		
		/// <summary>
		/// The number of bullets currently in the scene.
		/// </summary>
		int numberOfBullets = 0;
		
		/// <summary>
		/// The camera higher up, depending on the floor and background chosen for the game.
		/// </summary>
		public Vector2 bestCamera;
		
		/// <summary>
		/// Last One :) Credits :D
		/// </summary>
		SpriteUV credits;
		
		/// <summary>
		/// Each sound array has four slots, but Init fills only the first three, and the play
		/// methods choose with Next(0,3), which returns 0 to 2, so the last slot is never read.
		/// </summary>
		Sound[] chipSound;
		SoundPlayer chipPlayer;
		
		/// <summary>
		/// Rebuilt with the level number on each call to ChangeBackgroundAndFloorToRandomValue, so
		/// the music matches the chosen ground and background.
		/// </summary>
		Bgm bossMusic;
		Bgm gameMusic;
		
		Sound[] enemyDie;
		SoundPlayer enemyDeathPlayer;
		
		Sound[] shoot;
		SoundPlayer shootPlayer;
		
		Sound[] nunHurt;
		SoundPlayer hurtPlayer;
		
		/// <summary>
		/// These players are created on first use and then kept and reused, unlike the randomised
		/// sounds, whose players are disposed and recreated on each play.
		/// </summary>
		Sound gameStart;
		SoundPlayer startPlayer;
		
		Sound laserLoop;
		SoundPlayer loopPlayer;
		
		Sound deathSound;
		SoundPlayer deathPlayer;

		Sound crackSound;
		SoundPlayer crackPlayer;
		
		SpriteUV controls;
		
		/// <summary>
		/// Builds only the loading sprite, so something is on screen while Init does the slow
		/// loading.
		/// </summary>
		public GameState ()
		{
			loading = new SpriteUV();
			loading.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/LOADING.png", false));
			loading.Scale = loading.TextureInfo.TextureSizef;
			loading.Position = new Vector2(0.0f,0.0f);
			AddChild(loading);
		}
		
		public void Init ()
		{
			highScoreBoardChecked = false;
			
			bgm = new Bgm("/Application/Resources/Audio/Music_Nun_Menu_Loop.mp3");
			boom = new Sound("/Application/boom.wav");
			bgmPlayer = bgm.CreatePlayer();
			bgmPlayer.Loop = true;
			
			crackSound = new Sound("Application/Resources/Audio/SFX/FX_Boss_GlassBreak_02.wav");
			deathSound = new Sound("Application/Resources/Audio/SFX/FX_Spawn_01.wav");
			
			bgmPlayer.Play();
			angelSound = new Sound("Application/Resources/Audio/SFX/FX_Nun_Respawn_01.wav");
			
			// The loops load files numbered 01 to 03 into slots 0 to 2; nunHurt loads 02 to 04
			// into the same slots.
			chipSound = new Sound[4];
			for(int i = 1; i < 4; i++)
			{
				chipSound[i-1] = new Sound("/Application/Resources/Audio/SFX/FX_Chip_0"+i+".wav");
			}
			
			enemyDie = new Sound[4];
			for(int i = 1; i < 4; i++)
			{
				enemyDie[i-1] = new Sound("/Application/Resources/Audio/SFX/FX_Enemy_Death_0"+i+".wav");
			}
			
			shoot = new Sound[4];
			for(int i = 1; i < 4; i++)
			{
				shoot[i-1] = new Sound("/Application/Resources/Audio/SFX/FX_Nun_Shoot_0"+i+".wav");
			}
			
			nunHurt = new Sound[4];
			for(int i = 2; i < 5; i++)
			{
				nunHurt[i-2] = new Sound("/Application/Resources/Audio/SFX/FX_Nun_Hurt_0"+i+".wav");
			}
			
			gameStart = new Sound("/Application/Resources/Audio/SFX/FX_Game_Start.wav");
			laserLoop = new Sound("/Application/Resources/Audio/SFX/FX_Boss_Laser_Loop.wav");
			
			background = new SpriteUV();
			background.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/levelart3.png", false));
			background.Scale = background.TextureInfo.TextureSizef;
			background.Position = new Vector2(0.0f,95.0f);
			AddChild(background);

			particles = new PixelLevel();
			AddChild(particles);
			
			ground = new SpriteUV();
			ground.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/Ground3.png", false));
			ground.Scale = ground.TextureInfo.TextureSizef;
			ground.Position = new Vector2(0.0f,0.0f);
			AddChild(ground);
			
			player = new Player();
			AddChild(player);

			display = new UserInterface();
			AddChild(display, 10);
			
			// Registers this scene's Update with the scheduler; without this line Update is never
			// called.
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
			
			timePassSinceLastBullet = new Timer();
			
			splash = new SpriteUV();
			splash.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/title_text.png",false));
			splash.Scale = splash.TextureInfo.TextureSizef;
			splash.Position = new Vector2(0.0f,0.0f);
			AddChild(splash);
			
			enemyAdd = new Stopwatch();
			
			gameOverScreen = new SpriteUV();
			gameOverScreen.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/blackPX.png",false));
			// Scaled to the 960x544 screen instead of its texture size, because the texture is a
			// single pixel.
			gameOverScreen.Scale = new Vector2(960.0f,544.0f);
			gameOverScreen.Position = new Vector2(0.0f,0.0f);
			AddChild(gameOverScreen);
			
			// Starts fully transparent; the game-over branch of Update raises the alpha toward
			// 0.3.
			gameOverScreen.Color.A = 0.0f;
			
			billboard = new SpriteUV();
			billboard.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/billboards/RQ.png", false));
			billboard.Scale = billboard.TextureInfo.TextureSizef;
			billboard.Position = new Vector2(10.0f,290.0f);
			
			light = new SpriteUV();
			light.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/Light.png", false));
			light.Scale = light.TextureInfo.TextureSizef;
			light.Position = new Vector2(0.0f,30.0f);
			AddChild(light);
			
			light.Color.A = 0.0f;
		
			// The player starts invisible while the title screen is up.
			player.Color.A = 0.0f;
			
			paused = false;
			
			highScoreBoard = new HighScoreBoard();
			highScoreBoardAdded = false;
			
			singlePickup = new UndergroundPickup();
			singlePickup.Position = new Vector2(100.0f,60.0f);
			AddChild(singlePickup);
			
			bossAdd = new Stopwatch();
			bossAdd.Start();
			
			bulletSpeed = 1.0f;
			
			credits = new SpriteUV();
			credits.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/Credits.png", false));
			// Credits and controls take the splash texture's size, so both overlays cover the same
			// area as the title art. Both are added at z-order 200, above everything else.
			credits.Scale = splash.TextureInfo.TextureSizef;
			credits.Position = new Vector2(0.0f,0.0f);
			credits.Color.A = 0.0f;
			AddChild(credits, 200);
			
			controls = new SpriteUV();
			controls.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/Controls.png", false));
			controls.Scale = splash.TextureInfo.TextureSizef;
			controls.Position = new Vector2(0.0f,0.0f);
			controls.Color.A = 0.0f;
			AddChild(controls, 200);
	
			// Disposes the ground and background textures loaded just above and loads a random
			// level. setup is still false here, so no music is disposed on this first call.
			ChangeBackgroundAndFloorToRandomValue();
			
			init = true;
			
			RemoveChild(loading, true);
		}
		
		/// <summary>
		/// Must run before ShakeScreen or SetScreenBackToDefault, which both use camera and
		/// standardCameraCenter set here.
		/// </summary>
		public void SetUpCamera()
		{
			Camera.SetViewFromViewport();
			camera = Camera as Camera2D;
			Vector2 screenSize = new Vector2(960.0f,544.0f);
			// A bestCamera height of 800 is replaced by 720 before it is used in the aspect ratio.
			if(bestCamera.Y == 800.0f) { bestCamera.Y = 720.0f; }
			// Views 544 units of height centred on (480, 272), the middle of a 960x544 screen.
			camera.SetViewFromHeightAndCenter(screenSize.Y, screenSize/2.0f);
			standardCameraCenter = camera.Center;
			// The aspect comes from bestCamera; for example, 1280x720 gives about 1.78.
			camera.Aspect = bestCamera.X/bestCamera.Y;
		}
		
		public override void Update (float dt)
		{
			if(init)
			{
				// gccount is checked before it is incremented, so a collection runs on every 502nd
				// frame.
				if(gccount > 500) { GC.Collect(); gccount = 0;}
				gccount++;
				
				if(Game.Instance.isRunning)
				{
					// The title text fades by 0.05 per frame once play starts, so it goes from
					// fully opaque to clear in 20 frames.
					if(splash.Color.A > 0.0f)splash.Color.A -= 0.05f;
					if(gameOver)
					{
						singlePickup.SetRandomPositionAboveSky();
						
						display.HideMenu();
						light.Color.A = 0.0f;
						display.amountToMultiplyBy = 1;
						// Runs only on the first game-over frame: adds the board, switches back to
						// menu music, and at most once decides whether a name must be typed.
						if(!highScoreBoardAdded)
						{
							AddChild(highScoreBoard); highScoreBoardAdded = true;
							StartMSong();
							if(!highScoreBoardChecked)
							{
								highScoreBoardChecked = true;
								if(highScoreBoard.CheckIfReachesScoreBoard(display.scoreC))
								{
									keyboard = new Keyboard();
									keyboardAdded = true;
									AddChild(keyboard);
									keyboardDismissed = false;
								}
								else
								{
									keyboardDismissed = true;
								}
							}
						}
						// The board stays hidden while the keyboard is open and shows once the
						// name is saved or no entry was needed.
						if(!keyboardAdded || keyboardDismissed)
						{
							highScoreBoard.SetVisible();
						}
						else
						{
							highScoreBoard.SetHidden();
						}
						
						// startPressedPreviously makes Start act once per press. The first press
						// with the keyboard open saves the name; a later press, once
						// keyboardDismissed is set, picks a new level and returns to the title
						// menu.
						if((GamePad.GetData(0).Buttons & GamePadButtons.Start) == GamePadButtons.Start)
						{
							if(!startPressedPreviously)
							{
								startPressedPreviously = true;
								if(!keyboardDismissed)
								{
									if(keyboardAdded)
									{
										highScoreBoard.SaveHighScore(display.scoreC, keyboard.name.Text);
										keyboardAdded = false;
										keyboard.Reset();
										RemoveChild(keyboard, true);
										keyboardDismissed = true;
									}
								}
								else
								{
									ChangeBackgroundAndFloorToRandomValue();
									gameOver = false;
									Game.Instance.isRunning = false;
								}
							}
						}
						else startPressedPreviously = false;
				
						// Rises by 0.001 per frame, so reaching 0.3 from zero takes about 300
						// frames.
						if(gameOverScreen.Color.A < 0.3f)gameOverScreen.Color.A += 0.001f;
						player.Color.A = 0.0f;
						display.SetToHiddenPositions();
					}
					else
					{
						display.HideMenu();
						// Removes the board if it is still a child when play is under way.
						if(highScoreBoardAdded) { RemoveChild(highScoreBoard, true); highScoreBoardAdded = false; }
						CheckForPaused();
						if(!paused)
						{
							display.SetToNormalPositions();
							gameOverScreen.Color.A = 0.0f;
							// Shooting is read only while the player is alive; enemy spawning
							// continues either way.
							if(player.isAlive)checkPlayerBulletInputs();
							DecideWhetherToAddEnemy();
						}
						else
						{
							// While paused, both stopwatches are stopped each frame;
							// DecideWhetherToAddEnemy restarts them once play resumes, so the boss
							// and enemy-cap timers do not advance during a pause.
							UserChoseToQuitWhenPaused();
							bossAdd.Stop();
							enemyAdd.Stop();
						}
						if(!player.isAlive)
						{
							// Places the light under a dead player: centred on the player by half
							// its tile width, at ground height 95.
							light.Color.A = 0.4f;
							light.Position = new Vector2(player.Position.X-player.TextureInfo.TileSizeInPixelsf.X/2.0f,95.0f);
						}
						else
						{
							light.Color.A = 0.0f;
						}
					}
				}
				else
				{
					display.ShowMenu();
					display.SetToHiddenPositions();
					
					gameOverScreen.Color.A -= 0.1f;
					if(highScoreBoardAdded)
					{
						highScoreBoardChecked = false;
						highScoreBoard.SetHidden();
						RemoveChild(highScoreBoard, true);
					}
					if(keyboardAdded)
					{
						keyboardAdded = false;
						keyboard.Reset();
						RemoveChild(keyboard, true);
					}
					
					singlePickup.SetRandomPositionAboveSky();
					
					if(splash.Color.A < 1.0f)splash.Color.A += 0.05f;
					
					// Holding Circle fades the credits in by 0.1 per frame up to 0.75; releasing
					// Circle hides them at once. Triangle does the same for the controls picture.
					if((GamePad.GetData(0).Buttons & GamePadButtons.Circle) == GamePadButtons.Circle)
					{
						if(credits.Color.A < 0.75f) credits.Color.A += 0.1f;
					}
					else credits.Color.A = 0.0f;
						
					if((GamePad.GetData(0).Buttons & GamePadButtons.Triangle) == GamePadButtons.Triangle)
					{
						if(controls.Color.A < 1.50f) controls.Color.A += 0.1f;
					}
					else controls.Color.A = 0.0f;
					
					// Cross starts a run: start jingle, gameplay music, per-run values reset, and
					// the boss timer back at zero.
					if((GamePad.GetData(0).Buttons & GamePadButtons.Cross) == GamePadButtons.Cross)
					{
						Game.Instance.isRunning = true;
						playGameStart();
						
						StartGPSong();
						
						player.isAlive = false;
						player.playerHasBeenReset = false;
						
						ResetValues();
						
						bossAdd.Reset();
						
						credits.Color.A = 0.0f;controls.Color.A = 0.0f;
					}
				}
			}
		}
		
		/// <summary>
		/// Next(1,5) returns 1 to 4, and the same number selects the ground, the background, the
		/// boss music and the gameplay music, so they always match. For example, 2 loads
		/// Ground2.png, levelart2.png and both LV2 tracks.
		/// </summary>
		public void ChangeBackgroundAndFloorToRandomValue()
		{
			Random rnd = new Random();
			int decideWhatToChooseFrom = rnd.Next(1,5);
			
			ground.TextureInfo.Dispose();
			background.TextureInfo.Dispose();
			
			ground.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/Ground"+decideWhatToChooseFrom+".png", false));
			background.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/levelart"+decideWhatToChooseFrom+".png", false));
			
			// setup is false only before the first call, when no music exists yet to dispose.
			if(setup)
			{
				bossMusic.Dispose();
				gameMusic.Dispose();
			}
			
			bossMusic = new Bgm("/Application/Resources/Audio/Music_Boss_LV"+decideWhatToChooseFrom+"_Loop.mp3");
			
			gameMusic = new Bgm("/Application/Resources/Audio/Music_Gameplay_LV"+decideWhatToChooseFrom+"_Loop.mp3");
			
			setup = true;
		}
		
		/// <summary>
		/// Toggles paused once per Start press; selectPressedLastFrame stops a held button from
		/// flipping the state every frame.
		/// </summary>
		public void CheckForPaused()
		{
			if((GamePad.GetData(0).Buttons & GamePadButtons.Start) == GamePadButtons.Start)
			{
				if(!selectPressedLastFrame)
				{
					if(paused)
					{
						paused = false;
					}
					else paused = true;
					
					selectPressedLastFrame = true;
				}
			}
			else
			{
				selectPressedLastFrame = false;
			}
		}
		
		/// <summary>
		/// Triangle while paused ends the run through the game-over path. paused is cleared so that
		/// path is not left paused.
		/// </summary>
		public void UserChoseToQuitWhenPaused()
		{
			if((GamePad.GetData(0).Buttons & GamePadButtons.Triangle) == GamePadButtons.Triangle)
			{
				paused = false;
				gameOver = true;
			}
		}
		
		/// <summary>
		/// Checks the player bullet inputs.
		/// </summary>
		public void checkPlayerBulletInputs()
		{	
			if(!player.isUnderground)
			{
				if((GamePad.GetData(0).Buttons & GamePadButtons.Circle) == GamePadButtons.Circle)
				{
					if(timePassSinceLastBullet.Milliseconds() > 300 || !wasPressedLastTime)
					{
						AddChild(new Bullet(new Vector2(10.0f,0.0f),new Vector2(player.Position.X+50,player.Position.Y+25),0.0f,true));
						timePassSinceLastBullet.Reset();
						wasPressedLastTime = true;
						player.direction = Player.Stance.right;
						playShoot();
					}
				}
				else if((GamePad.GetData(0).Buttons & GamePadButtons.Square) == GamePadButtons.Square)
				{
					if(timePassSinceLastBullet.Milliseconds() > 300 || !wasPressedLastTime)
					{
						AddChild(new Bullet(new Vector2(-10.0f,0.0f),new Vector2(player.Position.X,player.Position.Y+25),3.30f,true));
						timePassSinceLastBullet.Reset();
						wasPressedLastTime = true;
						playShoot();
						player.direction = Player.Stance.left;
					}
				}
				else if((GamePad.GetData(0).Buttons & GamePadButtons.Triangle) == GamePadButtons.Triangle)
				{
					if(timePassSinceLastBullet.Milliseconds() > 300 || !wasPressedLastTime)
					{
						AddChild(new Bullet(new Vector2(0.0f,10.0f),new Vector2(player.Position.X+20,player.Position.Y+45),1.50f,true),3);
						timePassSinceLastBullet.Reset();
						wasPressedLastTime = true;
						playShoot();
						player.direction = Player.Stance.up;
					}
				}	
				else
				{
					wasPressedLastTime = false;
				}
			}
		}
		
		/// <summary>
		/// Restores the values for a new run: 5 enemies at most, 3 lives, full health, score 0,
		/// difficulty 3 and bullet speed 1. enemyAdd and numberOfBullets are left as they are.
		/// </summary>
		public void ResetValues()
		{
			
			
			display.amountToMultiplyBy = 1;
			display.playerHealth = display.maxHealth;
			maxEnemies = 5;
			numberOfEnemies = 0;
			display.livesC = 3;
			display.scoreC = 0;
			
			player.Position = new Vector2(400.0f,96.0f);
			
			bossAdded = false;
			fleeing = false;
			difficulty = 3;
			bulletSpeed = 1.0f;
			bossAdd.Reset();
			
		}
		
		/// <summary>
		/// Called every unpaused frame.
		/// </summary>
		public void DecideWhetherToAddEnemy()
		{
			// bossAdd is stopped while it is read and started again below, which also restarts it
			// after a pause.
			bossAdd.Stop();
			
			// From 35 s until the boss appears, the music drops by 0.005 per frame and stops
			// dropping once it is at or below 0.1; from 1.0 this takes about 180 frames.
			if(bossAdd.ElapsedMilliseconds > 35000)
			{
				if(!bossAdded)
				{
					if(bgmPlayer.Volume > 0.1f)bgmPlayer.Volume -= 0.005f;
				}
			}
			
			// At 40 s a boss is added at the current difficulty, the music switches and returns to
			// full volume, and fleeing is set. The next boss is one level harder and enemy bullets
			// are 0.025 faster. For example, the first boss is level 3 and the second is level 4
			// with bulletSpeed 1.025. bossAdd is not reset here; BossDead resets it.
			if(bossAdd.ElapsedMilliseconds > 40000)
			{
				if(!bossAdded)
				{	
					StartBossSong();
					fleeing = true;
					bossAdded = true;
					bgmPlayer.Volume = 1.0f;
					AddChild(new Boss(difficulty), 1);
					difficulty++;
					bulletSpeed += 0.025f;
				}
			}
			
			bossAdd.Start();
			
			// Adds at most one enemy per frame while below the cap. maxEnemies is only ever set to
			// 5 or increased, so the maxEnemies > 4 checks pass for every value this class
			// assigns.
			if(numberOfEnemies < maxEnemies)
			{
				Random decideWhichEnemy = new Random(); //50% chance you get a flying enemy, 50% chance you gets a walking enemy
				
					if(decideWhichEnemy.Next(0,2)==1)
					{
						if(!bossAdded && !fleeing) //if the boss has not been added, just add an enemy
						{
							AddChild(new FlyingEnemy());
							numberOfEnemies++;
						}
						else //if the boss has been added, don't add any more flying enemies or there will be too many on the screen at once.
						{
							if(maxEnemies > 4)
							{
								AddChild(new WalkingEnemy());
								numberOfEnemies++;
							}
						}
					}
					else
					{
						if(maxEnemies > 4)
						{
							AddChild(new WalkingEnemy());
							numberOfEnemies++;
						}
					}
				
			}
			
			enemyAdd.Stop();
			
			// Every 10 s the cap rises by one, up to 23; after that, enemyAdd is no longer reset
			// and keeps running.
			if(enemyAdd.ElapsedMilliseconds > 10000)
			{
				if(maxEnemies < 23)
				{
					maxEnemies ++;
					enemyAdd.Reset();
				}
			}
			
			enemyAdd.Start();
		}
		
		/// <summary>
		/// All three song methods stop and dispose the shared player before creating one from the
		/// chosen track, so only one music player exists at a time.
		/// </summary>
		public void StartGPSong()
		{
			bgmPlayer.Stop();
			bgmPlayer.Dispose();
			bgmPlayer = gameMusic.CreatePlayer();
			bgmPlayer.Play();
			bgmPlayer.Loop = true;
		}
		
		public void StartMSong()
		{
			bgmPlayer.Stop();
			bgmPlayer.Dispose();
			bgmPlayer = bgm.CreatePlayer();
			bgmPlayer.Play();
			bgmPlayer.Loop = true;
		}
		
		public void StartBossSong()
		{
			bgmPlayer.Stop();
			bgmPlayer.Dispose();
			bgmPlayer = bossMusic.CreatePlayer();
			bgmPlayer.Play();
			bgmPlayer.Loop = true;
		}
		
		/// <summary>
		/// Enemy bullets share a cap of 25, and ReduceNumberOfBullets frees a slot. Speed scales
		/// with bulletSpeed: at 1.025 this bullet moves down 6.15 per frame. Each spawns 20 units
		/// right of and 20 up from pos.
		/// </summary>
		public void AddBulletDownEnemy(Vector2 pos)
		{
			if(numberOfBullets < maxNumberOfBullets)
			{
				AddChild(new Bullet(new Vector2(0.0f,-6.0f*bulletSpeed),new Vector2(pos.X+20,pos.Y+20),4.7f,false));
				numberOfBullets++;
			}
		}	
		
		public void AddBulletRightEnemy(Vector2 pos)
		{
			if(numberOfBullets < maxNumberOfBullets)
			{
				AddChild(new Bullet(new Vector2(5.0f*bulletSpeed,0.0f),new Vector2(pos.X+20,pos.Y+20),0.0f,false));
				numberOfBullets++;
			}
		}	
		
		public void AddBulletLeftEnemy(Vector2 pos)
		{
			if(numberOfBullets < maxNumberOfBullets)
			{
				AddChild(new Bullet(new Vector2(-5.0f*bulletSpeed,0.0f),new Vector2(pos.X+20,pos.Y+20),3.4f,false));
				numberOfBullets++;
			}
		}	
		
		public void SetGameOver()
		{
			gameOver = true;
		}
		public void playShot()
		{
		}
		public void playSplat()
		{
		}
		
		/// <summary>
		/// Disposes the previous shared angelPlayer, whether it held this sound or the boom, before
		/// playing again at volume 0.7.
		/// </summary>
		public void playHark()
		{
			if(angelPlayer != null)
			{
				angelPlayer.Dispose();
			}
			angelPlayer = angelSound.CreatePlayer();
			angelPlayer.Volume = 0.7f;
			angelPlayer.Play();
		}
		
		/// <summary>
		/// Plays one of the three chip sounds at random, disposing the last player first.
		/// </summary>
		public void playChip()
		{
			if(chipPlayer != null)chipPlayer.Dispose();
			Random rnd = new Random();
			chipPlayer = chipSound[rnd.Next(0,3)].CreatePlayer();
			chipPlayer.Volume = 0.7f;
			chipPlayer.Play();
		}
		
		/// <summary>
		/// The death player is made once with volume 0.7 and reused for each later death.
		/// </summary>
		public void PlayPlayerDie()
		{
			if(deathPlayer == null) 
			{ 
				deathPlayer = deathSound.CreatePlayer(); 
				deathPlayer.Volume = 0.7f;
			}
			deathPlayer.Play();
		}
		
		public void playEDie()
		{
			if(enemyDeathPlayer != null)enemyDeathPlayer.Dispose();
			Random rnd = new Random();
			enemyDeathPlayer = enemyDie[rnd.Next(0,3)].CreatePlayer();
			enemyDeathPlayer.Volume = 0.7f;
			enemyDeathPlayer.Play();
		}
		
		public void playShoot()
		{
			if(shootPlayer != null)shootPlayer.Dispose();
			Random rnd = new Random();
			shootPlayer = shoot[rnd.Next(0,3)].CreatePlayer();
			shootPlayer.Volume = 0.7f;
			shootPlayer.Play();
		}
		
		public void playNunHurt()
		{
			if(hurtPlayer != null)hurtPlayer.Dispose();
			Random rnd = new Random();
			hurtPlayer = nunHurt[rnd.Next(0,3)].CreatePlayer();
			hurtPlayer.Volume = 0.7f;
			hurtPlayer.Play();
		}
		
		public void PlayCrackSound()
		{
			if(crackPlayer == null)
			{
				crackPlayer = crackSound.CreatePlayer();
			}
			crackPlayer.Volume = 0.7f;
			crackPlayer.Play();
		}
		
		/// <summary>
		/// The player is created once and looped; StopLaserLoop stops it without disposing it, so
		/// it can be started again.
		/// </summary>
		public void StartLaserLoop()
		{
			if(loopPlayer == null)
			{
				loopPlayer = laserLoop.CreatePlayer();
			}
			loopPlayer.Volume = 0.7f;
			loopPlayer.Loop = true;
			loopPlayer.Play();
		}
		
		/// <summary>
		/// loopPlayer is created only in StartLaserLoop, so there is nothing to stop before then.
		/// </summary>
		public void StopLaserLoop()
		{
			if(loopPlayer != null)loopPlayer.Stop();
		}
		
		public void playGameStart()
		{
			if(startPlayer == null)
			{
				startPlayer = gameStart.CreatePlayer();
			}
			startPlayer.Volume = 0.7f;
			startPlayer.Play();
		}
		
		public void PlayBoom()
		{
			// This reuses angelPlayer, so the player held there is disposed first, as playHark does.
			if(angelPlayer != null)angelPlayer.Dispose();
			angelPlayer = boom.CreatePlayer();
			angelPlayer.Volume = 0.7f;
			angelPlayer.Play();
		}
		
		
		/// <summary>
		/// Call once per frame while shaking. On each axis, a centre more than 2 units from the
		/// standard centre moves 4 units back toward it; otherwise it jitters by Next(-2,2), which
		/// is -2 to 1. For example, X at 483 with a standard of 480 moves to 479, and the next call
		/// jitters it.
		/// </summary>
		public void ShakeScreen()
		{
			Vector2 center = camera.Center;
			if(center.X > standardCameraCenter.X+2.0f)
			{
				center.X += -4.0f;
			}
			else if(center.X < standardCameraCenter.X-2.0f)
			{
				center.X += 4.0f;
			}
			else
			{
				Random rnd = new Random();
				center.X += rnd.Next(-2,2);
			}
			if(center.Y > standardCameraCenter.Y+2.0f)
			{
				center.Y += -4.0f;
			}
			else if(center.Y < standardCameraCenter.Y-2.0f)
			{
				center.Y += 4.0f;
			}
			else
			{
				Random rnd = new Random();
				center.Y += rnd.Next(-2,2);
			}
			camera.Center = center;
		}
		
		/// <summary>
		/// Snaps the camera straight back to the centre stored by SetUpCamera.
		/// </summary>
		public void SetScreenBackToDefault()
		{
			camera.Center = standardCameraCenter;
		}
		
		/// <summary>
		/// Clearing fleeing lets flying enemies spawn again, and resetting bossAdd means the next
		/// boss comes after another 40 s of unpaused play.
		/// </summary>
		public void BossDead()
		{
			bossAdded = false;
			fleeing = false;
			bossAdd.Reset();
		}
		
		/// <summary>
		/// True while a boss is up, from when it is added until BossDead clears the flag.
		/// </summary>
		public bool GetBossIsAdded()
		{
			return bossAdded;
		}
		
		/// <summary>
		/// Frees one slot under maxNumberOfBullets for the AddBullet*Enemy methods; there is no
		/// lower bound here.
		/// </summary>
		public void ReduceNumberOfBullets()
		{
			numberOfBullets--;
		}
	}
}
