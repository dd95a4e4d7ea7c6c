using SDL2;
using System;

namespace RalreLin
{
    public class Color
    {
        #region Properties

        //Index access to the R, G, B, A components
        public byte this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0:
                        return R;
                    case 1:
                        return G;
                    case 2:
                        return B;
                    case 3:
                        return A;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (i)
                {
                    case 0:
                        R = value;
                        break;
                    case 1:
                        G = value;
                        break;
                    case 2:
                        B = value;
                        break;
                    case 3:
                        A = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        
        //R, G, B, A values of the color
        public byte R { get; set; } = 0;
        public byte G { get; set; } = 0;
        public byte B { get; set; } = 0;
        public byte A { get; set; } = 255;
        
        //Common colors used with the engine
        public static readonly Color RED = new Color(255, 0, 0, 255);
        public static readonly Color ORANGE = new Color(255, 128, 0, 255);
        public static readonly Color YELLOW = new Color(255, 255, 0, 255);
        public static readonly Color GREEN = new Color(0, 255, 0, 255);
        public static readonly Color BLUE = new Color(0, 0, 255, 255);
        public static readonly Color CYAN = new Color(0, 255, 255, 255);
        public static readonly Color MAGENTA = new Color(255, 0, 255, 255);
        public static readonly Color WHITE = new Color(255, 255, 255, 255);
        public static readonly Color GRAY = new Color(128, 128, 128, 255);
        public static readonly Color BLACK = new Color(0, 0, 0, 255);
        public static readonly Color TRANSPARENT = new Color(0, 0, 0, 0);

        #endregion Properties

        #region Methods

        //Default constructor
        public Color() { }

        //Constructor from r, g, b, a values
        public Color(byte r, byte g, byte b, byte a = 255)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        //Equal operator overload for equality comparing Colors
        public static bool operator ==(Color c1, Color c2)
        {
            return (object)c1 == null || (object)c2 == null ? (object)c1 == null && (object)c2 == null : (c1.R == c2.R && c1.G == c2.G && c1.B == c2.B && c1.A == c2.A);
        }

        //Not operator overload for equality comparing Colors
        public static bool operator !=(Color c1, Color c2)
        {
            return !(c1 == c2);
        }

        //Conversion from engine Color to SDL_Colors
        public static explicit operator SDL.SDL_Color(Color c)
        {
            return new SDL.SDL_Color() { r = c.R, g = c.G, b = c.B, a = c.A };
        }

        //Conversion from Engine Color to a packed ARGB value
        public static explicit operator uint(Color c)
        {
            return ((uint)c.A << 24) | ((uint)c.R << 16) | ((uint)c.G << 8) | (c.B);
        }

        //Generates a random RGB Color
        public static Color RandomColor()
        {
            return new Color((byte)Engine.Rand.Next(256), (byte)Engine.Rand.Next(256), 
                (byte)Engine.Rand.Next(256), 255);
        }

        //Determine if these colors are the same
        public override bool Equals(object obj)
        {
            return this == obj as Color;
        }

        //Gets the hash code for the Color
        public override int GetHashCode()
        {
            int hashCode = 1960784236;
            hashCode = hashCode * -1521134295 + this.R.GetHashCode();
            hashCode = hashCode * -1521134295 + this.G.GetHashCode();
            hashCode = hashCode * -1521134295 + this.B.GetHashCode();
            hashCode = hashCode * -1521134295 + this.A.GetHashCode();
            return hashCode;
        }
        #endregion Methods
    }
}
