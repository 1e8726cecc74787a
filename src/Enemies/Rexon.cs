/*
 * Builds one composite sprite for an editor object definition. Init picks a sprite sheet by the
 * last character of the stage folder, cuts three base images from it, and places copies at fixed
 * offsets to form a six-piece figure. Every image and sprite query returns that same stored
 * sprite, so Init must run before any of them.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SonicRetro.SonLVL.API;

namespace S2ObjectDefinitions.Enemies
{
	class Rexon : ObjectDefinition
	{
		private Sprite sprite;

		public override void Init(ObjectData data)
		{
			#region Graphics
			Sprite[] Images = new Sprite[3];
			BitmapBits objsheet;
			// A folder name ending in '5' uses the HTZ sheet; any other folder uses the MBZ sheet.
			if (LevelData.StageInfo.folder[LevelData.StageInfo.folder.Length - 1] == '5')
			{
				objsheet = LevelData.GetSpriteSheet("HTZ/Objects.gif");

				Images[0] = new Sprite(objsheet.GetSection(143, 123, 23, 16), -19, -6);
				Images[1] = new Sprite(objsheet.GetSection(52, 38, 16, 16), -8, -8);
				Images[2] = new Sprite(objsheet.GetSection(91, 105, 32, 16), -16, -8);
			}
			else
			{
				objsheet = LevelData.GetSpriteSheet("MBZ/Objects.gif");
				Images[0] = new Sprite(objsheet.GetSection(469, 289, 23, 16), -19, -6);
				Images[1] = new Sprite(objsheet.GetSection(517, 289, 16, 16), -8, -8);
				Images[2] = new Sprite(objsheet.GetSection(436, 289, 32, 16), -16, -8);
			}

			// These are x,y pairs, one pair per part. For example, part 0 is image 1 shifted by
			// (-31,4), and part 5 stays at (0,0).
			int[] Offsets = new int[]{ -31,4, -29,-11, -25,-25, -20,-39, -16,-54, 0,0 };
			Sprite[] ImagesParts = new Sprite[6];
			for (int i = 0; i < 6; i++)
			{
				int imgNumb;

				// Part 5 uses image 2, part 4 uses image 0, and parts 0 to 3 use image 1.
				if (i == 5) imgNumb = 2;
				else if (i == 4) imgNumb = 0;
				else imgNumb = 1;

				Sprite part = new Sprite(Images[imgNumb]);
				part.Offset(Offsets[i * 2], Offsets[i * 2 + 1]);

				ImagesParts[i] = part;
			}
			sprite = new Sprite(ImagesParts);
			#endregion
		}

		/// <summary>
		/// The list is empty, so no subtypes are offered, and SubtypeName only turns the number
		/// into text.
		/// </summary>
		public override ReadOnlyCollection<byte> Subtypes => new ReadOnlyCollection<byte>(new List<byte>());

		public override byte DefaultSubtype { get => 0; }
		public override string SubtypeName(byte subtype) => ""+subtype;

		public override Sprite Image => sprite;

		public override Sprite SubtypeImage(byte subtype) => sprite;

		public override Sprite GetSprite(ObjectEntry obj) => sprite;
	}
}
