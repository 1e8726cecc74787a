// Stand-in for the SonLVL editor's object definition API (namespace SonicRetro.SonLVL):
// only the members that the object definitions call, written from those calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;

namespace SonicRetro.SonLVL
{
	public abstract class ObjectDefinition
	{
		public abstract void Init(Dictionary<string, string> data);
		public abstract string Name();
		public abstract ReadOnlyCollection<byte> Subtypes();
		public abstract string SubtypeName(byte subtype);
		public abstract BitmapBits Image();
		public abstract BitmapBits Image(byte subtype);
		public abstract Sprite GetSprite(ObjectEntry obj);
		public abstract Rectangle Bounds(ObjectEntry obj, Point camera);
		public abstract bool Debug { get; }
		public abstract bool RememberState();
	}

	/// <summary>A placed object as the editor holds it.</summary>
	public class ObjectEntry
	{
		public int X { get; set; }
		public int Y { get; set; }
		public byte SubType { get; set; }
	}

	/// <summary>A placed object of a Sonic 2 level, which can be flipped.</summary>
	public class S2ObjectEntry : ObjectEntry
	{
		public bool XFlip { get; set; }
		public bool YFlip { get; set; }
	}

	/// <summary>An image of one byte a pixel; 0 is transparent.</summary>
	public class BitmapBits
	{
		public byte[] Bits { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }

		public BitmapBits(int width, int height)
		{
			Width = width;
			Height = height;
			Bits = new byte[width * height];
		}

		public BitmapBits(BitmapBits source)
		{
			Width = source.Width;
			Height = source.Height;
			Bits = (byte[])source.Bits.Clone();
		}

		public void Flip(bool xflip, bool yflip)
		{
			byte[] old = (byte[])Bits.Clone();
			for (int y = 0; y < Height; y++)
				for (int x = 0; x < Width; x++)
					Bits[y * Width + x] = old[(yflip ? Height - 1 - y : y) * Width + (xflip ? Width - 1 - x : x)];
		}

		/// <summary>Draws the pixels of source that are not transparent with its top-left at x, y.</summary>
		public void DrawBitmap(BitmapBits source, int x, int y)
		{
			for (int sy = 0; sy < source.Height; sy++)
				for (int sx = 0; sx < source.Width; sx++)
					if (source.Bits[sy * source.Width + sx] != 0)
						Bits[(y + sy) * Width + x + sx] = source.Bits[sy * source.Width + sx];
		}
	}

	/// <summary>An image placed at an offset from the object's origin.</summary>
	public class Sprite
	{
		public BitmapBits Image { get; private set; }
		public Point Offset { get; set; }
		public int X { get { return Offset.X; } }
		public int Y { get { return Offset.Y; } }

		public Sprite(BitmapBits image, Point offset)
		{
			Image = image;
			Offset = offset;
		}

		/// <summary>Composes the parts into one image that covers them all; later parts are drawn over earlier ones.</summary>
		public Sprite(params Sprite[] sprites)
		{
			Rectangle bounds = Rectangle.Empty;
			for (int i = 0; i < sprites.Length; i++)
			{
				Rectangle rect = new Rectangle(sprites[i].Offset, new Size(sprites[i].Image.Width, sprites[i].Image.Height));
				bounds = i == 0 ? rect : Rectangle.Union(bounds, rect);
			}
			Image = new BitmapBits(bounds.Width, bounds.Height);
			foreach (Sprite sprite in sprites)
				Image.DrawBitmap(sprite.Image, sprite.X - bounds.X, sprite.Y - bounds.Y);
			Offset = bounds.Location;
		}
	}

	public class MultiFileIndexer<T>
	{
		private readonly List<T> items = new List<T>();

		/// <summary>Puts the file's items at offset, or after what is already there when offset is -1.</summary>
		public void AddFile(List<T> file, int offset)
		{
			if (offset == -1)
				offset = items.Count;
			while (items.Count < offset + file.Count)
				items.Add(default(T));
			for (int i = 0; i < file.Count; i++)
				items[offset + i] = file[i];
		}

		public T[] ToArray() { return items.ToArray(); }
	}

	public static class Compression
	{
		public enum CompressionType
		{
			Nemesis
		}

		/// <summary>Nemesis: a header word (bit 15: XOR mode, bits 0-14: tile count), a code table ended by FF, then the codes' bit stream.</summary>
		internal static byte[] NemesisDecompress(byte[] file)
		{
			int header = (file[0] << 8) | file[1];
			byte[] result = new byte[(header & 0x7FFF) * 32];
			// key: code length << 8 | code; value: run length << 4 | nybble
			Dictionary<int, int> codes = new Dictionary<int, int>();
			int pos = 2, nybble = 0;
			while (file[pos] != 0xFF)
			{
				if ((file[pos] & 0x80) != 0)
					nybble = file[pos++] & 0xF;
				else
				{
					codes[((file[pos] & 0xF) << 8) | file[pos + 1]] = ((((file[pos] >> 4) & 7) + 1) << 4) | nybble;
					pos += 2;
				}
			}
			int bitpos = (pos + 1) * 8;
			int ReadBits(int count)
			{
				int value = 0;
				for (int i = 0; i < count; i++, bitpos++)
					value = (value << 1) | ((file[bitpos / 8] >> (7 - bitpos % 8)) & 1);
				return value;
			}
			uint row = 0, previous = 0;
			int rownybbles = 0, outpos = 0;
			while (outpos < result.Length)
			{
				int code = 0, length = 0, entry;
				while (true)
				{
					code = (code << 1) | ReadBits(1);
					length++;
					if (codes.TryGetValue((length << 8) | code, out entry))
						break;
					if (length == 6 && code == 0x3F)
					{
						entry = ReadBits(7);
						entry = (((entry >> 4) + 1) << 4) | (entry & 0xF);
						break;
					}
				}
				for (int i = 0; i < entry >> 4 && outpos < result.Length; i++)
				{
					row = (row << 4) | (uint)(entry & 0xF);
					if (++rownybbles < 8)
						continue;
					if ((header & 0x8000) != 0)
						row ^= previous;
					previous = row;
					for (int shift = 24; shift >= 0; shift -= 8)
						result[outpos++] = (byte)(row >> shift);
					row = 0;
					rownybbles = 0;
				}
			}
			return result;
		}
	}

	public static class ObjectHelper
	{
		/// <summary>The placeholder that the editor shows for what it can't draw.</summary>
		public static Sprite UnknownObject
		{
			get
			{
				BitmapBits bits = new BitmapBits(16, 16);
				for (int i = 0; i < bits.Bits.Length; i++)
					bits.Bits[i] = 1;
				return new Sprite(bits, new Point(-8, -8));
			}
		}

		public static byte[] OpenArtFile(string file, Compression.CompressionType type)
		{
			return Compression.NemesisDecompress(File.ReadAllBytes(file));
		}

		/// <summary>Renders one frame of Sonic 2 sprite mappings with the art's 8x8 tiles (4 bits a pixel).</summary>
		public static Sprite MapToBmp(byte[] art, byte[] mappings, int frame, int palette)
		{
			int address = ReadWord(mappings, frame * 2);
			List<Sprite> pieces = new List<Sprite>();
			for (int p = 0; p < ReadWord(mappings, address); p++)
			{
				int piece = address + 2 + p * 8;
				int width = ((mappings[piece + 1] >> 2) & 3) + 1, height = (mappings[piece + 1] & 3) + 1;
				int pattern = ReadWord(mappings, piece + 2);
				int line = ((pattern >> 13) + palette) & 3;
				BitmapBits bits = new BitmapBits(width * 8, height * 8);
				for (int tx = 0; tx < width; tx++)
					for (int ty = 0; ty < height; ty++)
					{
						int tile = ((pattern & 0x7FF) + tx * height + ty) * 32;
						for (int y = 0; y < 8; y++)
							for (int x = 0; x < 8; x++)
							{
								int colour = (art[tile + y * 4 + x / 2] >> (x % 2 == 0 ? 4 : 0)) & 0xF;
								if (colour != 0)
									bits.Bits[(ty * 8 + y) * bits.Width + tx * 8 + x] = (byte)(line * 16 + colour);
							}
					}
				bits.Flip((pattern & 0x800) != 0, (pattern & 0x1000) != 0);
				// the first piece of a frame is drawn in front
				pieces.Insert(0, new Sprite(bits, new Point((short)ReadWord(mappings, piece + 6), (sbyte)mappings[piece])));
			}
			return new Sprite(pieces.ToArray());
		}

		private static int ReadWord(byte[] data, int index)
		{
			return (data[index] << 8) | data[index + 1];
		}
	}
}
