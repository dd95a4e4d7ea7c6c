/*
 * Checks the maths types as plain values, with no engine running. Near compares vectors to four
 * decimal places, which absorbs rounding in sines and cosines.
 */
using System;
using Xunit;

namespace RalreLin.Tests
{
    public class MathsTests
    {
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.X, actual.X, 4);
            Assert.Equal(expected.Y, actual.Y, 4);
            Assert.Equal(expected.Z, actual.Z, 4);
        }

        [Fact]
        public void MatricesScaleRotateTranslateAndMultiply()
        {
            Matrix3x3 scale = new Matrix3x3(), rotation = new Matrix3x3(), translation = new Matrix3x3();
            // Scale, Rotate and Translate change the matrix they are called on.
            scale.Scale(new Vector2(2, 3));
            rotation.Rotate((float)Math.PI / 2);
            translation.Translate(new Vector2(5, 6));

            Assert.Equal(new Vector2(2, 3), scale * Vector2.One);
            // A quarter turn of Math.PI / 2 radians turns unit X into (0, 1).
            Vector2 turned = rotation * Vector2.UnitX;
            Assert.Equal(0, turned.X, 4);
            Assert.Equal(1, turned.Y, 4);
            Assert.Equal(new Vector2(6, 7), translation * Vector2.One);

            // The translation sits in the bottom row, and scale * translation scales first: (1, 1)
            // goes to (2, 3) and then to (7, 9).
            Matrix3x3 product = scale * translation;
            Near(new Vector3(2, 0, 0), product.GetRow(0));
            Near(new Vector3(5, 6, 1), product.GetRow(2));
            Assert.Equal(new Vector2(7, 9), product * Vector2.One);
            // Four quarter turns return to the identity.
            Near(new Vector3(0, 1, 0), (Matrix3x3.Identity * rotation * rotation * rotation * rotation).GetRow(1));
            Matrix3x3 copy = Matrix3x3.Identity;
            copy.Scale(4);
            Near(new Vector3(1, 0, 0), Matrix3x3.Identity.GetRow(0)); // the copy is a matrix of its own
            // Only rows 0 to 2 exist.
            Assert.Throws<IndexOutOfRangeException>(() => scale.GetRow(3));
        }

        [Fact]
        public void TransformUpdateScalesThenRotatesThenTranslates()
        {
            // Here the rotation is given in degrees; with scale 2 and 90 degrees the first row
            // becomes (0, 2, 0).
            Transform transform = new Transform(new Vector2(5, 6), 90, new Vector2(2, 2));
            transform.Update();
            Near(new Vector3(0, 2, 0), transform.Matrix.GetRow(0));
            Near(new Vector3(-2, 0, 0), transform.Matrix.GetRow(1));
            Near(new Vector3(5, 6, 1), transform.Matrix.GetRow(2));
            Assert.Equal(Vector2.One, new Transform().Scale);
        }

        [Fact]
        public void MathFunctionsClampTruncateAndWrap()
        {
            Assert.Equal(1, MathFunctions.Clamp(1, -5, 3));
            // When the lower bound exceeds the upper one, the upper bound wins: 1 clamped to 5 and
            // 3 gives 3.
            Assert.Equal(3, MathFunctions.Clamp(1, 5, 3));
            Assert.Equal(0.5f, MathFunctions.Clamp01(0.5f));
            Assert.Equal(2, MathFunctions.ClampLow(2, 1));
            Assert.Equal(2, MathFunctions.ClampHigh(3, 2));
            Assert.Equal(1.23f, MathFunctions.Truncate(1.2345f, 2));
            // Truncate cuts digits instead of rounding, so 1.238 gives 1.23, and -1.7 goes toward
            // zero to -1.
            Assert.Equal(1.23f, MathFunctions.Truncate(1.238f, 2));
            Assert.Equal(-1, MathFunctions.Truncate(-1.7f));
            // Mod stays non-negative for a positive divisor, so -1 mod 3 is 2, where C#'s % gives
            // -1.
            Assert.Equal(2, MathFunctions.Mod(-1, 3));
            Assert.Equal(1, MathFunctions.Mod(7, 3));
        }

        [Fact]
        public void ColorsCompareByValuePackAsArgbAndIndexTheirParts()
        {
            Assert.True(new Color(1, 2, 3) == new Color(1, 2, 3));
            Assert.False(new Color(1, 2, 3) == null);
            Assert.True((Color)null == null);
            // Alpha packs into the top byte, then red, green and blue: 128 is 0x80.
            Assert.Equal(0x80010203u, (uint)new Color(1, 2, 3, 128));
            Color color = new Color();
            color[2] = 9;
            Assert.Equal(9, color.B);
            Assert.Throws<IndexOutOfRangeException>(() => color[4]);
        }

        [Fact]
        public void VectorsNormalizeMeasureAndCombine()
        {
            Assert.Equal(new Vector2(0.6f, 0.8f), new Vector2(3, 4).Normalized());
            // A zero vector normalizes to zero.
            Assert.Equal(Vector2.Zero, Vector2.Zero.Normalized());
            Assert.Equal(5, Vector2.Length(new Vector2(1, 1), new Vector2(4, 5)));
            // Products are per component: (2, 3) * (1.5, -2) is (3, -6), and subtracting (0, 2)
            // gives (3, -8).
            Assert.Equal(new Vector2(3, -8), (new Vector2(1, 2) + Vector2.One) * new Vector2(1.5f, -2) - new Vector2(0, 2));
        }
    }
}
