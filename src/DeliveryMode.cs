using LiteNetLib;

/// <summary>
/// How a message is delivered; the values are the transport's own.
/// </summary>
public enum DeliveryMode : byte
{
	ReliableUnordered = DeliveryMethod.ReliableUnordered,
	Sequenced = DeliveryMethod.Sequenced,
	ReliableOrdered = DeliveryMethod.ReliableOrdered
}
