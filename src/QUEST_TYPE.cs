/// <summary>
/// Quest codes raised by the can and character popups, joined to the QCODEs of Integers.
/// </summary>
public static class QUEST_TYPE {
	public const int USE_CAN = Integers.QCODE_CAN_OPEN;
	public const int TROPHY_USE_CAN = Integers.QCODE_CAN_OPEN;
	// Getting a character of a class: QCODE_GET_CAN + class, the class-numbered series nothing else raises.
	public const int TROPHY_CLASS_POINT = Integers.QCODE_GET_CAN;
}
