// Stand-in for the handheld platform's 2D scene-graph engine (Sce.PlayStation.HighLevel.GameEngine2D):
// a node tree with transforms, a scheduler and a director. Nothing is drawn: Render calls each
// node's AdHocDraw and prints the texts of the visible labels whenever they change.
using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public delegate void DDraw();

	public class Node
	{
		public Vector2 Position { get; set; }
		public Vector2 Scale { get; set; } = Vector2.One;
		float angle;
		int order;

		public Node Parent { get; private set; }
		public readonly List<Node> Children = new List<Node>();
		public DDraw AdHocDraw;

		public virtual void Update(float dt) { }

		/// <summary>True while the node is in the tree of the scene the director runs.</summary>
		public bool IsRunning
		{
			get
			{
				Node root = this;
				while (root.Parent != null) root = root.Parent;
				return Director.Instance != null && root == Director.Instance.CurrentScene;
			}
		}

		public virtual Camera2D Camera { get { return Parent != null ? Parent.Camera : null; } }

		public void Rotate(float radians)
		{
			angle += radians;
		}

		public void AddChild(Node child)
		{
			AddChild(child, 0);
		}

		/// <summary>Children are kept sorted by order; equal orders stay in the order added.</summary>
		public void AddChild(Node child, int order)
		{
			child.order = order;
			child.Parent = this;
			int index = Children.Count;
			while (index > 0 && Children[index - 1].order > order) index--;
			Children.Insert(index, child);
		}

		/// <summary>With cleanup, the node and its subtree are also unscheduled.</summary>
		public void RemoveChild(Node child, bool cleanup)
		{
			if (!Children.Remove(child)) return;
			child.Parent = null;
			if (cleanup) child.Unschedule();
		}

		void Unschedule()
		{
			Scheduler.Instance.UnscheduleUpdateForTarget(this);
			foreach (Node child in Children) child.Unschedule();
		}

		/// <summary>Applies this node's scale, rotation and position, then its parents'.</summary>
		public Vector2 LocalToWorld(Vector2 local)
		{
			float x = local.X * Scale.X, y = local.Y * Scale.Y;
			float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
			Vector2 world = new Vector2(x * cos - y * sin + Position.X, x * sin + y * cos + Position.Y);
			return Parent != null ? Parent.LocalToWorld(world) : world;
		}

		public virtual void GetlContentLocalBounds(ref Bounds2 bounds)
		{
			bounds = new Bounds2(new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f));
		}

		internal void Draw(List<string> texts)
		{
			if (AdHocDraw != null) AdHocDraw();
			Label label = this as Label;
			if (label != null && label.Color.A > 0) texts.Add(label.Text);
			foreach (Node child in Children) child.Draw(texts);
		}
	}

	public class Scene : Node
	{
		readonly Camera2D camera = new Camera2D();

		public override Camera2D Camera { get { return camera; } }
	}

	public class Camera2D
	{
		public Vector2 Center { get; set; }
		public float Aspect { get; set; }

		/// <summary>Nothing is drawn, so only the centre of the view is kept.</summary>
		public void SetViewFromHeightAndCenter(float height, Vector2 center)
		{
			Center = center;
		}

		public void SetViewFromViewport()
		{
			GraphicsContext context = Director.Instance.GL.Context;
			SetViewFromHeightAndCenter(context.Screen.Height, new Vector2(context.Screen.Width, context.Screen.Height) / 2.0f);
			Aspect = (float)context.Screen.Width / context.Screen.Height;
		}
	}

	public class TextureInfo : IDisposable
	{
		public TextureInfo(Texture2D texture)
		{
			TextureSizef = new Vector2(texture.Width, texture.Height);
		}

		public Vector2 TextureSizef { get; private set; }
		public Vector2 TileSizeInPixelsf { get { return TextureSizef; } }

		public void Dispose() { }
	}

	public class SpriteUV : Node
	{
		public TextureInfo TextureInfo { get; set; }
		public Vector4 Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		public bool FlipU { get; set; }
		bool centered;

		public void CenterSprite()
		{
			centered = true;
		}

		/// <summary>The unit quad, or the unit quad around the origin once centred.</summary>
		public override void GetlContentLocalBounds(ref Bounds2 bounds)
		{
			Vector2 min = centered ? new Vector2(-0.5f, -0.5f) : new Vector2(0.0f, 0.0f);
			bounds = new Bounds2(min, min + 1.0f);
		}
	}

	public class Label : Node
	{
		public string Text { get; set; }
		public Vector4 Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

		public Label() : this("") { }

		public Label(string text)
		{
			Text = text;
		}
	}

	/// <summary>Calls Update, once a Director.Update, on every scheduled node in the order scheduled.</summary>
	public class Scheduler
	{
		public static Scheduler Instance { get; internal set; } = new Scheduler();

		readonly List<Node> targets = new List<Node>();

		public void ScheduleUpdateForTarget(Node node, int priority, bool pause)
		{
			if (!targets.Contains(node)) targets.Add(node);
		}

		public void UnscheduleUpdateForTarget(Node node)
		{
			targets.Remove(node);
		}

		internal void Update(float dt)
		{
			foreach (Node node in targets.ToArray())
				if (targets.Contains(node)) node.Update(dt);
		}
	}

	public class MatrixStack
	{
		public void Push() { }
		public void Pop() { }
		public void SetIdentity() { }
	}

	public class GraphicsState
	{
		public GraphicsState(GraphicsContext context)
		{
			Context = context;
		}

		public GraphicsContext Context { get; private set; }
		public MatrixStack ModelMatrix { get; } = new MatrixStack();

		public Matrix4 GetMVP() { return new Matrix4(); }
		public void SetBlendMode(BlendMode mode) { }
	}

	public class Director
	{
		public static Director Instance { get; private set; }

		public GraphicsState GL { get; private set; }
		internal Scene CurrentScene { get; private set; }
		string lastScreen = "";

		/// <summary>Starts the engine afresh; the save folder /Documents is made here.</summary>
		public static void Initialize(uint sprites, uint particles, GraphicsContext context)
		{
			Instance = new Director { GL = new GraphicsState(context) };
			Scheduler.Instance = new Scheduler();
			Directory.CreateDirectory("/Documents");
		}

		public void RunWithScene(Scene scene, bool manual)
		{
			CurrentScene = scene;
		}

		public void Update()
		{
			Scheduler.Instance.Update(1.0f / 60.0f);
		}

		/// <summary>The screen: calls each AdHocDraw and prints the visible labels when they change.</summary>
		public void Render()
		{
			if (CurrentScene == null) return;
			List<string> texts = new List<string>();
			CurrentScene.Draw(texts);
			string screen = string.Join(" | ", texts);
			if (screen != lastScreen) Console.WriteLine("screen: " + screen);
			lastScreen = screen;
		}

		public void PostSwap() { }
	}
}
