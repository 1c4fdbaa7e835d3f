/*
 * Keeps colliders in one list per entity type and tests pairs of those lists for overlap. On each
 * hit, both owners get CollisionRecieved with the other side's type. Callers register entries
 * through Add. checkForCollisions then prunes entries whose owner has stopped running and tests
 * player bullets against air and ground enemies on every call. Player-related pairs are tested
 * only on some calls. Player and pickup lists are emptied at the end of every checkForCollisions,
 * so those entries must be added again before each call; the other lists persist until their owner
 * stops running.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;

using Sce.PlayStation.Core.Input;
namespace PSMGameJam2012Advent
{
	public class Collider
    {
		/// <summary>
		/// Call counter that gates the player checks in checkForCollisions; reset to 0 there and
		/// incremented after every call.
		/// </summary>
		int checker;
		List<CollisionEntry> bullet_entities;
		List<CollisionEntry> enemy_entities;
		List<CollisionEntry> ground_enemies;
		List<CollisionEntry> enemy_bullet_entries;
		List<CollisionEntry> player_entries;
		List<CollisionEntry> pickup_entries;
		List<CollisionEntry> laser_entries;

		public enum CollisionEntityType
		{
			Player,
			Enemy,
			GroundEnemy,
			Bullet,
			Pickup,
			EnemyBullet,
			Laser
		}

		public delegate Vector2 GetCenterDelegate();
		public delegate float GetRadiusDelegate();


		/// <summary>
		/// Circle collider whose center and radius are read through the delegates at check time, so
		/// the owner's current position is used rather than one captured at Add.
		/// </summary>
		public struct CollisionEntry
		{
			public CollisionEntityType type;
			public GameObject owner;
			public Node collider;
		
			public GetCenterDelegate center;
			public GetRadiusDelegate radius;
		}

		public struct RectCollisionEntry
		{
			public CollisionEntityType type;
			public GameObject owner;
			public Rectangle rect;
		}
		
		public Collider ()
		{
			bullet_entities = new List<CollisionEntry>();
			enemy_entities = new List<CollisionEntry>();
			ground_enemies = new List<CollisionEntry>();
			enemy_bullet_entries = new List<CollisionEntry>();
			player_entries = new List<CollisionEntry>();
			pickup_entries = new List<CollisionEntry>();
			laser_entries = new List<CollisionEntry>();
		}

		/// <summary>
		/// Sorts the entry into the list matching its type; each CollisionEntityType value has its
		/// own list, and adding the same entry twice keeps two copies.
		/// </summary>
		public void Add(CollisionEntry entry)
		{
			switch(entry.type)
			{
				case(CollisionEntityType.GroundEnemy):
					ground_enemies.Add(entry);
					break;
	
				case(CollisionEntityType.Enemy):
					enemy_entities.Add(entry);
					break;
					
				case(CollisionEntityType.Bullet):
					bullet_entities.Add(entry);
					break;
					
				case(CollisionEntityType.EnemyBullet):
					enemy_bullet_entries.Add(entry);
					break;
					
				case(CollisionEntityType.Player):
					player_entries.Add(entry);
					break;
					
				case(CollisionEntityType.Pickup):
					pickup_entries.Add(entry);
					break;
					
				case(CollisionEntityType.Laser):
					laser_entries.Add(entry);
					break;
					
			}
		}
		
		/// <summary>
		/// Loops over a ToArray snapshot of each list so List.Remove can run without disturbing the
		/// iteration. Remove compares the struct by value and drops the first equal entry. Player
		/// and pickup lists are not pruned here because Clear empties them on every call.
		/// </summary>
		public void RemoveUnusedObjects()
		{
			CollisionEntry entry;
			
			CollisionEntry[] tempLaserList = laser_entries.ToArray();
			for(int i = 0; i < tempLaserList.Length; i++)
			{
				entry = tempLaserList[i];
				if(entry.owner.IsRunning == false)
				{
					laser_entries.Remove(entry);
				}
			}
			
			CollisionEntry[] tempBulletList = bullet_entities.ToArray();
			for(int i = 0; i < tempBulletList.Length; i++)
			{
				entry = tempBulletList[i];
				if(entry.owner.IsRunning == false)
				{
					bullet_entities.Remove(entry);
				}
			}
			
			CollisionEntry[] tempEnemyBulletList = enemy_bullet_entries.ToArray();
			for(int i = 0; i < tempEnemyBulletList.Length; i++)
			{
				entry = tempEnemyBulletList[i];
				if(entry.owner.IsRunning == false)
				{
					enemy_bullet_entries.Remove(entry);
				}
			}
			
			CollisionEntry[] tempEnemyList = enemy_entities.ToArray();
			for(int i = 0; i < tempEnemyList.Length; i++)
			{
				entry = tempEnemyList[i];
				if(entry.owner.IsRunning == false)
				{
					enemy_entities.Remove(entry);
				}
			}
			
			CollisionEntry[] tempGroundEnemyList = ground_enemies.ToArray();
			for(int i = 0; i < tempGroundEnemyList.Length; i++)
			{
				entry = tempGroundEnemyList[i];
				if(entry.owner.IsRunning == false)
				{
					ground_enemies.Remove(entry);
				}
			}
		}
		
		public void Clear()
		{
			player_entries.Clear();
			pickup_entries.Clear();
		}
		
		/// <summary>
		/// Starting from checker 0, the player block first runs on the third call and then on every
		/// second call. It runs when checker reaches 2 and resets it to 0, and the following
		/// increment leaves 1. Hazards and lasers hit the player only above ground; pickups are
		/// tested only while isUnderground is true.
		/// </summary>
		public void checkForCollisions()
		{
			RemoveUnusedObjects();
			
			radiusCheck(bullet_entities, enemy_entities);
			radiusCheck(ground_enemies, bullet_entities);
			
		
			if(checker > 1)
			{
				if(!Game.Instance.gameState.player.isUnderground)
				{
					radiusCheck(enemy_bullet_entries, player_entries);
					radiusCheck(ground_enemies, player_entries);	
					radiusCheck(player_entries, laser_entries);	
				}
					else
					{
						radiusCheck(player_entries, pickup_entries);
					}
				checker = 0;
			}
			checker++;
			
			Clear();
		}
		
		/// <summary>
		/// Treats each entry as a box of half-width radius on X. On Y the first spans up to
		/// centerOne.Y + radiusOne and the second from centerTwo.Y to centerTwo.Y + radiusTwo. Each
		/// listOne entry reports at most its first hit.
		/// </summary>
		public void rectCheck(List<CollisionEntry> listOne, List<CollisionEntry> listTwo)
		{
			bool foundCollision;
		
			foreach(CollisionEntry entryOne in listOne)
			{
				Vector2 centerOne = entryOne.center();
				float radiusOne = entryOne.radius();

				foundCollision = false;
				foreach(CollisionEntry entryTwo in listTwo)
				{
					if(!foundCollision)
					{
						Vector2 centerTwo = entryTwo.center();
						float radiusTwo = entryTwo.radius();
		
						if(centerOne.X - radiusOne < centerTwo.X + radiusTwo)
						if(centerOne.X + radiusOne > centerTwo.X - radiusTwo)
						if(centerOne.Y + radiusOne > centerTwo.Y)
						if(centerOne.Y < centerTwo.Y + radiusTwo)
						{
							foundCollision = true;
							entryOne.owner.CollisionRecieved(entryTwo.type);
							entryTwo.owner.CollisionRecieved(entryOne.type);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Circle overlap on squared distances, avoiding a square root. Example: radii 3 and 4 with
		/// centers 6 apart give 36 &lt; 49, a hit; centers 7 apart give 49, no hit, since the test
		/// is strict. After a listOne entry hits, the rest of listTwo is skipped for it, but
		/// another listOne entry may still hit the same target.
		/// </summary>
		public void radiusCheck(List<CollisionEntry> listOne, List<CollisionEntry> listTwo)
		{
			bool foundCollision;
		
			foreach(CollisionEntry entryOne in listOne)
			{
				Vector2 centerOne = entryOne.center();
				float radiusOne = entryOne.radius();

				foundCollision = false;
				foreach(CollisionEntry entryTwo in listTwo)
				{
					if(!foundCollision)
					{
						Vector2 centerTwo = entryTwo.center();
						float radiusTwo = entryTwo.radius();
		
					    float radiusTotal = radiusOne + radiusTwo;
					    Vector2 difference = centerTwo - centerOne;
					    float distanceSquared = difference.LengthSquared();
					    
					    if(distanceSquared < radiusTotal * radiusTotal)
						{
							foundCollision = true;
							entryOne.owner.CollisionRecieved(entryTwo.type);
							entryTwo.owner.CollisionRecieved(entryOne.type);
						}
					}
				}
			}
		}
	}
}
