// Stand-in for Unity's assets and the components that hold them (TextAsset, Sprite, Texture,
// Material, Renderer, Mesh, MeshFilter, Camera, Animation, BoxCollider), for Resources and for
// AssetBundle: the engine cannot be had here. Nothing is rendered; art is blank placeholder PNGs,
// of which only the header's size is read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public readonly string text;

		/// <summary>Host-only: the editor makes text assets from files.</summary>
		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class Sprite : Object
	{
		public readonly Rect rect;

		/// <summary>Host-only: a sprite as large as the PNG's header says (width and height at bytes 16 and 20).</summary>
		public Sprite(byte[] png)
		{
			rect = new Rect(0, 0, BigEndian(png, 16), BigEndian(png, 20));
		}

		private static int BigEndian(byte[] data, int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

		public Vector2 GetTextureOffset(string propertyName) => _offsets.TryGetValue(propertyName, out Vector2 offset) ? offset : Vector2.zero;
		public void SetTextureOffset(string propertyName, Vector2 offset) => _offsets[propertyName] = offset;
	}

	/// <summary>Its bounds are set by the host, as a real mesh would give them.</summary>
	public class Renderer : Component
	{
		public Material material = new Material();
		public Bounds bounds;
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	/// <summary>An orthographic camera: the screen maps onto 2 x orthographicSize in height around its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float height = 2 * orthographicSize;
			float width = height * Screen.width / Screen.height;
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x / Screen.width - 0.5f) * width, centre.y + (position.y / Screen.height - 0.5f) * height, position.z);
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>Host-only: how many times Play ran.</summary>
		public int PlayCount;

		public void Play() => PlayCount++;
	}

	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size;
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

		/// <summary>Host-only: puts an asset at a path under Resources, as the editor's folder would.</summary>
		public static void Register(string path, Object asset) => Assets[path] = asset;

		public static Object Load(string path) => Assets.TryGetValue(path, out Object asset) ? asset : null;

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) => Object.All.Where(type.IsInstanceOfType).ToArray();

		/// <summary>Nothing is loaded apart from what the host registered, so there is nothing to unload.</summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	/// <summary>
	/// A downloaded zip: each entry is an asset named by its file name without extension, .txt and
	/// .json entries text assets, .png entries sprites. A GameObject is made by the prefab builder
	/// that the host registered for its name, given the bundle, as the editor would have built it.
	/// </summary>
	public class AssetBundle : Object
	{
		private static readonly Dictionary<string, Func<AssetBundle, GameObject>> PrefabBuilders = new Dictionary<string, Func<AssetBundle, GameObject>>();
		private readonly List<Object> _assets = new List<Object>();

		/// <summary>Host-only: how a bundle's prefab of that name is made.</summary>
		public static void RegisterPrefab(string name, Func<AssetBundle, GameObject> builder) => PrefabBuilders[name] = builder;

		internal AssetBundle(byte[] zip)
		{
			using var archive = new ZipArchive(new MemoryStream(zip));
			foreach (ZipArchiveEntry entry in archive.Entries)
			{
				var data = new MemoryStream();
				using (Stream stream = entry.Open())
					stream.CopyTo(data);
				string extension = Path.GetExtension(entry.Name).ToLowerInvariant();
				Object asset = extension == ".png" ? new Sprite(data.ToArray())
					: extension == ".txt" || extension == ".json" ? new TextAsset(Encoding.UTF8.GetString(data.ToArray())) : null;
				if (asset != null)
				{
					asset.name = Path.GetFileNameWithoutExtension(entry.Name);
					_assets.Add(asset);
				}
			}
		}

		public Object Load(string name, Type type)
		{
			Object asset = _assets.Find(a => a.name == name && type.IsInstanceOfType(a));
			if (asset == null && type == typeof(GameObject) && PrefabBuilders.TryGetValue(name, out Func<AssetBundle, GameObject> build))
			{
				asset = build(this);
				_assets.Add(asset);
			}
			return asset;
		}

		public Object[] LoadAll() => _assets.ToArray();
	}
}
