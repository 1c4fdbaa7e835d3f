/*
 * Shows a sprite button whose frames are loaded from numbered PNGs in a folder named after the
 * button, and plays them back and forth once animated. The constructor loads the textures before
 * setting TextureInfo and Scale, because Scale is taken from the current frame's size.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

namespace PSMGameJam2012Advent
{
	public class Button : SpriteUV
	{
		private string buttonName = "Cross";
		private int animationPos;
		private int frameCount;
		private bool animated;
		private string originalFilePath;
		private bool goingForward;
		
		/// <summary>
		/// The array has six slots, but LoadTextures fills only 0 to 4, the range animationPos
		/// stays in.
		/// </summary>
		private TextureInfo[] buttonArray;
		
		public Button (string name)
		{
			buttonName = name;
			
			animationPos = 0;
			frameCount = 0;
			originalFilePath = "/Application/Resources/Buttons/";
			buttonArray = new TextureInfo [6];
			LoadTextures();
			SetTextureInfoRelativeToAnimationPosition();
			Scale = TextureInfo.TextureSizef;
			
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
			
			goingForward = true;
		}
		
		public void SetAnimated (bool a)
		{
			animated = a;
		}
		
		public override void Update (float dt)
		{
			
			if (animated) HandleFrames();
		}
		
		private void HandleFrames ()
		{
			// frameCount runs from 0 to 5, so the frame moves every sixth update.
			if (frameCount > 4) {
				frameCount = 0;
				// At frame 4 or frame 0, a step only flips the direction, so end frames show for
				// two steps: 0,1,2,3,4,4,3,2,1,0,0,1 and on.
				if (goingForward) {
					if (animationPos < 4) {
						animationPos++;
					} else {
						goingForward = false;
					}
				} else {
					if (animationPos > 0) {
						animationPos--;
					} else {
						goingForward = true;
					}
				}
				SetTextureInfoRelativeToAnimationPosition();
			} else {
				frameCount++;
			}
		}
		
		public void SetTextureInfoRelativeToAnimationPosition ()
		{
			TextureInfo = buttonArray[animationPos];
		}
		
		private void LoadTextures ()
		{
			for (int i = 0; i < 5; i++) {
				// For example, the name Cross gives /Application/Resources/Buttons/Cross/0.png.
				buttonArray[i] = new TextureInfo(new Texture2D(originalFilePath + buttonName + "/" + i + ".png", false));
			}
		}
	}
}
