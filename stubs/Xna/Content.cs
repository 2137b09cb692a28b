// Stand-in for XNA 3.1: the content manager (Microsoft.Xna.Framework.Content).
// There is no content pipeline: Load reads the asset's source file, taken from the program's
// own folder, and keeps what it made per name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Relative file names are taken from the program's own folder, as XNA takes them from the
	/// title's folder, so the game starts from any working directory.
	/// </summary>
	internal static class TitleLocation
	{
		public static string Combine(string relativePath)
		{
			return Path.Combine(AppContext.BaseDirectory, relativePath);
		}
	}
}

namespace Microsoft.Xna.Framework.Content
{
	public class ContentLoadException : Exception
	{
		public ContentLoadException(string message)
			: base(message)
		{
		}
	}

	/// <summary>
	/// Loads name.png as a Texture2D of the PNG's size, name.xml (XNA's XnaContent form) as a
	/// List&lt;string&gt; or Dictionary&lt;string,string&gt;; a model, effect or 3D texture only
	/// has to exist.
	/// </summary>
	public class ContentManager
	{
		IServiceProvider serviceProvider;
		Dictionary<string, object> loaded = new Dictionary<string, object>();

		public string RootDirectory { get; set; }

		public ContentManager(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
			RootDirectory = "";
		}

		public T Load<T>(string assetName)
		{
			object asset;
			if (!loaded.TryGetValue(assetName, out asset))
			{
				asset = Read(typeof(T), FindFile(assetName));
				loaded.Add(assetName, asset);
			}
			return (T)asset;
		}

		string FindFile(string assetName)
		{
			string path = TitleLocation.Combine(Path.Combine(RootDirectory, assetName));
			string directory = Path.GetDirectoryName(path);
			string[] files = Directory.Exists(directory) ? Directory.GetFiles(directory, Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0)
			{
				throw new ContentLoadException("File not found: " + assetName);
			}
			return files[0];
		}

		object Read(Type type, string file)
		{
			if (type == typeof(Texture2D))
			{
				// The PNG header: signature, IHDR length and name, then width and height big-endian.
				byte[] header = new byte[24];
				using (FileStream stream = File.OpenRead(file))
				{
					stream.ReadExactly(header, 0, header.Length);
				}
				return new Texture2D(BigEndian(header, 16), BigEndian(header, 20));
			}
			if (type == typeof(List<string>))
			{
				return Items(file).Select(item => item.Value).ToList();
			}
			if (type == typeof(Dictionary<string, string>))
			{
				return Items(file).ToDictionary(item => item.Element("Key").Value, item => item.Element("Value").Value);
			}
			if (type == typeof(Effect))
			{
				return new Effect(((IGraphicsDeviceService)serviceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice);
			}
			if (type == typeof(Model))
			{
				return new Model();
			}
			if (type == typeof(Texture3D))
			{
				return new Texture3D();
			}
			throw new ContentLoadException("Cannot load " + type.Name + " from " + file);
		}

		static IEnumerable<XElement> Items(string file)
		{
			return XDocument.Load(file).Root.Element("Asset").Elements("Item");
		}

		static int BigEndian(byte[] bytes, int offset)
		{
			return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
		}
	}
}
