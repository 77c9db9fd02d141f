using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Serialization;

/// <summary>
/// One frame on the wire: Int32 size (the whole frame, header included), Int32 packet type,
/// Int32 sequence number, then the body as a BSON document whose names are the packet class's
/// public field names. All integers in machine byte order, as the sockets read them.
/// </summary>
public class CPacket
{
    public const int HEADER_SIZE = 12;

    byte[] _buffer = new byte[HEADER_SIZE];

    static readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new FieldResolver() });

    /// <summary>
    /// Public fields and public settable properties travel under their own names; read-only
    /// properties (values worked out on the client) stay home.
    /// </summary>
    class FieldResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>(objectType.GetFields(BindingFlags.Public | BindingFlags.Instance));
            foreach (PropertyInfo property in objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                    members.Add(property);
            }
            return members;
        }
    }

    public CPacket()
    {
        SetHeader(HEADER_SIZE, PacketType.None, 0);
    }

    void SetHeader(int size, PacketType type, int sequence)
    {
        BitConverter.GetBytes(size).CopyTo(_buffer, 0);
        BitConverter.GetBytes((int)type).CopyTo(_buffer, 4);
        BitConverter.GetBytes(sequence).CopyTo(_buffer, 8);
    }

    public int Size
    {
        get { return BitConverter.ToInt32(_buffer, 0); }
    }

    public byte[] GetBuffer()
    {
        return _buffer;
    }

    /// <summary>Copies one whole frame out of a receive buffer.</summary>
    public void SetBuffer(byte[] buffer, int offset, int size)
    {
        _buffer = new byte[Math.Max(size, HEADER_SIZE)];
        Array.Copy(buffer, offset, _buffer, 0, size);
    }

    public PacketType getType()
    {
        return (PacketType)BitConverter.ToInt32(_buffer, 4);
    }

    public int GetSequenceNumber()
    {
        return BitConverter.ToInt32(_buffer, 8);
    }

    public void SetSequenceNumber(int sequence)
    {
        BitConverter.GetBytes(sequence).CopyTo(_buffer, 8);
    }

    public void AddBsonPacket<T>(T obj, PacketType type)
    {
        int sequence = GetSequenceNumber();
        MemoryStream stream = new MemoryStream();
        stream.Write(new byte[HEADER_SIZE], 0, HEADER_SIZE);
        BsonDataWriter writer = new BsonDataWriter(stream);
        _serializer.Serialize(writer, obj);
        writer.Flush();
        _buffer = stream.ToArray();
        SetHeader(_buffer.Length, type, sequence);
    }

    public T GetBsonPacket<T>()
    {
        if (Size <= HEADER_SIZE)
            return default(T);

        using (BsonDataReader reader = new BsonDataReader(new MemoryStream(_buffer, HEADER_SIZE, Size - HEADER_SIZE)))
        {
            return _serializer.Deserialize<T>(reader);
        }
    }
}
