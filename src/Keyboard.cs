/*
 * On-screen letter grid for entering a three-character name with the gamepad. The constructor
 * builds 27 labels (A to Z and '.') in three rows of nine through SetupKeys and AddKeys, plus the
 * selector sprite and button hints. Each frame, Update reads the pad, moves the selector index,
 * writes or erases characters in nameArray and rebuilds the name label from it. previouslyPressed
 * makes each action fire once per press rather than on every frame the button is held.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using Sce.PlayStation.Core.Imaging;
namespace PSMGameJam2012Advent
{
	public class Keyboard : Node
	{
		private Label[] keys;
		private int amountOfKeys;

		private SpriteUV selector;

		private int amountOfKeysPlaced;

		private int rows;
		private int amountOnCurrentRow;
		/// <summary>
		/// Index into keys of the highlighted key, 0 to 26; its row is index / 9 and its column
		/// index % 9.
		/// </summary>
		private int selectorPositionX;
		/// <summary>
		/// Held state from the previous Update for Right, Down, Up, Left, Cross and Square, in
		/// slots 0 to 5.
		/// </summary>
		public bool[] previouslyPressed;

		public Label name;
		public string[] nameArray;
		/// <summary>
		/// Next nameArray slot to fill, 0 to 3; 3 means all three characters are set.
		/// </summary>
		private int keyPos;
		
		private Button start;
		private Label returnLabel;
		private Button cross;
		private Button square;
		private Label deleteLabel;
		private Label addLabel;
		
		public class Key: Node
		{
			public Label symbol;
		}
		
		/// <summary>
		/// Hides every key label and the name label by zeroing alpha; the selector and button hints
		/// keep their color.
		/// </summary>
		public void Reset()
		{
			for(int i = 0; i < amountOfKeys; i++)
				keys[i].Color.A = 0;
			
			name.Color.A = 0;
		}
		
		public Keyboard ()
		{
			nameArray = new string[3];
			for(int i = 0; i < 3; i++)
				nameArray[i] = "_";
			amountOfKeysPlaced = 0;
			
			amountOfKeys = 27;
			
			rows = 0;
			amountOnCurrentRow = 0;
			
			keys = new Label[amountOfKeys];
			
			selector = new SpriteUV();
			selector.TextureInfo = new TextureInfo(new Texture2D("/Application/Resources/selector.png", false));
			selector.Scale = selector.TextureInfo.TextureSizef;
			selector.Scale = new Vector2(selector.Scale.X * 0.9f, selector.Scale.Y);
			selector.Position = new Vector2(0, 90);
			
			AddChild(selector);
		
			SetupKeys();
			
			// SetupKeys must have run because keys[0] is read here; the 13-unit X offset matches
			// the one Update applies each frame.
			selector.Position = keys[0].Position;
			selector.Position = new Vector2(selector.Position.X + 13, selector.Position.Y);
			
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
			
			previouslyPressed = new bool[6];
			
			name = new Label("___");
			name.Scale *= 12;
			name.Position = new Vector2(340, 400);
			AddChild(name);
			
			returnLabel = new Label("- Submit");
			returnLabel.Scale *= 2;
			returnLabel.Position = new Vector2(440, 15);
			AddChild(returnLabel);
			
			start = new Button("Start");
			AddChild(start);
			start.Position = new Vector2(370, 10);
			start.SetAnimated(true);
			
			square = new Button("Square");
			AddChild(square);
			square.Position = new Vector2(95, 10);
			square.SetAnimated(true);
			
			deleteLabel = new Label("- Delete");
			deleteLabel.Scale *= 2;
			deleteLabel.Position = new Vector2(145, 25);
			AddChild(deleteLabel);
			
			cross = new Button("Cross");
			AddChild(cross);
			cross.Position = new Vector2(730, 10);
			cross.SetAnimated(true);
			
			addLabel = new Label("- Add");
			addLabel.Scale *= 2;
			addLabel.Position = new Vector2(785, 25);
			AddChild(addLabel);
		}
		
		public override void Update (float dt)
		{
			// Right moves one key and stops at 26, so from the end of a row it continues at the
			// start of the next row.
			if((GamePad.GetData(0).Buttons & GamePadButtons.Right) == GamePadButtons.Right)
			{
				if(previouslyPressed[0] == false)
				{
					previouslyPressed[0] = true;
					if(selectorPositionX < amountOfKeys - 1) selectorPositionX++;
				}
			}
			else
			{
				previouslyPressed[0] = false;
			}
			
			if((GamePad.GetData(0).Buttons & GamePadButtons.Down) == GamePadButtons.Down)
			{
				if(previouslyPressed[1] == false)
				{
					previouslyPressed[1] = true;
					// Down adds a row of 9 only below index 18, that is, not from the last row; Up
					// below subtracts 9 only from index 9 or higher.
					if(selectorPositionX < amountOfKeys - 9) selectorPositionX += 9;
				}
			}
			else
			{
				previouslyPressed[1] = false;
			}
			
			if((GamePad.GetData(0).Buttons & GamePadButtons.Up) == GamePadButtons.Up)
			{
				if(previouslyPressed[2] == false)
				{
					previouslyPressed[2] = true;
					if(selectorPositionX > 8) selectorPositionX -= 9;
				}
			}
			else
			{
				previouslyPressed[2] = false;
			}
			
			if((GamePad.GetData(0).Buttons & GamePadButtons.Left) == GamePadButtons.Left)
			{
				if(previouslyPressed[3] == false)
				{
					previouslyPressed[3] = true;
					if(selectorPositionX > 0) selectorPositionX--;
				}
			}
			else
			{
				previouslyPressed[3] = false;
			}
			
			if((GamePad.GetData(0).Buttons & GamePadButtons.Cross) == GamePadButtons.Cross)
			{
				if(previouslyPressed[4] == false)
				{
					previouslyPressed[4] = true;
					// Cross copies the selected letter into the current slot and advances; once
					// all three slots are filled, further presses do nothing.
					if(keyPos < 3) 
					{
						nameArray[keyPos] = keys[selectorPositionX].Text;
						if(keyPos < 3)keyPos++;
					}
				}
			}
			else
			{
				previouslyPressed[4] = false;
			}
			
			if((GamePad.GetData(0).Buttons & GamePadButtons.Square) == GamePadButtons.Square)
			{
				if(previouslyPressed[5] == false)
				{
					previouslyPressed[5] = true;
					// Square steps back one slot and resets it to '_'; at slot 0 it does nothing.
					if(keyPos > 0)
					{
						keyPos--;
						nameArray[keyPos] = "_";
					}
				}
			}
			else
			{
				previouslyPressed[5] = false;
			}
			
			name.Text = nameArray[0] + nameArray[1] + nameArray[2];
			
			selector.Position = new Vector2(keys[selectorPositionX].Position.X + 13, keys[selectorPositionX].Position.Y);
		}
		
		private void SetupKeys()
		{
			AddKeys("A", 0);
			AddKeys("B", 1);
			AddKeys("C", 2);
	
			AddKeys("D", 3);
			AddKeys("E", 4);
			AddKeys("F", 5);
	
			AddKeys("G", 6);
			AddKeys("H", 7);
			AddKeys("I", 8);
	
			AddKeys("J", 9);
			AddKeys("K", 10);
			AddKeys("L", 11);
			
			AddKeys("M", 12);
			AddKeys("N", 13);
			AddKeys("O", 14);
			
			AddKeys("P", 15);
			AddKeys("Q", 16);
			AddKeys("R", 17);
			
			AddKeys("S", 18);
			AddKeys("T", 19);
			AddKeys("U", 20);
			
			AddKeys("V", 21);
			AddKeys("W", 22);
			AddKeys("X", 23);
			
			AddKeys("Y", 24);
			AddKeys("Z", 25);
			AddKeys(".", 26);
		}	
		
		/// <summary>
		/// Places the label at column amountOnCurrentRow and row rows, 100 units apart, with rows
		/// going down from Y 300; every ninth key starts a new row. Example: K is index 10, second
		/// in row 1, at (125, 200).
		/// </summary>
		private void AddKeys(string keyVal, int key)
		{
			keys[key] = new Label(keyVal);
			keys[key].Position = new Vector2(25 + (amountOnCurrentRow * 100), 300 - (rows * 100));
			keys[key].Scale *= 8;
			
			AddChild(keys[key]);
			
			amountOfKeysPlaced++;
			amountOnCurrentRow++;
			if(amountOnCurrentRow == 9)
			{
				amountOnCurrentRow = 0;
				rows++;
			}
		}
	}
}
