using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SonicRetro.SonLVL.API;
using Xunit;

namespace Tests
{
	public class RexonTests
	{
		/// <summary>Writes an 8-bit indexed GIF sheet whose marks (head, neck ball, body) are colours first, first + 1 and first + 2.</summary>
		static void WriteSheet(string folder, string zone, int width, int height, Rectangle[] marks, int first)
		{
			Directory.CreateDirectory(Path.Combine(folder, "Data", "Sprites", zone));
			using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format8bppIndexed))
			{
				ColorPalette palette = bitmap.Palette;
				for (int i = 0; i < 256; i++)
					palette.Entries[i] = Color.FromArgb(i, i, i);
				bitmap.Palette = palette;
				BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
				for (int y = 0; y < height; y++)
				{
					byte[] row = Enumerable.Range(0, width).Select(x => (byte)Enumerable.Range(0, 3).Where(i => marks[i].Contains(x, y)).Select(i => first + i).FirstOrDefault()).ToArray();
					Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, width);
				}
				bitmap.UnlockBits(data);
				bitmap.Save(Path.Combine(folder, "Data", "Sprites", zone, "Objects.gif"), ImageFormat.Gif);
			}
		}

		static ObjectDefinition Load(string stage)
		{
			string folder = Path.Combine(Path.GetTempPath(), "rexon-" + Guid.NewGuid());
			WriteSheet(folder, "HTZ", 166, 139, new[] { new Rectangle(143, 123, 23, 16), new Rectangle(52, 38, 16, 16), new Rectangle(91, 105, 32, 16) }, 1);
			WriteSheet(folder, "MBZ", 533, 305, new[] { new Rectangle(469, 289, 23, 16), new Rectangle(517, 289, 16, 16), new Rectangle(436, 289, 32, 16) }, 4);
			string old = Environment.CurrentDirectory;
			Environment.CurrentDirectory = folder;
			LevelData.StageInfo.folder = stage;
			ObjectDefinition rexon = (ObjectDefinition)Activator.CreateInstance(Type.GetType("S2ObjectDefinitions.Enemies.Rexon, Enemies", true));
			rexon.Init(new ObjectData());
			Environment.CurrentDirectory = old;
			Directory.Delete(folder, true);
			return rexon;
		}

		static int Pixel(Sprite sprite, int x, int y)
		{
			return sprite.Image.Bits[y * sprite.Image.Width + x];
		}

		[Theory]
		[InlineData("Zone05", 1)]
		[InlineData("Zone01", 4)]
		public void InitComposesTheRexonFromTheStagesSheet(string stage, int head)
		{
			Sprite sprite = Load(stage).Image;
			Assert.Equal(new Rectangle(-39, -60, 55, 72), new Rectangle(sprite.X, sprite.Y, sprite.Image.Width, sprite.Image.Height));
			// head at -35,-60, neck balls from -39,-4 up to -28,-47 (under the head), body at -16,-8
			Assert.Equal(new[] { head, head + 1, head, head + 2, 0 }, new[] { Pixel(sprite, 4, 0), Pixel(sprite, 0, 56), Pixel(sprite, 11, 13), Pixel(sprite, 23, 52), Pixel(sprite, 0, 0) });
		}

		[Fact]
		public void ObjectListEntryAndDrawingAreTheComposedRexon()
		{
			ObjectDefinition rexon = Load("Zone05");
			Assert.Empty(rexon.Subtypes);
			Assert.Equal(0, rexon.DefaultSubtype);
			Assert.Equal("7", rexon.SubtypeName(7));
			Assert.Same(rexon.Image, rexon.SubtypeImage(3));
			Assert.Same(rexon.Image, rexon.GetSprite(new ObjectEntry()));
		}
	}
}
