/// <summary>
/// A packet handler registered with PacketManager.AddPacket.
/// </summary>
public delegate void EventHandler(CPacket packet);
