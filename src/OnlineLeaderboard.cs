/*
 * Declares a leaderboard node. It holds labels for names, scores, a title, a no-connection notice
 * and a switch prompt, plus a circle Button and cached network responses. Its methods take a score
 * string, a name with a current-user flag, or IAsyncResult callbacks.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.JsonHelper;

namespace PSMGameJam2012Advent
{
	public class OnlineLeaderboard : Node
	{
		public List<Label> nameList;
		/// <summary>
		/// These are static, so the cached responses and the token are shared by every instance.
		/// </summary>
		static NetworkResponseData scoreboardData = null;
		static NetworkResponseData friendScoreboardData = null;
		static string scoreboardToken = "YOUR_SCOREBOARD_TOKEN";
		public Label highScoreTitle;
		private Label[] scoreArray;
		public Label noConnectionLabel;
		/// <summary>
		/// A Button loads its frame textures when it is built.
		/// </summary>
		public Button circle;
		public Label switchLabel;
		
		private bool isAlreadyFetchingLeaderboard;
		public bool hasDisplayedHS = false;
		
		private int validLabels = 0;
		
		public OnlineLeaderboard ()
		{
			
		}
		
		public void AddNewLabelWithText (string text, bool isCurrentUser)
		{
			
		}
		
		public void UpdateLabelsAndRemoveVanished ()
		{
			
		}
		
		public void GetScoreboard ()
		{
			
		}
		
		public void PopulateLeaderboardAroundPosition ()
		{
			
		}
				
		/// <summary>
		/// An IAsyncResult parameter and a void return fit the AsyncCallback delegate, so this
		/// method and OnSetScore can be passed as completion callbacks.
		/// </summary>
		public void OnGetScoreboard (IAsyncResult rs)
		{
		}
		
		private void UpdateList ()
		{
			
		}
		
		private void EmptyList ()
		{
			
		}
		
		public void SetScore (string score)
		{
			
		}
		
		public void OnSetScore (IAsyncResult rs)
		{
			
		}
		
		public void HideAllLabels ()
		{
			
		}
		
		public void ShowAllValidLabels ()
		{
			
		}
	}
}
