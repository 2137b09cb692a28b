// Stand-in for XNA 3.1: the renderer (Microsoft.Xna.Framework.Graphics).
// Nothing is drawn on a screen. The device keeps what was drawn since the last Clear, so a test
// can read what a screen drew; effects keep their parameters by name but compile no HLSL.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	public enum ShaderProfile { VS_3_0, PS_3_0 }

	public enum MultiSampleType { None, FourSamples }

	public enum SurfaceFormat { Color }

	public enum DeviceType { Hardware }

	public enum PrimitiveType { TriangleList, TriangleStrip }

	/// <summary>
	/// Gives the graphics device to those who load content for it.
	/// </summary>
	public interface IGraphicsDeviceService
	{
		GraphicsDevice GraphicsDevice { get; }
	}

	/// <summary>
	/// A colour of four bytes; XNA 3.1 keeps it in this namespace.
	/// </summary>
	public struct Color
	{
		public byte R;
		public byte G;
		public byte B;
		public byte A;

		public Color(byte r, byte g, byte b, byte a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		/// <summary>
		/// Components from 0 to 1, clamped and rounded to bytes.
		/// </summary>
		public Color(Vector4 color)
			: this(ToByte(color.X), ToByte(color.Y), ToByte(color.Z), ToByte(color.W))
		{
		}

		static byte ToByte(float value)
		{
			return (byte)Math.Round(Math.Clamp(value, 0.0f, 1.0f) * 255.0f);
		}

		public static Color White { get { return new Color(255, 255, 255, 255); } }
		public static Color CornflowerBlue { get { return new Color(100, 149, 237, 255); } }
		public static Color DarkGray { get { return new Color(169, 169, 169, 255); } }
		public static Color Gray { get { return new Color(128, 128, 128, 255); } }
		public static Color Pink { get { return new Color(255, 192, 203, 255); } }
		public static Color LightGreen { get { return new Color(144, 238, 144, 255); } }
		public static Color DarkGreen { get { return new Color(0, 100, 0, 255); } }
		public static Color LightYellow { get { return new Color(255, 255, 224, 255); } }
		public static Color Goldenrod { get { return new Color(218, 165, 32, 255); } }
	}

	public class PresentationParameters
	{
		public int BackBufferWidth;
		public int BackBufferHeight;
		public MultiSampleType MultiSampleType;
		public int MultiSampleQuality;
	}

	public class DisplayMode
	{
		public SurfaceFormat Format { get { return SurfaceFormat.Color; } }
	}

	/// <summary>
	/// The one adapter of the stand-in; it offers four-sample multisampling at one quality level
	/// unless a test sets SupportsFourSamples to false.
	/// </summary>
	public class GraphicsAdapter
	{
		public static bool SupportsFourSamples = true;

		public DisplayMode CurrentDisplayMode { get { return new DisplayMode(); } }

		public bool CheckDeviceMultiSampleType(DeviceType deviceType, SurfaceFormat surfaceFormat, bool isFullScreen, MultiSampleType sampleType, out int qualityLevels)
		{
			qualityLevels = SupportsFourSamples ? 1 : 0;
			return SupportsFourSamples;
		}
	}

	public class GraphicsDeviceInformation
	{
		public GraphicsAdapter Adapter = new GraphicsAdapter();
		public PresentationParameters PresentationParameters = new PresentationParameters();
	}

	public struct VertexElement
	{
	}

	public class VertexDeclaration
	{
		public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
		{
		}
	}

	public struct VertexPositionColorTexture
	{
		public static readonly VertexElement[] VertexElements = new VertexElement[3];

		public Vector3 Position;
		public Color Color;
		public Vector2 TextureCoordinate;

		public VertexPositionColorTexture(Vector3 position, Color color, Vector2 textureCoordinate)
		{
			Position = position;
			Color = color;
			TextureCoordinate = textureCoordinate;
		}
	}

	/// <summary>
	/// One draw call that the device kept: a copy of its vertices, the effect that was begun, its
	/// technique and the texture it held.
	/// </summary>
	public class DrawnPrimitive
	{
		public Array Vertices;
		public Effect Effect;
		public EffectTechnique Technique;
		public Texture Texture;
	}

	/// <summary>
	/// Draws nothing; keeps every draw call since the last Clear in DrawnPrimitives.
	/// </summary>
	public class GraphicsDevice
	{
		internal Effect activeEffect;

		public PresentationParameters PresentationParameters { get; private set; }
		public VertexDeclaration VertexDeclaration { get; set; }
		public List<DrawnPrimitive> DrawnPrimitives { get; private set; }

		internal GraphicsDevice(PresentationParameters presentationParameters)
		{
			PresentationParameters = presentationParameters;
			DrawnPrimitives = new List<DrawnPrimitive>();
		}

		public void Clear(Color color)
		{
			DrawnPrimitives.Clear();
		}

		public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
		{
			DrawnPrimitive drawn = new DrawnPrimitive();
			drawn.Vertices = (T[])vertexData.Clone();
			drawn.Effect = activeEffect;
			if (activeEffect != null)
			{
				drawn.Technique = activeEffect.CurrentTechnique;
				drawn.Texture = activeEffect.Parameters.FirstTexture();
			}
			DrawnPrimitives.Add(drawn);
		}
	}

	public abstract class Texture
	{
	}

	/// <summary>
	/// A 2D texture; only its size is known.
	/// </summary>
	public class Texture2D : Texture
	{
		public int Width { get; private set; }
		public int Height { get; private set; }

		internal Texture2D(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public class Texture3D : Texture
	{
	}

	/// <summary>
	/// A named effect parameter; it keeps the last value set, null included.
	/// </summary>
	public class EffectParameter
	{
		internal object value;

		public void SetValue(Matrix value) { this.value = value; }
		public void SetValue(Vector3 value) { this.value = value; }
		public void SetValue(Vector4 value) { this.value = value; }
		public void SetValue(float value) { this.value = value; }
		public void SetValue(Texture value) { this.value = value; }
	}

	/// <summary>
	/// Parameters by name, each made on its first use.
	/// </summary>
	public class EffectParameterCollection
	{
		List<EffectParameter> parameters = new List<EffectParameter>();
		Dictionary<string, EffectParameter> byName = new Dictionary<string, EffectParameter>();

		public EffectParameter this[string name]
		{
			get
			{
				EffectParameter parameter;
				if (!byName.TryGetValue(name, out parameter))
				{
					parameter = new EffectParameter();
					byName.Add(name, parameter);
					parameters.Add(parameter);
				}
				return parameter;
			}
		}

		internal Texture FirstTexture()
		{
			foreach (EffectParameter parameter in parameters)
			{
				if (parameter.value is Texture)
				{
					return (Texture)parameter.value;
				}
			}
			return null;
		}
	}

	public class EffectPass
	{
		public void Begin()
		{
		}

		public void End()
		{
		}
	}

	/// <summary>
	/// A technique of one pass.
	/// </summary>
	public class EffectTechnique
	{
		public EffectPass[] Passes { get; private set; }

		internal EffectTechnique()
		{
			Passes = new EffectPass[] { new EffectPass() };
		}
	}

	/// <summary>
	/// Techniques by name, each made on its first use.
	/// </summary>
	public class EffectTechniqueCollection
	{
		Dictionary<string, EffectTechnique> byName = new Dictionary<string, EffectTechnique>();

		public EffectTechnique this[string name]
		{
			get
			{
				EffectTechnique technique;
				if (!byName.TryGetValue(name, out technique))
				{
					technique = new EffectTechnique();
					byName.Add(name, technique);
				}
				return technique;
			}
		}
	}

	/// <summary>
	/// An effect that compiles no HLSL; Begin makes it the one the device draws through until End.
	/// </summary>
	public class Effect
	{
		GraphicsDevice graphicsDevice;

		public EffectParameterCollection Parameters { get; private set; }
		public EffectTechniqueCollection Techniques { get; private set; }
		public EffectTechnique CurrentTechnique { get; set; }

		internal Effect(GraphicsDevice graphicsDevice)
		{
			this.graphicsDevice = graphicsDevice;
			Parameters = new EffectParameterCollection();
			Techniques = new EffectTechniqueCollection();
			CurrentTechnique = new EffectTechnique();
		}

		public void Begin()
		{
			graphicsDevice.activeEffect = this;
		}

		public void End()
		{
			graphicsDevice.activeEffect = null;
		}
	}

	public class ModelMeshPart
	{
		public Effect Effect { get; set; }
	}

	/// <summary>
	/// A mesh; Draw draws nothing.
	/// </summary>
	public class ModelMesh
	{
		public List<ModelMeshPart> MeshParts { get; private set; }

		public void Draw()
		{
		}
	}

	/// <summary>
	/// A model that only has to exist: it holds no meshes.
	/// </summary>
	public class Model
	{
		public List<ModelMesh> Meshes { get; private set; }

		internal Model()
		{
			Meshes = new List<ModelMesh>();
		}
	}

	public class SpriteBatch
	{
		public SpriteBatch(GraphicsDevice graphicsDevice)
		{
		}
	}
}
