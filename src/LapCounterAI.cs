// The lap counter of a computer car; positions1 tells the cars apart by which counter they carry.
public class LapCounterAI : LapCounter
{
}
