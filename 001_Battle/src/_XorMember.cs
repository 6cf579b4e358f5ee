/*
 * Wraps float and int values so that memory holds them only XOR-masked with a random key. The key
 * comes from a cryptographic generator when each wrapper is built. Reading value unmasks on the
 * fly. Implicit conversions let the wrappers stand in for plain numbers, with null reading as
 * zero. CompareTo compares across both wrapper types and boxed numbers.
 */
using System;
using System.Security.Cryptography;

public class XorFloat : IComparable
{
    /// <summary>
    /// One generator shared by all XorFloat instances.
    /// </summary>
    static readonly RandomNumberGenerator keyGenerator = RandomNumberGenerator.Create();
    public XorFloat() : this(0) { }
    byte[] key = new byte[4]; byte[] bytes = new byte[4];
    public XorFloat(float value = 0)
    {
        // The key is drawn once per instance, and later sets reuse it. The implicit conversion
        // from float builds a new instance, and so a new key, on each assignment.
        GenerateKey(); Xor(value);
    }
    public float value { get { return Xor(); } set { Xor(value); } }
    void GenerateKey()
    {
        //用随机数产生密钥,随时间改变密文
        keyGenerator.GetBytes(key);
    }
    void Xor(float x)
    {
        // Masks each of the four bytes of the float's representation with the matching key byte.
        // Applying the same key again restores them.
        bytes = BitConverter.GetBytes(x);
        bytes[0] ^= key[0];
        bytes[1] ^= key[1];
        bytes[2] ^= key[2];
        bytes[3] ^= key[3];
    }
    /// <summary>
    /// Unmasks into a new array, leaving the stored bytes masked.
    /// </summary>
    float Xor() { return BitConverter.ToSingle(new byte[] { (byte)(bytes[0] ^ key[0]), (byte)(bytes[1] ^ key[1]), (byte)(bytes[2] ^ key[2]), (byte)(bytes[3] ^ key[3]) }, 0); }
    public override string ToString() { return value.ToString(); }
    public string ToString(string format) { return value.ToString(format); }
    public string ToString(IFormatProvider provider) { return value.ToString(provider); }
    public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }

    public static implicit operator float(XorFloat xor)
    {
        // A null wrapper converts to 0.
        if (xor == null) return 0f;
        else return xor.value;
    }
    public static implicit operator XorFloat(float val) { return new XorFloat(val); }

    public int CompareTo(object obj)
    {
        // GetType is called on obj, so a null argument throws. Any other object goes to
        // float.CompareTo(object), which accepts only floats or null.
        if (obj.GetType() == typeof(XorFloat)) return value.CompareTo((obj as XorFloat).value);
        else if (obj.GetType() == typeof(XorInt)) return value.CompareTo((obj as XorInt).value);
        else return value.CompareTo(obj);
    }

}
public class XorInt : IComparable
{
    static readonly RandomNumberGenerator keyGenerator = RandomNumberGenerator.Create();
    /// <summary>
    /// 密钥
    /// </summary>
    int key;
    public XorInt() : this(0) { }
    public XorInt(int value = 0)
    {
        GenerateKey();
        this.rawValue = Xor(value);
    }
    /// <summary>
    /// The masked int; reading it gives only the masked value.
    /// </summary>
    public int rawValue { get; private set; }
    public int value
    {
        get { return Xor(rawValue); }
        set { rawValue = Xor(value); }
    }
    /// <summary>
    /// 使用随机数生成密钥,每次产生新密钥,保证安全性,同时可以无限次重复赋值
    /// </summary>
    void GenerateKey()
    {
        //用随机数产生密钥,随时间改变密文
        Byte[] r = new Byte[4];
        keyGenerator.GetBytes(r);
        // Example: key 0x0F and value 5 store 10, and 10 ^ 0x0F gives 5 back.
        key = BitConverter.ToInt32(r, 0);
    }
    int Xor(int x)
    {
        return x ^ key;
    }

    public override string ToString()
    {
        return value.ToString();
    }

    public string ToString(string format)
    {
        return value.ToString(format);
    }
    public string ToString(IFormatProvider provider)
    {
        return value.ToString(provider);
    }
    public string ToString(string format, IFormatProvider provider)
    {
        return value.ToString(format, provider);
    }

    public static implicit operator int(XorInt xor)
    {
        if (xor == null) return 0;
        else return xor.value;
    }
    public static implicit operator XorInt(int val)
    {
        return new XorInt(val);
    }

    public static XorInt operator ++(XorInt val)
    {
        // Returns a new wrapper with a fresh key instead of changing val. So x++ rebinds x to
        // another object, and other references keep the old value.
        val = (XorInt)((int)val + 1);
        return val;
    }
    public static XorInt operator --(XorInt val)
    {
        val = (XorInt)((int)val - 1);
        return val;
    }

    public int CompareTo(object obj)
    {
        // Against an XorFloat the comparison is done as float. Other cases work as in
        // XorFloat.CompareTo, except that int.CompareTo(object) accepts only ints or null.
        if (obj.GetType() == typeof(XorFloat)) return ((float)value).CompareTo((obj as XorFloat).value);
        else if (obj.GetType() == typeof(XorInt)) return value.CompareTo((obj as XorInt).value);
        else return value.CompareTo(obj);
    }
}
