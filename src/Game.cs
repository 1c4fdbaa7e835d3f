/*
 * Holds the game's shared objects: the scene, the game state added to it, the collider and the
 * sprite textures. FrameUpdate is called once per frame from the main loop. While the game state
 * reports that it is not initialised, FrameUpdate counts frames and, past a threshold, runs the
 * state's Init and loads every texture and the collider. Once the state reports init, each frame
 * runs the collision check instead. The remaining methods forward enemy bullets, enemy removal,
 * health, score and game-over handling to the game state and its display.
 */
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PSMGameJam2012Advent {
    public class Game {

        /// <summary>
        /// Assigned once in Main, which keeps a reference and calls FrameUpdate on it every frame.
        /// </summary>
        public static Game Instance;

        private Scene scene;

        public Scene Scene {
            get { return scene; }
            set { scene = value; }
        }

        private GameState state;
        public GameState gameState
        {
            get { return state; }
            set { state = value; }
        }

        public Collider collider;

        public bool isRunning;

        public TextureInfo bulletTexture;
        public TextureInfo eBulletTexture;
        public TextureInfo[] angelTexture;
        /// <summary>
        /// Four animation slots filled from three images, with the last slot reusing the second.
        /// </summary>
        public TextureInfo[] walkingEnemyTexture;
        public TextureInfo[] walkingEnemyTexture2;
        public TextureInfo bossTexture;
        public TextureInfo laserTexture;
        public TextureInfo bossCircleTexture;
        public TextureInfo bossCircleTextureOff;

		
        public float groundLevel = 50;
		/// <summary>
		/// Counts frames spent waiting before the deferred loading runs.
		/// </summary>
		private int initC = 0;
		
        public Game() {
						
			Scene = new Scene();
            gameState = new GameState();
            // Adding the game state as a child of the scene ties it to the scene that the director
            // runs.
            Scene.AddChild(gameState);
			
			
            isRunning = false;
        }

        public void FrameUpdate() {
            if(!gameState.init)
            {
				// With initC starting at 0, calls one through six only increment it. On the
				// seventh call initC is 6, so loading runs.
				if(initC > 5)
					{
                        gameState.Init();
                        bulletTexture = new TextureInfo(new Texture2D("/Application/Resources/Bullet.png", false));
                        eBulletTexture = new TextureInfo(new Texture2D("/Application/Resources/enemyBullet.png", false));
                        bossCircleTexture = new TextureInfo(new Texture2D("/Application/Resources/Boss/BossMainCircle.png", false));
                        bossCircleTextureOff = new TextureInfo(new Texture2D("/Application/Resources/Boss/BossMainCircleOff.png", false));
                        angelTexture = new TextureInfo[2];
                        angelTexture[0] = new TextureInfo(new Texture2D("/Application/Resources/FlyingNerd/1.png", false));
                        angelTexture[1] = new TextureInfo(new Texture2D("/Application/Resources/FlyingNerd/2.png", false));
                        walkingEnemyTexture = new TextureInfo[4];
                        // Loads images 0.png, 1.png and 2.png into slots 0 to 2.
                        for(int i = 0; i < 3; i++)
                        {
                            walkingEnemyTexture[i] = new TextureInfo(new Texture2D("/Application/Resources/WalkingNerd/"+i+".png", false));
                        }
                        // Slot 3 points to the same texture as slot 1, so the array reads frames
                        // 0, 1, 2, 1 with no extra load.
                        walkingEnemyTexture[3] = walkingEnemyTexture[1];
                        walkingEnemyTexture2 = new TextureInfo[4];
                        for(int i = 0; i < 3; i++)
                        {
                            walkingEnemyTexture2[i] = new TextureInfo(new Texture2D("/Application/Resources/WalkingNerd2/"+i+".png", false));
                        }
                        walkingEnemyTexture2[3] = walkingEnemyTexture2[1];
                        bossTexture = new TextureInfo(new Texture2D("/Application/Resources/Boss/BossMain.png", false));
                        laserTexture = new TextureInfo(new Texture2D("/Application/Resources/Boss/redPX.png", false));
                        // Created after the textures. Collision checks in the else branch rely on
                        // this field being set.
                        collider = new Collider();
					}
				initC = initC + 1;
            }
            else
            {
                // Once initialised, every frame runs the collider's collision pass.
                collider.checkForCollisions();
            }
        }

        public void AddEnemyBullet(Vector2 pos)
        {
            gameState.AddBulletDownEnemy(pos);
        }

        public void AddEnemyBulletLeft(Vector2 pos)
        {
            gameState.AddBulletLeftEnemy(pos);
        }

        public void AddEnemyBulletRight(Vector2 pos)
        {
            gameState.AddBulletRightEnemy(pos);
        }

        /// <summary>
        /// Plays the splat sound and lowers the game state's live-enemy count by one.
        /// </summary>
        public void EnemyRemoved()
        {
            gameState.playSplat();
            gameState.numberOfEnemies--;
        }

        public void lowerHealth()
        {
            gameState.display.removeHealth();
        }

        public void AddScore(int s)
        {
            gameState.display.AddScore(s);
        }

        public void setGameOver()
        {
            gameState.SetGameOver();
        }

        public bool isGameOver()
        {
            return gameState.gameOver;
        }
    }
}
