/*
 * Sets up the GameEngine2D director and the UI system on one graphics context, then creates the
 * Game singleton with a camera sized to the screen. It then drives every frame by hand in an
 * endless loop: poll system events, update and render the director, run the game's per-frame
 * logic, swap buffers, and time the frame.
 */
using System.Diagnostics;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.JsonHelper;
using Sce.PlayStation.HighLevel.UI;

namespace PSMGameJam2012Advent {
        public class AppMain {
        /// <summary>
        /// The last frame's duration in units of 17 ms, roughly one 60 Hz frame. A 17 ms frame
        /// gives 1, and a 34 ms frame gives 2.
        /// </summary>
        public static float deltaTime;

        public static void Main(string[] args){
            GraphicsContext graphics = new GraphicsContext();
                        Director.Initialize(2880, 0, graphics);
						
						UISystem.Initialize(graphics);
						
						Game.Instance = new Game();
                        // Stores the screen size in pixels on the game state before SetUpCamera is
                        // called on it.
                        Game.Instance.gameState.bestCamera = new Vector2(graphics.Screen.Width, graphics.Screen.Height);
                        Game.Instance.gameState.SetUpCamera();
		
                        Director.Instance.Render();

                        Game g = Game.Instance;
                        // Passing true puts the director in manual-loop mode, which is why the
                        // loop below calls Update, Render, SwapBuffers and PostSwap itself.
                        Director.Instance.RunWithScene(Game.Instance.Scene, true);
                        Director.Instance.GL.SetBlendMode(BlendMode.None);

            float previous;

            Stopwatch sw = new Stopwatch();

            sw.Start();

            while ( true )
            {

                previous = sw.ElapsedMilliseconds;

                SystemEvents.CheckEvents();

                Director.Instance.Update();

                Director.Instance.Render();

                // Game logic runs after the scene is rendered and before the buffer swap.
                g.FrameUpdate();

                Director.Instance.GL.Context.SwapBuffers();

                Director.Instance.PostSwap();

                // Measures the milliseconds spent since the stopwatch was restarted. The stopwatch
                // is then reset and restarted so the next frame is timed from zero.
                deltaTime = ( sw.ElapsedMilliseconds - previous ) / 17f;
                sw.Reset();

                sw.Start();

            }

        }
    }
}
