// Stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D): no 3D rendering. The device keeps a back
// buffer of its window's size, text is drawn there with System.Drawing, a mesh fills the screen rectangle
// that bounds its box, and states are only stored.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
	public enum DeviceType { Hardware }
	public enum CreateFlags { SoftwareVertexProcessing }
	public enum SwapEffect { Discard }
	public enum ClearFlags { Target }
	public enum Usage { SoftwareProcessing }
	public enum Pool { Managed }
	public enum BlendOperation { Add }
	public enum Blend { SourceAlpha, InvSourceAlpha }
	public enum TextureArgument { Diffuse, TextureColor }
	public enum TextureOperation { SelectArg1, BlendDiffuseAlpha }
	public enum TextureFilter { Linear }
	public enum DrawTextFormat { NoClip }

	public class PresentParameters
	{
		public bool Windowed;
		public SwapEffect SwapEffect;
	}

	public struct Viewport
	{
		public int X, Y, Width, Height;
		public float MinZ, MaxZ;
	}

	public struct Material
	{
		public Color Diffuse, Ambient;
	}

	public class Transforms
	{
		public Matrix World = Matrix.Identity, View = Matrix.Identity, Projection = Matrix.Identity;
	}

	public class RenderStates
	{
		public BlendOperation BlendOperation;
		public Blend SourceBlend, DestinationBlend;
		public bool AlphaBlendEnable;
	}

	public class TextureStates
	{
		public int TextureCoordinateIndex;
		public TextureArgument ColorArgument1, ColorArgument2;
		public TextureOperation ColorOperation;
	}

	public class SamplerStates
	{
		public TextureFilter MagFilter, MinFilter;
	}

	public class Device
	{
		private Control window;
		internal Bitmap backBuffer;
		internal Graphics graphics;
		private Texture[] textures = new Texture[2];
		public Transforms Transform = new Transforms();
		public Material Material;
		public RenderStates RenderState = new RenderStates();
		public TextureStates[] TextureState = { new TextureStates(), new TextureStates() };
		public SamplerStates[] SamplerState = { new SamplerStates(), new SamplerStates() };
		public Viewport Viewport;

		/// <summary>
		/// Adapter, device type, creation flags and presentation parameters are ignored here, while
		/// Direct3D uses them to create the device and its swap chain; this back buffer simply
		/// takes the window's client size.
		/// </summary>
		public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
		{
			window = renderWindow;
			backBuffer = new Bitmap(renderWindow.ClientSize.Width, renderWindow.ClientSize.Height);
			graphics = Graphics.FromImage(backBuffer);
			Viewport.Width = backBuffer.Width;
			Viewport.Height = backBuffer.Height;
			Viewport.MaxZ = 1;
		}

		public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
		{
			graphics.Clear(color);
		}

		/// <summary>
		/// Empty in this stub, while Direct3D's BeginScene and EndScene mark the start and end of a
		/// frame's drawing.
		/// </summary>
		public void BeginScene()
		{
		}

		public void EndScene()
		{
		}

		public void Present()
		{
			using(Graphics g = window.CreateGraphics()) g.DrawImage(backBuffer, 0, 0);
		}

		public void SetTexture(int stage, Texture texture)
		{
			textures[stage] = texture;
		}

		// fills the rectangle on the window that bounds the box from min to max, as World, View and Projection put it
		internal void DrawBox(Vector3 min, Vector3 max)
		{
			Matrix wvp = new Matrix(Transform.World.m * Transform.View.m * Transform.Projection.m);
			float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
			for(int i=0; i<8; ++i) {
				Vector3 v = new Vector3((i & 1) == 0 ? min.X : max.X, (i & 2) == 0 ? min.Y : max.Y, (i & 4) == 0 ? min.Z : max.Z);
				v.TransformCoordinate(wvp);
				float x = Viewport.X + (v.X + 1) * Viewport.Width / 2, y = Viewport.Y + (1 - v.Y) * Viewport.Height / 2;
				left = Math.Min(left, x); right = Math.Max(right, x);
				top = Math.Min(top, y); bottom = Math.Max(bottom, y);
			}
			RectangleF rect = RectangleF.FromLTRB(left, top, right, bottom);
			if(textures[0] != null) {
				graphics.DrawImage(textures[0].bitmap, rect);
			} else {
				using(Brush brush = new SolidBrush(Material.Diffuse)) graphics.FillRectangle(brush, rect);
			}
		}
	}

	public class Texture
	{
		internal Bitmap bitmap;

		/// <summary>
		/// Keeps the given bitmap and ignores usage and pool, while Direct3D builds a texture
		/// resource from the image in the given pool.
		/// </summary>
		public Texture(Device device, Bitmap image, Usage usage, Pool pool)
		{
			bitmap = image;
		}
	}

	public class TextureLoader
	{
		public static Texture FromFile(Device device, string srcFile)
		{
			return new Texture(device, new Bitmap(srcFile), Usage.SoftwareProcessing, Pool.Managed);
		}
	}

	public class Sprite
	{
	}

	public struct FontDescription
	{
		public int Height;
	}

	public class Font
	{
		private Device device;
		private System.Drawing.Font font;

		public Font(Device device, System.Drawing.Font font)
		{
			this.device = device;
			this.font = font;
		}

		public FontDescription Description
		{
			get { FontDescription description = new FontDescription(); description.Height = font.Height; return description; }
		}

		public int DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color)
		{
			using(Brush brush = new SolidBrush(color)) device.graphics.DrawString(text, font, brush, rect.X, rect.Y);
			return font.Height;
		}
	}
}
