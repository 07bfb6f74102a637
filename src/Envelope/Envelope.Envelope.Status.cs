namespace Envelope {
/// <summary>
/// The order sets the values: LOCKED is 0 and INVALID is 3.
/// </summary>
public enum Status
{
	LOCKED,  
	UNLOCKED,  
	READ,  
	INVALID,  
}
}
