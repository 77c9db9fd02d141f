/// <summary>
/// A float stat kept as it is; converts to and from float.
/// </summary>
public struct SecureFloat
{
    private float _value;

    public SecureFloat(float value)
    {
        _value = value;
    }

    public float Get()
    {
        return _value;
    }

    public void Set(float value)
    {
        _value = value;
    }

    public static implicit operator float(SecureFloat value)
    {
        return value._value;
    }

    public static implicit operator SecureFloat(float value)
    {
        return new SecureFloat(value);
    }

    public override string ToString()
    {
        return _value.ToString();
    }
}
