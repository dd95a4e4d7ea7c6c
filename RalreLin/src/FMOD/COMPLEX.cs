/*
 * A complex number held as a pair of floats, with the real part first.
 */
namespace FMOD
{ 
	public struct COMPLEX
	{
	    public float real;
	    public float imag;
	}
}
