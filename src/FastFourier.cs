/*
 * Provides a small float complex number type and a recursive radix-2 fast Fourier transform built
 * on it. The public FFT wraps real samples as complex values with a zero imaginary part and passes
 * them to the private recursive overload. That overload splits the values by even and odd index,
 * transforms each half, and recombines them with twiddle factors. Cmp2Mdl turns a complex spectrum
 * back into signed magnitudes. IFFT chains a forward transform, a pointwise product, an inverse
 * transform and normalization.
 */
using UnityEngine;

public partial class Complex
{

    private float mRealPart;
    private float mImaginaryPart;

    public Complex() : this(0f, 0f)
    {
    }

    public Complex(float real) : this(real, 0f)
    {
    }

    public Complex(float real, float image)
    {
        mRealPart = real;
        mImaginaryPart = image;
    }

    public float Real
    {
        get { return mRealPart; }
        set { mRealPart = value; }
    }

    public float Image
    {
        get { return mImaginaryPart; }
        set { mImaginaryPart = value; }
    }

    /// <summary>
    /// Magnitude sqrt(re² + im²); for (3, 4) this gives 5.
    /// </summary>
    public float ToModule()
    {
        return Mathf.Sqrt(mRealPart * mRealPart + mImaginaryPart * mImaginaryPart);
    }

    /// <summary>
    /// Cases are checked in order, so the zero and pure-imaginary branches win before any branch
    /// that looks at a nonzero real part. For a negative imaginary part other than -1, -Image is
    /// passed, so the format receives a positive value.
    /// </summary>
    public override string ToString()
    {
        if (Real == 0 && Image == 0)
            return string.Format(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1576), 0);
        else if (Real == 0)
        {
            if (Image == 1)
                return string.Format(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1600));
            else if (Image == -1)
                return string.Format(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1606));
            else
                return string.Format(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1586), Image);
        }
        else if (Image == 0)
            return string.Format(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1576), Real);
        else if (Image == 1)
            return string.Format(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1600));
        else if (Image == -1)
            return string.Format(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1606));
        else if (Image < 0)
            return string.Format(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1616), Real, -Image);

        return string.Format(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1642), Real, Image);
    }
    public static Complex operator +(Complex c1, Complex c2)
    {
        return new Complex(c1.mRealPart + c2.mRealPart, c1.mImaginaryPart + c2.mImaginaryPart);
    }

    public static Complex operator -(Complex c1, Complex c2)
    {
        return new Complex(c1.mRealPart - c2.mRealPart, c1.mImaginaryPart - c2.mImaginaryPart);
    }

    public static Complex operator *(Complex c1, Complex c2)
    {
        // (a+bi)(c+di) = (ac−bd) + (bc+ad)i; for example (1,2)*(3,4) = (−5,10).
        return new Complex(c1.mRealPart * c2.mRealPart - c1.mImaginaryPart * c2.mImaginaryPart, c1.mImaginaryPart * c2.mRealPart + c1.mRealPart * c2.mImaginaryPart);
    }

}
public static class FreqAnalyzer
{
    /// <summary>
    /// Returns each element's modulus with the sign flipped when the real part is positive. A zero
    /// or negative real part keeps the modulus positive, so (3,4) maps to −5 and (−3,4) maps to 5.
    /// </summary>
    public static float[] Cmp2Mdl(Complex[] input)
    {
        float[] output = new float[input.Length];
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i].Real > 0)
            {
                output[i] = -input[i].ToModule();
            }
            else
            {
                output[i] = input[i].ToModule();
            }
        }
        return output;
    }
    /// <summary>
    /// The input length should be a power of two, so that each halving in the recursive overload
    /// ends at a single element. The caller's float array is only read.
    /// </summary>
    public static Complex[] FFT(float[] input, bool invert)
    {
        Complex[] spectrum = new Complex[input.Length];
        for (int i = 0; i < input.Length; i++)
            spectrum[i] = new Complex(input[i]);
        return FFT(spectrum, invert);
    }
    /// <summary>
    /// Cooley–Tukey split: transforms the even- and odd-indexed elements separately, then fills
    /// outputs i and i+half with the butterfly A ± B·e^{iw}.
    /// </summary>
    private static Complex[] FFT(Complex[] input, bool invert)
    {
        int count = input.Length;
        // Base case: a one-point transform is the value itself, returned in a new one-element
        // array.
        if (count == 1)
            return new Complex[1] { input[0] };
        int half_count = count / 2;

        Complex[] even = new Complex[half_count];
        for (int i = 0; i < half_count; i++)
            even[i] = input[2 * i];

        Complex[] odd = new Complex[half_count];
        for (int i = 0; i < half_count; i++)
            odd[i] = input[2 * i + 1];

        Complex[] frequency = new Complex[count];
        Complex[] A = FFT(even, invert);
        Complex[] B = FFT(odd, invert);
        // 2π divided by count, positive for the inverse transform and negative for the forward
        // one. No 1/count scaling happens here, so an inverse result comes out count times larger.
        float phase = (invert ? 6.2831855f : -6.2831855f) / count;
        for (int i = 0; i < half_count; i++)
        {
            // For count 4 in the forward direction, i = 1 gives w = −π/2, so the factor cos w + i
            // sin w is −i.
            float w = phase * i;
            Complex expw = B[i] * new Complex(Mathf.Cos(w), Mathf.Sin(w));
            frequency[i] = A[i] + expw;
            frequency[i + half_count] = A[i] - expw;
        }
        return frequency;
    }
    /// <summary>
    /// Multiplies the forward spectrum of input element by element with preFFT, which needs at
    /// least input.Length entries. It then inverse transforms the product and converts the result
    /// to signed magnitudes.
    /// </summary>
    private static float[] IFFT(float[] input, int count, Complex[] preFFT)
    {
        Complex[] spectrum;
        int i;
        int length = input.Length;
        // 频谱数据傅里叶变换，利用逆变换得回原来的数据 
        spectrum = FFT(input, false);
        for (i = 0; i < length; i++)
        {
            spectrum[i] = preFFT[i] * spectrum[i];
        }
        spectrum = FFT(spectrum, true);
        input = Cmp2Mdl(spectrum);
        // 频谱数据归一化
        for (i = 0; i < length; ++i)
        {
            // Dividing by length undoes the unscaled inverse transform, and the minus sign
            // reverses Cmp2Mdl's flip, so a value with a positive real part comes out positive:
            // (8,0) with length 4 becomes −8, then 2.
            input[i] = -input[i] / length;
        }
        return input;
    }
}
