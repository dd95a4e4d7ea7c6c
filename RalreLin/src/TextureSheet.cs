using System;
using System.Runtime.InteropServices;

using SDL2;

namespace RalreLin
{
	/// <summary>
	/// Class that creates a sprite sheet. From this sheet, individual animation frames
	///  or depiction of different things can be made
	/// </summary>
	public class TextureSheet : IDisposable
	{
		#region Public Properties

		/// <summary>
		/// The SDL pointer referring to the texture in memory
		/// </summary>
		public IntPtr SDLTexture
		{
			get { return sdlTexture; }
			private set
			{
				sdlTexture = value;
				shutdownCount = Engine.ShutdownCount;
			}
		}
		IntPtr sdlTexture;
		// Engine.ShutdownCount when the SDL texture was made
		int shutdownCount;

		/// <summary>
		/// The opacity (transparency) of the texture.  From 0 to 255
		/// </summary>
		public float Opacity
		{
			get { return opacity; }
			set
			{
				if (opacity == value)
					return;
				opacity = MathFunctions.Clamp(0, value, 255);

				if (SDLTexture != IntPtr.Zero)
					SDL.SDL_SetTextureAlphaMod(SDLTexture, (byte)opacity);
			}
		}
		float opacity = 255;

		/// <summary>
		/// The size of each cell in the spritesheet (if all cells are the same size)
		/// </summary>
		public Vector2 CellSize { get; private set; } = Vector2.One * 8;

		/// <summary>
		/// The margins between each row and column (if all cells are equidistance from each other).
		///  This applies to the outside of the sprite sheet (vertical and horizontal offset just before the first cell, whereas the spacing property applies in between each cell).
		///  If there is no outer spacing then this can stay at the default of Zero
		/// </summary>
		public Vector2 Margin { get; private set; } = Vector2.Zero;

		/// <summary>
		/// The spacing between each row and column (if all cells are equidistance from each other).
		///  This applies to the inside of the sprite sheet (vertical and horizontal space in between each cell), whereas the margin property applies to the outside of the sprite sheet.
		///  If there is no inner spacing then this can stay at the default of Zero
		/// </summary>
		public Vector2 Spacing { get; private set; } = Vector2.Zero;

		/// <summary>
		/// Part of the offset calculations that help to determine where a cell is located
		/// </summary>
		public int ColumnCount { get; private set; } = 8;

		public bool IsHidden { get; set; } = false;

		#endregion Public Properties

		public TextureSheet() { }
		~TextureSheet()
		{
			Destroy();
		}

		public virtual void Create(string textureName, Vector2 cellSize, int columnCount)
		{ Create(textureName, cellSize, columnCount, Vector2.Zero, Vector2.Zero); }

		public virtual void Create(string textureName, Vector2 cellSize, int columnCount, Vector2 spacing)
		{ Create(textureName, cellSize, columnCount, spacing, Vector2.Zero); }

		public virtual void Create(string textureName, Vector2 cellSize, int columnCount, Vector2 spacing, Vector2 margin)
		{
			SDLTexture = SDL_image.IMG_LoadTexture(Renderer.SDLRenderer, Engine.GfxPath + textureName);
			if (SDLTexture == IntPtr.Zero)
				throw new Exception("The file '" + textureName + "' was not found or does not exist");

			CellSize = cellSize;
			ColumnCount = columnCount;
			Spacing = spacing;
			Margin = margin;
		}

		public virtual void Create(string textureName, Color colorKey, Vector2 cellSize, int columnCount)
		{ Create(textureName, colorKey, cellSize, columnCount, Vector2.Zero, Vector2.Zero); }

		public virtual void Create(string textureName, Color colorKey, Vector2 cellSize, int columnCount, Vector2 spacing)
		{ Create(textureName, colorKey, cellSize, columnCount, spacing, Vector2.Zero); }

		public virtual void Create(string textureName, Color colorKey, Vector2 cellSize, int columnCount, Vector2 spacing, Vector2 margin) {
			IntPtr tmpSurface;

			tmpSurface = SDL_image.IMG_Load(Engine.GfxPath + textureName);
			if (tmpSurface == IntPtr.Zero)
				throw new Exception("The file '" + textureName + "' was not found or does not exist");

			IntPtr fmt = Marshal.PtrToStructure<SDL.SDL_Surface>(tmpSurface).format;
			SDL.SDL_SetColorKey(tmpSurface, 1, SDL.SDL_MapRGB(fmt, colorKey.R, colorKey.G, colorKey.B));

			SDLTexture = SDL.SDL_CreateTextureFromSurface(Renderer.SDLRenderer, tmpSurface);
			SDL.SDL_FreeSurface(tmpSurface);

			CellSize = cellSize;
			ColumnCount = columnCount;
			Spacing = spacing;
			Margin = margin;
		}

		public virtual void Draw(int index, Transform transform)
		{ Draw(index, transform, Vector2.Zero); }

		public virtual void Draw(int index, Transform transform, Vector2 originPoint)
		{
			Draw(index % ColumnCount, index / ColumnCount, transform, originPoint);
		}

		public void Draw(int col, int row, Transform transform)
		{ Draw(col, row, transform, Vector2.Zero); }

		public void Draw(int col, int row, Transform transform, Vector2 originPoint)
		{
			if (!(SDLTexture != IntPtr.Zero && !IsHidden) || Opacity == 0)
				return;

			Vector2 size = CellSize * transform.Scale;

			Vector2 position = transform.Position - (size * originPoint) + Camera.Offset;
			SDL.SDL_Rect dst = new SDL.SDL_Rect { x = (int)position.X, y = (int)position.Y, w = (int)size.X, h = (int)size.Y };

			Vector2 cellPos = new Vector2(Margin.X + col * CellSize.X + col * Spacing.X, Margin.Y + row * CellSize.Y + row * Spacing.Y);
			SDL.SDL_Rect src = new SDL.SDL_Rect { x = (int)(cellPos.X), y = (int)(cellPos.Y), w = (int)CellSize.X, h = (int)CellSize.Y };

			// Render actual texture
			SDL.SDL_RenderCopyEx(Renderer.SDLRenderer, SDLTexture, ref src, ref dst, transform.Rotation, IntPtr.Zero, SDL.SDL_RendererFlip.SDL_FLIP_NONE);
		}

		internal void DrawDebug(Vector2 position)
		{ DebugDraw.Plus(position, Vector2.One * 10, null); }

		public void Destroy()
		{ Dispose(); }

		public void Dispose()
		{
			if (SDLTexture != IntPtr.Zero)
			{
				IntPtr texture = SDLTexture;
				Engine.Release(shutdownCount, () => SDL.SDL_DestroyTexture(texture));
				SDLTexture = IntPtr.Zero;
			}
		}
	}
}
