/*
 * Base for the game's sprites. It holds a velocity, a list of collision entries that it passes to
 * the game's collider, and a virtual hook that subclasses override to react to hits.
 */
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PSMGameJam2012Advent
{
    public class GameObject: SpriteUV
    {
        public Vector2 velocity;

        public List<Collider.CollisionEntry> CollisionDatas;

        private int FrameCount;

        public GameObject ()
            : base()
        {
            this.CollisionDatas = new List<Collider.CollisionEntry>();
        }

        //Called by Gameobjects which wish to get a notification that a collision has occured for them
        public virtual void CollisionRecieved(Collider.CollisionEntityType type)
        {
        }

        public void AddCollisionDatas()
        {
            foreach(var collisionData in this.CollisionDatas)
            {
                // Entries with no owner are skipped.
                if(collisionData.owner != null)
                    Game.Instance.collider.Add(collisionData);
            }
        }

        /// <summary>
        /// Takes the centre of the node's local content bounds and converts it to world space.
        /// Entry lambdas call this on each query, so the centre follows the moving sprite.
        /// </summary>
        public Vector2 GetCollisionCenter(Node node)
        {
            Bounds2 bounds = new Bounds2();
            node.GetlContentLocalBounds(ref bounds);
            return node.LocalToWorld(bounds.Center);
        }

        public void RemoveSelf()
        {
            Game.Instance.gameState.RemoveChild(this, true);
        }

        public virtual void Tick(float dt)
        {
            FrameCount++;
        }
    }
}
