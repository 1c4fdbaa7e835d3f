// Stand-in for the handheld platform's graphics (Sce.PlayStation.Core.Graphics and .Imaging): no
// drawing; the screen is 960 x 544, frames are paced at 60 a second and textures know their size.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Imaging
{
	/// <summary>The size of an image in pixels; the type of GraphicsContext.Screen.</summary>
	public struct ImageSize
	{
		public int Width;
		public int Height;
	}
}

namespace Sce.PlayStation.Core.Graphics
{
	public enum BlendMode { None }

	public enum VertexFormat { Float2, Float4 }

	public class GraphicsContext
	{
		Stopwatch clock = Stopwatch.StartNew();
		double nextFrame;

		public ImageSize Screen { get { return new ImageSize { Width = 960, Height = 544 }; } }

		/// <summary>Waits for the next sixtieth of a second, as a display's refresh does.</summary>
		public void SwapBuffers()
		{
			nextFrame += 1000.0 / 60.0;
			double wait = nextFrame - clock.Elapsed.TotalMilliseconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromMilliseconds(wait));
			else nextFrame = clock.Elapsed.TotalMilliseconds;
		}

		public void SetShaderProgram(ShaderProgram program) { }
		public void SetTexture(int index, Texture texture) { }
		public void SetVertexBuffer(int index, VertexBuffer buffer) { }
	}

	public class Texture
	{
	}

	public class Texture2D : Texture
	{
		public readonly int Width;
		public readonly int Height;

		/// <summary>Reads the size from the PNG header; /Application/ is the program's own folder.</summary>
		public Texture2D(string path, bool mipmap)
		{
			if (path.StartsWith("/Application/"))
				path = Path.Combine(AppContext.BaseDirectory, path.Substring("/Application/".Length));
			byte[] header = new byte[24];
			using (FileStream file = File.OpenRead(path))
				file.ReadExactly(header, 0, header.Length);
			Width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
			Height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
		}
	}

	public class ShaderProgram
	{
		public ShaderProgram(string path) { }
		public int FindUniform(string name) { return 0; }
		public void SetUniformValue(int index, ref Matrix4 value) { }
		public void SetAttributeBinding(int index, string name) { }
	}

	public class VertexBuffer
	{
	}
}
