/*
 * A GameEngine2D node that shows an eight-row local high-score table, stores its names and scores
 * in two binary files under /Documents, and fades in and out through the shared highScoreA alpha.
 * The constructor creates default files if the names file is missing and then calls load(), which
 * reads both files and creates the score labels. UpdateAlpha and setAllValuesToWhite rely on those
 * score labels, so they only work once load() has run. CheckIfReachesScoreBoard also passes the
 * score to the online leaderboard child and compares it with the eighth entry. SaveHighScore then
 * inserts the score, shifts the lower entries down and rewrites both files.
 */
using System;
using System.IO;
using System.Text;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PSMGameJam2012Advent
{
	public class HighScoreBoard : Node
	{
		private const string SAVE_FILE = "/Documents/names.dat";
		
		private Label highScoreTitle;
		
		private Label[] titleLabels;
		private Label[] scoreLabels;
		
		private static byte[] inputData;
		static bool isFileExist = false;
		private int inputDataSize;
		
		string[] names = new string[10];
		int[] scores = new int[10];
		
		public Vector2 hiddenPos;
		public Vector2 showPos;
		
		/// <summary>
		/// Alpha shared by every faded child, kept between 0 and roughly 1 by SetVisible and
		/// SetHidden.
		/// </summary>
		public float highScoreA;
		
		Label yourScore;
		Label returnLabel;
		Button start;
		
		OnlineLeaderboard onlineBoard;
		bool showingOnline;
		
		int amountAddedToSelfY;
		
		public HighScoreBoard()
		{
			highScoreA = 0;
			
			returnLabel = new Label("- Return to menu");
			returnLabel.Scale *= 2;
			returnLabel.Position = new Vector2(240,15);
			AddChild(returnLabel);
			
			names = new string[10];
			scores = new int[10];
			
			highScoreTitle = new Label("HIGH-SCORES");
			highScoreTitle.Scale *= 4;
			highScoreTitle.Position = new Vector2(330,500);
			AddChild(highScoreTitle);
			
			titleLabels = new Label[10];
			scoreLabels = new Label[10];
			
			// Only the names file is checked, so an existing names file with a missing number.dat
			// makes load() throw.
			isFileExist = File.Exists(SAVE_FILE);
			if (!isFileExist)
			{
				ResetHighScoresToDefault();
			}
			
			for(int i = 0 ; i < 8 ; i++){
				titleLabels[i] = new Label((i+1) + ".NAME");
				titleLabels[i].Scale *= 4;
				titleLabels[i].Position = new Vector2(300,450-(i*50));
				AddChild(titleLabels[i]);
			}
			
			yourScore = new Label("You Scored:");
			yourScore.Scale *= 3;
			yourScore.Position = new Vector2(300,50);
			AddChild(yourScore);
			
			// Must follow the title labels, because load() writes into them and creates
			// scoreLabels.
			load();
			
			start = new Button("Start");
			AddChild(start);
			start.Position = new Vector2(170, 10);
			start.SetAnimated(true);
			
			onlineBoard = new OnlineLeaderboard();
			this.AddChild(onlineBoard);
		}
		
		public override void Update(float dt){	
			
			// The button is only watched while the board is at least partly visible;
			// circleWasPressed makes the message fire once per press, not every frame.
			if (highScoreA > 0)
			{
				if ((GamePad.GetData(0).Buttons & GamePadButtons.Circle) == GamePadButtons.Circle)
				{
					if (!circleWasPressed)
					{
						circleWasPressed = true;
					
						Console.WriteLine("CIRCLE");
					}
				}
				else
				{
					circleWasPressed = false;
				}
			}
			else 
			{
				circleWasPressed = false;
			}
			
		}
		
		bool circleWasPressed;
		
		public void load(){
			// Reads eight of the ten names a first run writes; BinaryReader strings carry a length
			// prefix, matching BinaryWriter.Write(string).
			using(BinaryReader binReader = new BinaryReader(File.Open(SAVE_FILE,FileMode.Open))){
				for(int i = 0 ; i< 8 ; i++){
					names[i] = binReader.ReadString();
					titleLabels[i].Text = names[i];
				}
			}	
			
			using(BinaryReader binReader = new BinaryReader(File.Open("/Documents/number.dat",FileMode.Open))){
				for(int i = 0 ; i< 8 ; i++){
					scores[i] = binReader.ReadInt32();
					scoreLabels[i] = new Label();
					scoreLabels[i].Text = "" + (scores[i]);
					scoreLabels[i].Scale *= 4; 
					scoreLabels[i].Position = new Vector2(535,450-(i*50));
					AddChild(scoreLabels[i]);
				}
			}
		}
		
		bool isScheduled;
		
		/// <summary>
		/// Called repeatedly; each call lowers alpha by 0.05, so fading out from 1 takes about
		/// twenty calls.
		/// </summary>
		public void SetHidden()
		{
			isScheduled = false;
			if (highScoreA > 0)
			{
				highScoreA -= 0.05f;
			}
			UpdateAlpha();
		}
		
		public void SetVisible()
		{
			if(!isScheduled)
			{
				// isScheduled keeps Update from being registered with the scheduler more than
				// once.
				Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
				isScheduled = true;
			}
			if (highScoreA < 1)
			{
				highScoreA += 0.05f;
			}
			UpdateAlpha();
		}
		
		void UpdateAlpha()
		{
			start.Color.A = highScoreA;
			returnLabel.Color.A = highScoreA;
			
			// While the online board is showing, the local table stays fully transparent but the
			// button and return label still fade.
			if (!showingOnline)
			{
				for(int i = 0 ; i < 8 ; i++){
					titleLabels[i].Color.A = highScoreA;
					scoreLabels[i].Color.A = highScoreA;
				}
				highScoreTitle.Color.A = highScoreA;
			}
			
			else
			{
				for (int i = 0 ; i < 8 ; i++)
				{
					scoreLabels[i].Color.A = 0;
					titleLabels[i].Color.A = 0;
				}
				
				highScoreTitle.Color.A = 0;
			}
		}
		
		/// <summary>
		/// Clears the green highlight that rearrangeHighScores puts on the last inserted row.
		/// </summary>
		void setAllValuesToWhite(){
			for(int i = 0 ; i < 8 ; i++){
				titleLabels[i].Color = new Vector4(225,225,225,1);
				scoreLabels[i].Color = new Vector4(225,225,225,1);
			}
		}
		
		public bool CheckIfReachesScoreBoard(int score){
			
			onlineBoard.GetScoreboard();
			onlineBoard.SetScore(score.ToString());
			
			yourScore.Text = "You scored: " + score;
			setAllValuesToWhite();
			// A score equal to the eighth entry does not qualify; it must be strictly greater.
			if(score > scores[7]){
				showingOnline = false;
				
				return true;
			}
			return false;
		}
		
		public void SaveHighScore(int score,string name){
			int index = 0;
			bool scoreRegistered = false;
			// index ends at the first row whose score is beaten. With the default scores 40000,
			// 36000, 32000, 28000, 24000, a score of 25000 stops at index 4.
			for(int i = 0 ; i < 8 ; i++){
				if(!scoreRegistered){
					if(score > scores[index]){
						scoreRegistered = true;
						index = i;
					}
				}
				if(!scoreRegistered)
					index++;
			}
			if(scoreRegistered){
				rearrangeHighScores(index,score,name);
			}
			else{ 
				//This should never happen due to the CheckIfReachesScoreBoard function 
				//should have been queried before this method.
			}
		}
		
		private void rearrangeHighScores(int pos,int score,string name){
			int[] oldScores = new int[10];
			for(int i = 0 ; i < 8 ; i++){
				oldScores[i] = scores[i];
			}
			// Walks down from pos so each row takes the entry above it, and the old eighth entry
			// drops off. Names come from the labels, which still hold the old order at this point.
			for(int i = pos ; i < 8 ; i++){
				if(i > 0){
					names[i] = titleLabels[i-1].Text;
					scores[i] = oldScores[i-1];
				}
			}
			scores[pos] = score;
			// The row that gets the new score is marked green until setAllValuesToWhite runs on
			// the next check.
			scoreLabels[pos].Text = "" + score;
			scoreLabels[pos].Color = new Vector4(0,225,0,1);
			titleLabels[pos].Color = new Vector4(0,225,0,1);
			names[pos] = name;
			titleLabels[pos].Text = name;
			
			for(int i = 0 ; i < 8 ; i++){
				titleLabels[i].Text = names[i];
				scoreLabels[i].Text = "" + scores[i];
			}
			
			//Save the names array.
			SaveCurrentData();
		}
		
		/// <summary>
		/// File.OpenWrite writes from the start without truncating, so bytes after the eight
		/// entries, such as the ninth and tenth defaults, stay in the file; load() never reads
		/// them.
		/// </summary>
		private void SaveCurrentData(){
			FileStream file = File.OpenWrite(SAVE_FILE);
			BinaryWriter writer = new BinaryWriter(file);
			for(int i = 0 ; i< 8 ; i++){
				writer.Write(names[i]);
			}
			writer.Close();
			file.Close();
			
			//Save the numbers array
			FileStream file2 = File.OpenWrite("/Documents/number.dat");
			BinaryWriter writer2 = new BinaryWriter(file2);
			for(int i = 0 ; i< 8 ; i++){
				writer2.Write(scores[i]);
			}
			writer2.Close();
			file2.Close();
		}
		
		private void ResetHighScoresToDefault(){
			names[0] = "FED";
			names[1] = "C.J";
			names[2] = "GDD";
			names[3] = "G.S";
			names[4] = "TIM";
			names[5] = "SAF";
			names[6] = "KAT";
			names[7] = "MOO";
			names[8] = "NUN";
			names[9] = "DAN";
			
			FileStream file = File.Create(SAVE_FILE);
			BinaryWriter writer = new BinaryWriter(file);
			// Ten names are written, while load() reads only the first eight.
			for(int i = 0 ; i< 10 ; i ++){
				writer.Write(names[i]);
			}
			writer.Close();
			file.Close();
			
			FileStream file2 = File.Create("/Documents/number.dat");
			BinaryWriter writer2 = new BinaryWriter(file2);
			// Writes descending scores 40000, 36000 down to 4000, so the table starts sorted
			// highest first.
			for(int i = 10 ; i > 0 ; i--){
				writer2.Write(i*4000);
			}
			writer2.Close();
			file2.Close();
			
			// Creates a marker file holding a single string.
			FileStream file3 = File.Create("/Documents/booted.dat");
			BinaryWriter writer3 = new BinaryWriter(file3);
			writer3.Write("booted");
			writer3.Close();
			file3.Close();
		}
		
		private void SaveName()
		{
	    	// Writes only the first name as raw UTF-16 bytes with no length prefix; SetLength
	    	// trims the file to exactly those bytes.
	    	byte[] saveBytes = Encoding.Unicode.GetBytes(names[0]);
       		inputData    = new byte[saveBytes.Length];
			
			for(int i = 0; i < saveBytes.Length; i ++)
			{
				inputData[i] = saveBytes[i];
			}
       
        	inputDataSize = saveBytes.Length;
			
        	using( FileStream file = File.Open( SAVE_FILE, FileMode.Create ) )
	     	{

            	file.SetLength( inputDataSize );

            	file.Write( inputData, 0, inputDataSize );
			   
            	file.Close();

	        	isFileExist = true;
	     	}		
		}
	}
}
