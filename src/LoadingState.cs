/*
 * Shows one heart sprite at the origin on a scene whose camera is set to a 544-high view centred
 * on (480, 272). The constructor adds the sprite, schedules Update and sets the camera. Update
 * only counts up to 300 and then holds.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PSMGameJam2012Advent
{
	public class LoadingState : Scene
	{
		SpriteUV loadingHeart;
		public Vector2 bestCamera;
		
		Camera2D camera;
		
		int updateCount = 0;
		
		public LoadingState (Vector2 bc)
		{
			bestCamera = bc;
			loadingHeart = new SpriteUV();
            // Each LoadingState loads its own heart texture from file.
            loadingHeart.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/heart.png", false));
			loadingHeart.Scale = loadingHeart.TextureInfo.TextureSizef;
			loadingHeart.CenterSprite();
			loadingHeart.Position = new Vector2(0,0);
			AddChild(loadingHeart);
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
			SetUpCamera();
		}
		
		public void SetUpCamera ()
		{
			Camera.SetViewFromViewport ();
			// The as cast gives null if Camera is not a Camera2D, and the next call would then
			// fail.
			camera = Camera as Camera2D;
			
			Vector2 baseSize = new Vector2 (960.0f, 544.0f);
            camera.SetViewFromHeightAndCenter(baseSize.Y, baseSize / 2);
		}
		
		public override void Update (float dt)
		{
			if (updateCount == 300) {
			} else {
				updateCount++;
			}
		}
	}
}
