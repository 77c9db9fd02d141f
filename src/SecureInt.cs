/// <summary>
/// An int stat kept as it is; converts from int and float (truncated) and to int.
/// </summary>
public struct SecureInt
{
    private int _value;

    public SecureInt(int value)
    {
        _value = value;
    }

    public int Get()
    {
        return _value;
    }

    public static implicit operator int(SecureInt value)
    {
        return value._value;
    }

    public static implicit operator SecureInt(int value)
    {
        return new SecureInt(value);
    }

    public static implicit operator SecureInt(float value)
    {
        return new SecureInt((int)value);
    }

    public override string ToString()
    {
        return _value.ToString();
    }
}
