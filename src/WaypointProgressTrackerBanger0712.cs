// The waypoint tracker under the name that AiCarControllerBangertest uses.
public class WaypointProgressTrackerBanger0712 : WaypointProgressTrackerBanger
{
}
