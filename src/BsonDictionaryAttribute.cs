using System;

/// <summary>
/// Marks packet fields that carry a dictionary (or belong to a dictionary-shaped reply). CPacket's
/// serializer writes a dictionary as a BSON document with the keys as names and reads int keys back,
/// so the mark needs no extra handling.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class BsonDictionaryAttribute : Attribute
{
}
